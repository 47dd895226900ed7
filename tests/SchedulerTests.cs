/*
 * Calls Scheduler directly against the conference server: user validation, namespace sign-in, a
 * conference's full lifecycle, and refusals. Appointment builds an item with a subject and two
 * recipients, and createNew turns those recipients into the room's user list. Failures report
 * through the ref errors string, which starts with the HTTP status, and on a successful Save it
 * holds the server's JSON reply instead. Which calls succeed depends on the token stored in
 * settings, so the refusal test swaps tokens between Scheduler instances.
 */
using System.Collections.Generic;
using System.Linq;
using IxsaLio.Resources;
using Microsoft.Office.Interop.Outlook;
using Newtonsoft.Json.Linq;
using Xunit;

namespace IxsaLio.Tests
{
    public class SchedulerTests
    {
        private static AppointmentItem Appointment(OutlookHost.AddInHost host)
        {
            var item = (AppointmentItem)host.Application.CreateItem(OlItemType.olAppointmentItem);
            item.Subject = "Planung";
            // "Name <mail>" recipients; only the mail parts appear in the stored user list.
            item.Recipients.Add("Bob Roth <bob@example.org>");
            item.Recipients.Add("Cleo Dorn <cleo@example.org>");
            return item;
        }

        [Fact]
        public void SilentValidationRegistersTheOutlookUserWithoutAWindow()
        {
            TestHost.Load();
            // Silent validation must open no form. Registration completes in the background, hence
            // the wait that follows.
            Globals.ThisAddIn.validateUser(true);
            Assert.Empty(System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>());
            TestHost.WaitFor(Utils.IsUserAuthenticated);
            Assert.Equal(TestHost.Mail, Properties.Settings.Default.DefaultAccount);
        }

        [Fact]
        public void ValidationShowsTheSignInWindowFirst()
        {
            TestHost.Load(exchange: true);
            string offered = null;
            TestHost.Answer(AddInResources.dlgHeaderSignIn, form =>
            {
                // The sign-in window's single text box is offered prefilled with the Outlook
                // user's mail.
                offered = form.Controls.OfType<System.Windows.Forms.TextBox>().Single().Text;
                TestHost.Press(form, "OK");
            });
            Globals.ThisAddIn.validateUser(false);
            Assert.Equal(TestHost.Mail, offered);
            Assert.True(Utils.IsUserAuthenticated());
        }

        [Fact]
        public void NamespaceSignInKeepsTokenAndNamespace()
        {
            var host = TestHost.Load();
            Properties.Settings.Default.useOpenId = true;
            Globals.ThisAddIn.validateUser(true);
            // With OpenID on, silent validation does not register; a namespace has to be entered
            // interactively.
            Assert.False(Properties.Settings.Default.userRegistered);

            TestHost.Answer(AddInResources.dlgHeaderNamespace, form =>
            {
                form.Controls.OfType<System.Windows.Forms.TextBox>().Single().Text = " Acme-Labs ";
                TestHost.Press(form, "OK");
            });
            Globals.ThisAddIn.validateUser(false);
            Assert.True(Utils.IsUserAuthenticated());
            // The entered " Acme-Labs " is trimmed and lowercased to "acme-labs".
            Assert.Equal("acme-labs", Properties.Settings.Default.subDomain);
            Assert.Equal(TestHost.Mail, Properties.Settings.Default.DefaultAccount);

            string errors = "";
            var id = new Scheduler().createNew(Appointment(host), ref errors, null).ID;
            Assert.Equal("https://localhost:8443/acme-labs/join/" + id, new Scheduler().GetConferenceLink(id));
        }

        [Fact]
        public void ConferenceLifecycle()
        {
            var host = TestHost.SignedIn();
            var item = Appointment(host);
            string errors = "";
            var scheduler = new Scheduler();
            scheduler.switchToUserMail(TestHost.Mail);

            var created = scheduler.createNew(item, ref errors, null);
            // The ID format is the one findRoomId relies on elsewhere when it waits for a length
            // of 16.
            Assert.Matches("^[a-z0-9]{16}$", created.ID);
            Assert.Matches("^[0-9]+$", created.pin);
            Assert.Equal(new[] { "49 30 1234 5678", "49 89 8765 4321" }, created.callNumbers);
            Assert.Equal(created.ID, (string)item.UserProperties.Find(Utils.USERPROPERTY_SCHEDULER_ID).Value);
            var stored = JArray.Parse((string)item.UserProperties.Find(Utils.USERPROPERTY_USERLIST).Value);
            // The organizer is stored as owner and each recipient as user, in recipient order.
            Assert.Equal(new[] { "anna@example.org:owner", "bob@example.org:user", "cleo@example.org:user" },
                stored.Select(u => u["Mail"] + ":" + u["Role"]));
            Assert.True(scheduler.canEdit(created.ID));

            item.Body = "Join " + Scheduler.getBaseLink(created.ID);
            item.Subject = "Planung II";
            item.Recipients.Add("dora@example.org");
            Assert.True(scheduler.Save(item, ref errors, null), errors);
            // On success the errors string carries the server's JSON reply, whose subject is
            // checked here.
            Assert.Equal("Planung II", (string)JObject.Parse(errors)["subject"]);
            Assert.Contains("dora@example.org", (string)item.UserProperties.Find(Utils.USERPROPERTY_USERLIST).Value);
            Assert.Contains("Planung II", TestHost.Page(created.ID));

            string options = "";
            Assert.True(scheduler.GetSchedulerOptions(created.ID, ref options));
            Assert.True((bool)JObject.Parse(options)["allowGuests"]);
            // Only joinAllMuted is set, yet allowGuests reads false afterwards: the fields left
            // unset go out as false and replace the stored options.
            Assert.True(scheduler.SetSchedulerOptions(new Scheduler.AppointmentOptions { id = created.ID, joinAllMuted = true }, ref options));
            scheduler.GetSchedulerOptions(created.ID, ref options);
            Assert.True((bool)JObject.Parse(options)["joinAllMuted"]);
            Assert.False((bool)JObject.Parse(options)["allowGuests"]);

            Assert.True(scheduler.SetUsers(created.ID, new List<Scheduler.User> {
                new Scheduler.User { Mail = "bob@example.org", Name = "Bob Roth", Role = "moderator" },
                new Scheduler.User { Mail = "eva@example.org", Name = "Eva", Role = "user" } }));
            Assert.Equal(new[] { "bob@example.org" }, scheduler.GetUsers(created.ID, "moderator").Select(u => u.Mail));
            // Bob moved from user to moderator, Eva was added, and Dora came in through the
            // earlier save.
            Assert.Equal(new[] { "cleo@example.org", "dora@example.org", "eva@example.org" }, scheduler.GetUsers(created.ID, "user").Select(u => u.Mail));
            Assert.Equal("https://localhost:8443/join/" + created.ID, scheduler.GetConferenceLink(created.ID));

            Assert.True(scheduler.DeleteConference(created.ID));
            Assert.Null(TestHost.Page(created.ID));
        }

        [Fact]
        public void SchedulerRefusesWithoutTokenNonModeratorsAndUnknownRooms()
        {
            var host = TestHost.SignedIn();
            string errors = "";
            var id = new Scheduler().createNew(Appointment(host), ref errors, null).ID;

            // With the default token the server answers 401, so createNew returns null.
            Properties.Settings.Default.Token = Utils.DEFAULT_TOKEN;
            var nobody = new Scheduler();
            Assert.Null(nobody.createNew(Appointment(host), ref errors, null));
            Assert.StartsWith("401", errors);
            Assert.Null(nobody.GetConferenceLink(id));

            // Bob is only a user in this room: he can read its users, but every change is refused.
            Properties.Settings.Default.Token = TestHost.Register("bob@example.org");
            var bob = new Scheduler();
            Assert.False(bob.canEdit(id));
            Assert.Equal(2, bob.GetUsers(id, "user").Count);
            Assert.False(bob.SetUsers(id, new List<Scheduler.User> { new Scheduler.User { Mail = "bob@example.org", Role = "moderator" } }));
            var item = Appointment(host);
            item.Body = Scheduler.getBaseLink(id);
            Assert.False(bob.Save(item, ref errors, null));
            // Save reports the server's 403 through errors.
            Assert.StartsWith("403", errors);
            Assert.False(bob.DeleteConference(id));
            Assert.NotNull(TestHost.Page(id));

            Assert.False(bob.canEdit("unknownroom00000"));
            Assert.False(bob.DeleteConference("unknownroom00000"));
            // An unknown room returns null rather than an empty list.
            Assert.Null(bob.GetUsers("unknownroom00000", "user"));
            item.Body = "no link";
            // A body with no room link makes Save fail before any server call.
            Assert.False(bob.Save(item, ref errors, null));
        }
    }
}
