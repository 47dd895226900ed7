using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Windows.Forms;
using IxsaLio.Resources;
using Microsoft.Office.Interop.Outlook;
using Newtonsoft.Json.Linq;
using OutlookHost;
using Xunit;

namespace IxsaLio.Tests
{
    /// <summary>The Options dialog, opened from the appointment ribbon against the stand-in scheduler.</summary>
    public class FormSettingsTests
    {
        private const string Title = "Optionen";

        /// <summary>An appointment with those attendees (else Bob and Cleo) that links to a conference (made with that body, by that token).</summary>
        private static AppointmentItem Conference(AddInHost host, object conference = null, string token = null, params string[] attendees)
        {
            var item = TestHost.NewItem(host);
            foreach (string attendee in attendees.Length > 0 ? attendees : new[] { "Bob Roth <bob@example.org>", "Cleo Dorn <cleo@example.org>" })
                item.Recipients.Add(attendee);
            string answer = "";
            string id = conference == null ? new Scheduler().createNew(item, ref answer, null).ID
                : Scheduler.Send(HttpMethod.Post, "/api/conferences", conference, token, out answer) ? (string)JObject.Parse(answer)["id"] : null;
            item.Body = "Agenda\n" + Scheduler.getBaseLink(id);
            return item;
        }

        /// <summary>Whether the appointment's window took clicks again once the dialog shown from it was gone.</summary>
        private static bool windowEnabled;

        /// <summary>Opens the item's window, as the stand-in Outlook shows it, and clicks Options there; the window's thread and the dialog.</summary>
        private static System.Threading.Thread ShowOptions(AddInHost host, AppointmentItem item, out Form form)
        {
            var ribbon = TestHost.Open(host, item);
            var dialog = TestHost.InThread(() =>
            {
                var window = new AppointmentForm(item.GetInspector, ribbon);
                window.Show();
                TestHost.Button(ribbon, "buttonConferenceOptions").PerformClick();
                windowEnabled = window.Enabled;
                window.Close();
            });
            form = TestHost.Window(Title);
            return dialog;
        }

        private static string Status(Form form)
        {
            return TestHost.On(form, "labelStatus", c => c.Text);
        }

        private static List<string> Participants(Form form)
        {
            return TestHost.On(form, "checkedListBoxParticipants", c => ((CheckedListBox)c).Items.Cast<string>().ToList());
        }

        private static List<string> Checked(Form form)
        {
            return TestHost.On(form, "checkedListBoxParticipants", c => ((CheckedListBox)c).CheckedItems.Cast<string>().ToList());
        }

        [Fact]
        public void OptionsLoadFromTheSchedulerAndSaveToIt()
        {
            var host = TestHost.SignedIn();
            var item = Conference(host);
            string id = Utils.findRoomId(item.Body, "localhost:8443");
            var scheduler = new Scheduler();
            string answer = "";
            scheduler.SetSchedulerOptions(new Scheduler.AppointmentOptions { id = id, joinAllMuted = true, allowGuests = true }, ref answer);
            scheduler.SetUsers(id, new List<Scheduler.User> { new Scheduler.User { Mail = "bob@example.org", Role = "moderator" } });

            Form form;
            var dialog = ShowOptions(host, item, out form);
            TestHost.WaitFor(() => Status(form) == "" && TestHost.On(form, "buttonSave", c => c.Enabled));
            Assert.Equal(new[] { "Bob Roth", "Cleo Dorn" }, Participants(form));
            Assert.Equal(new[] { "Bob Roth" }, Checked(form));
            Assert.True(TestHost.On(form, "checkBoxJoinAllMuted", c => ((CheckBox)c).Checked));

            TestHost.On(form, "checkedListBoxParticipants", c => { ((CheckedListBox)c).SetItemChecked(0, false); ((CheckedListBox)c).SetItemChecked(1, true); return 0; });
            TestHost.On(form, "comboBoxAllowedParticipants", c => ((ComboBox)c).SelectedIndex = 2);
            TestHost.On(form, "checkBoxJoinAllCamerasOff", c => ((CheckBox)c).Checked = true);
            TestHost.On(form, "cbJoinDirectly", c => ((CheckBox)c).Checked = true);
            TestHost.Click(form, "buttonSave");
            dialog.Join();
            Assert.True(windowEnabled);

            TestHost.WaitFor(() => scheduler.GetUsers(id, "moderator").Select(u => u.Mail).SequenceEqual(new[] { "cleo@example.org" }));
            scheduler.GetSchedulerOptions(id, ref answer);
            var options = JObject.Parse(answer);
            Assert.True((bool)options["requireListed"] && (bool)options["joinAllCamerasOff"] && (bool)options["joinAllMuted"]);
            Assert.False((bool)options["allowGuests"] || (bool)options["requireAuthenticated"]);
            Properties.Settings.Default.Reload();
            Assert.True(Properties.Settings.Default.useNamespaceForLinks);

            dialog = ShowOptions(host, item, out form);
            TestHost.WaitFor(() => Status(form) == "");
            Assert.Equal(new[] { "Cleo Dorn" }, Checked(form));
            TestHost.On(form, "checkBoxJoinAllMuted", c => ((CheckBox)c).Checked = false);
            TestHost.Click(form, "buttonCancel");
            dialog.Join();
            scheduler.GetSchedulerOptions(id, ref answer);
            Assert.True((bool)JObject.Parse(answer)["joinAllMuted"]);
        }

        [Fact]
        public void ALoneAttendeeIsListedAndNeverMadeOwner()
        {
            var host = TestHost.SignedIn();
            var item = Conference(host, null, null, "Bob Roth <bob@example.org>");
            string id = Utils.findRoomId(item.Body, "localhost:8443");
            Form form;
            var dialog = ShowOptions(host, item, out form);
            TestHost.WaitFor(() => Status(form) == "" && TestHost.On(form, "buttonSave", c => c.Enabled));
            Assert.Equal(new[] { "Bob Roth" }, Participants(form));
            TestHost.On(form, "checkedListBoxParticipants", c => { ((CheckedListBox)c).SetItemChecked(0, true); return 0; });
            TestHost.Click(form, "buttonSave");
            dialog.Join();
            var scheduler = new Scheduler();
            TestHost.WaitFor(() => scheduler.GetUsers(id, "moderator").Select(u => u.Mail).SequenceEqual(new[] { "bob@example.org" }));
            Assert.Equal(new[] { TestHost.Mail }, scheduler.GetUsers(id, "owner").Select(u => u.Mail));
        }

        [Fact]
        public void AnInvalidDomainIsRefusedAndTheDialogStaysOpen()
        {
            var host = TestHost.SignedIn();
            Form form;
            var dialog = ShowOptions(host, Conference(host), out form);
            TestHost.WaitFor(() => Status(form) == "");
            TestHost.On(form, "textBoxServer", c => c.Text = "no domain/here");
            bool refused = false;
            TestHost.Answer("", message => { refused = true; message.Close(); });
            form.BeginInvoke((MethodInvoker)(() => ((Button)form.Controls.Find("buttonSave", true)[0]).PerformClick()));
            TestHost.WaitFor(() => refused);
            System.Threading.Thread.Sleep(500);
            Assert.True((bool)form.Invoke(new System.Func<bool>(() => form.Visible)));
            Properties.Settings.Default.Reload();
            Assert.Equal("localhost:8443", Properties.Settings.Default.Domain);
            TestHost.Click(form, "buttonCancel");
            dialog.Join();
        }

        [Fact]
        public void WithoutEditRightsTheDialogStaysReadOnly()
        {
            var host = TestHost.SignedIn();
            var item = Conference(host, new { subject = "Bobs Runde", users = new[] { new { mail = "bob@example.org", role = "owner" } } },
                TestHost.Register("bob@example.org"));
            Form form;
            var dialog = ShowOptions(host, item, out form);
            TestHost.WaitFor(() => Status(form) == AddInResources.msgNoEditRights);
            Assert.False(TestHost.On(form, "comboBoxAllowedParticipants", c => c.Enabled));
            TestHost.On(form, "checkedListBoxParticipants", c => { ((CheckedListBox)c).SetItemChecked(0, true); return 0; });
            Assert.Empty(Checked(form));
            TestHost.Click(form, "buttonCancel");
            dialog.Join();
        }

        [Fact]
        public void WithoutAHomeLinkTheMeetingPageIsHiddenAndSignInUsesANamespace()
        {
            TestHost.SignedIn();
            var form = new FormSettings { hideMeetingOptionsPage = true };
            form.setAppointmentItem(TestHost.NewItem(TestHost.SignedIn(), "Lunch"));
            var dialog = TestHost.InThread(() => form.ShowDialog());
            TestHost.Window(Title);
            Assert.False(TestHost.On(form, "tabControlMeetingOptions", c => ((TabControl)c).TabPages.ContainsKey("tabPageSettingsMeeting")));
            TestHost.Answer(AddInResources.dlgHeaderNamespace, box =>
            {
                box.Controls.OfType<TextBox>().Single().Text = "acme";
                TestHost.Press(box, "OK");
            });
            TestHost.Click(form, "btnSignIn");
            TestHost.WaitFor(() => TestHost.On(form, "linkLabelDomain", c => c.Text) == "acme");
            TestHost.Click(form, "buttonCancel");
            dialog.Join();
        }
    }
}
