/*
 * Drives the add-in through an AddInHost the way a user would: ribbon clicks, opened inspectors,
 * saves, deletes and sign-in dialogs. Each test then checks both the Outlook item and the page the
 * server shows for its room. TestHost.Answer registers a dialog handler by window title, and it
 * must run before the click that raises the dialog. Work done in the background is awaited with
 * TestHost.WaitFor. Room IDs are read back out of item bodies with Utils.findRoomId against the
 * Domain constant, and TestHost.Page returns null once a room is gone.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using IxsaLio.Resources;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Tools.Ribbon;
using OutlookHost;
using Xunit;

namespace IxsaLio.Tests
{
    /// <summary>The add-in's jobs as a user runs them in the stand-in Outlook.</summary>
    public class OutlookHostTests
    {
        /// <summary>
        /// The host that conference links in item bodies point to; findRoomId only accepts links to
        /// it.
        /// </summary>
        private const string Domain = "localhost:8443";

        /// <summary>The calendar's New meeting click: the appointment it opens, once its conference is written.</summary>
        private static AppointmentItem CalendarNewMeeting(AddInHost host)
        {
            AppointmentItem opened = null;
            // Subscribed before the click so that the inspector the click opens is captured.
            host.InspectorOpened += (inspector, ribbon) => opened = (AppointmentItem)inspector.CurrentItem;
            TestHost.Button(host.ExplorerRibbon, "buttonNewIxsaLioing").PerformClick();
            Assert.NotNull(opened);
            // The conference is written into the body after the inspector opens, so this polls
            // until a 16-character room ID appears.
            TestHost.WaitFor(() => Utils.findRoomId(opened.Body, Domain).Length == 16);
            return opened;
        }

        [Fact]
        public void CalendarNewMeetingCreatesTheConferenceInTheSelectedSlot()
        {
            var host = TestHost.SignedIn();
            var view = (CalendarView)host.Application.ActiveExplorer().CurrentView;
            // A 9:00 to 10:30 slot; the new appointment and the server page must both carry
            // exactly this range.
            view.SelectedStartTime = new DateTime(2027, 1, 5, 9, 0, 0);
            view.SelectedEndTime = new DateTime(2027, 1, 5, 10, 30, 0);

            var item = CalendarNewMeeting(host);
            Assert.Equal(view.SelectedStartTime, item.Start);
            Assert.Equal(view.SelectedEndTime, item.End);
            Assert.Equal(AddInResources.newConferenceDefaultSubject, item.Subject);
            Assert.Equal(Properties.Settings.Default.LocationDefaultName, item.Location);
            Assert.Contains(AddInResources.textBodyPin, item.Body);
            // The first server call number, "49 30 1234 5678", becomes "+493012345678" inside the
            // tel link.
            Assert.Contains("<tel:+493012345678,,", item.Body);
            // The server page shows the slot as "yyyy-MM-dd HH:mm - yyyy-MM-dd HH:mm".
            Assert.Contains("2027-01-05 09:00 - 2027-01-05 10:30", TestHost.Page(Utils.findRoomId(item.Body, Domain)));
        }

        [Fact]
        public void CalendarNewMeetingSignsInFirst()
        {
            // Loaded but not signed in, so the click has to raise the sign-in dialog answered
            // below.
            var host = TestHost.Load();
            TestHost.Answer(AddInResources.dlgHeaderSignIn, form => TestHost.Press(form, "OK"));
            TestHost.Button(host.ExplorerRibbon, "buttonNewIxsaLioing").PerformClick();
            Assert.True(Utils.IsUserAuthenticated());
            // After sign-in the click opens no meeting; the user has to click again.
            Assert.Equal(0, host.Application.Inspectors.Count);
        }

        [Fact]
        public void AppointmentNewMeetingConvertsAPlainAppointmentAndThenJoins()
        {
            var host = TestHost.SignedIn();
            var item = TestHost.NewItem(host, "Agenda");
            var ribbon = TestHost.Open(host, item);
            // A plain appointment gets no conference options until it is converted.
            Assert.False(TestHost.Button(ribbon, "buttonConferenceOptions").Visible);

            TestHost.Button(ribbon, "buttonNewIxsaLioing").PerformClick();
            TestHost.WaitFor(() => Utils.findRoomId(item.Body, Domain).Length == 16);
            // Conversion keeps the existing body text and appends the invitation after a newline.
            Assert.StartsWith("Agenda\n", item.Body);
            Assert.Equal("Jour fixe", item.Subject);
            Assert.Equal(Properties.Settings.Default.LocationDefaultName, item.Location);
            Assert.True(TestHost.Button(ribbon, "buttonConferenceOptions").Visible);
            // Once the item holds a conference, the same button shows its alternate label.
            Assert.Equal(AddInResources.buttonNewIxsaLioingAlt, TestHost.Button(ribbon, "buttonNewIxsaLioing").Label);
            Assert.Contains("Jour fixe", TestHost.Page(Utils.findRoomId(item.Body, Domain)));

            // On the conference the click joins it: no second conference. Mono finds no browser for the link.
            string body = item.Body;
            // A second item with a copy of the body already holds a home link, so the click joins
            // instead of creating. A Win32Exception from opening the link is tolerated.
            var error = Record.Exception(() => TestHost.Button(TestHost.Open(host, TestHost.NewItem(host, body)), "buttonNewIxsaLioing").PerformClick());
            Assert.True(error == null || error is Win32Exception, error?.ToString());
            // Gives any background conversion time to run before checking that the first item's
            // body is untouched.
            System.Threading.Thread.Sleep(1000);
            Assert.Equal(body, item.Body);
        }

        [Fact]
        public void AnotherProvidersInviteIsNotConverted()
        {
            var host = TestHost.SignedIn();
            // A body with another provider's meeting link.
            var item = TestHost.NewItem(host, "Teams: https://teams.microsoft.com/l/meetup-join/19%3ameeting");
            var ribbon = TestHost.Open(host, item);
            bool noticeShown = false;
            // The notice dialog is titled with the app name; closing it lets the click return.
            TestHost.Answer(AddInResources.appName, form => { noticeShown = true; form.Close(); });
            TestHost.Button(ribbon, "buttonNewIxsaLioing").PerformClick();
            Assert.True(noticeShown);
            // Refusal leaves no trace: no location, no marker property, and the body unchanged.
            Assert.Null(item.Location);
            Assert.Null(item.UserProperties.Find(Utils.USERPROPERTY_KEY));
            Assert.Equal("Teams: https://teams.microsoft.com/l/meetup-join/19%3ameeting", item.Body);
        }

        [Fact]
        public void SavingUpdatesAndDeletingRemovesTheConference()
        {
            var host = TestHost.SignedIn();
            var item = CalendarNewMeeting(host);
            string id = Utils.findRoomId(item.Body, Domain);
            item.Subject = "Verschoben";
            item.Start = new DateTime(2027, 2, 1, 14, 0, 0);
            item.End = new DateTime(2027, 2, 1, 15, 0, 0);
            // Saving pushes the new subject and times to the server in the background, so the page
            // is polled for both.
            item.Save();
            TestHost.WaitFor(() => TestHost.Page(id).Contains("Verschoben") && TestHost.Page(id).Contains("2027-02-01 14:00 - 2027-02-01 15:00"));
            // The save must not duplicate the calendar entry.
            Assert.Single(host.Application.Session.GetDefaultFolder(OlDefaultFolders.olFolderCalendar).Items.Cast<AppointmentItem>(), i => i == item);

            item.Delete();
            // Deleting the item removes its room, so the page comes back null.
            TestHost.WaitFor(() => TestHost.Page(id) == null);
            Assert.Equal(0, host.Application.Session.GetDefaultFolder(OlDefaultFolders.olFolderCalendar).Items.Count);
        }

        [Fact]
        public void WithTheModeratorRightsModelOptionsShowOnlyToListedUsers()
        {
            // Signed in with exchange set, and the moderator rights model is saved before any item
            // is opened.
            var host = TestHost.SignedIn(exchange: true);
            Properties.Settings.Default.testModeratorRightsModel = true;
            Properties.Settings.Default.Save();
            var listed = TestHost.NewItem(host);
            string errors = "";
            // createNew stores the user list on the item with the signed-in user as owner, so this
            // item is a listed one.
            listed.Body = Scheduler.getBaseLink(new Scheduler().createNew(listed, ref errors, null).ID);
            Assert.True(TestHost.Button(TestHost.Open(host, listed), "buttonConferenceOptions").Visible);

            var unlisted = TestHost.NewItem(host, listed.Body);
            // Same room link, but the user list names only another user as owner, so the signed-in
            // user gets no options.
            unlisted.UserProperties.Add(Utils.USERPROPERTY_USERLIST, OlUserPropertyType.olText).Value = "[{\"Mail\":\"bob@example.org\",\"Role\":\"owner\"}]";
            Assert.False(TestHost.Button(TestHost.Open(host, unlisted), "buttonConferenceOptions").Visible);
        }

        [Fact]
        public void WithLoggingOnTheLogFileGetsTheAddInsLines()
        {
            // Created with the current setup information so the add-in's assembly and settings
            // resolve the same way inside the new domain.
            var domain = AppDomain.CreateDomain("logging", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                // LoggingRun is a MarshalByRefObject, so this returns a proxy and Run executes
                // inside the new domain.
                var runner = (LoggingRun)domain.CreateInstanceAndUnwrap(typeof(LoggingRun).Assembly.FullName, typeof(LoggingRun).FullName);
                string log = runner.Run();
                Assert.Contains("Add-in started in Outlook", log);
                Assert.Contains("Appointment InviteType opened: Unknown", log);
                Assert.Contains("Item: appointment \"Jour fixe\"", log);
            }
            finally
            {
                // Unloading in finally drops the domain and its loggers even when an assert fails.
                AppDomain.Unload(domain);
            }
        }

        /// <summary>The add-in loaded in its own app domain, so that its loggers start with logging on.</summary>
        public class LoggingRun : MarshalByRefObject
        {
            public string Run()
            {
                // Fixed log location under local application data; the asserts read from this
                // file.
                string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "IxsaLio", "IxsaLio.log");
                // Remembers the current length so that only lines written by this run are read
                // back.
                long start = File.Exists(file) ? new FileInfo(file).Length : 0;
                // Saved before the host is created, so the add-in's loggers start with logging on.
                Properties.Settings.Default.LogEnabled = true;
                Properties.Settings.Default.Save();
                try
                {
                    var host = new AddInHost(typeof(ThisAddIn).Assembly, "Anna Berg", TestHost.Mail, false);
                    // Opening an item produces the InviteType and item lines the test expects.
                    TestHost.Open(host, TestHost.NewItem(host));
                }
                finally
                {
                    // Logging is switched off again even if loading the host throws.
                    Properties.Settings.Default.LogEnabled = false;
                    Properties.Settings.Default.Save();
                }
                // Shutting down log4net flushes and closes its appenders, so the file holds every
                // line before it is read.
                log4net.LogManager.Shutdown();
                // ReadWrite sharing lets the file open even if another handle still has it open
                // for writing.
                using (var stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    stream.Seek(start, SeekOrigin.Begin);
                    return new StreamReader(stream).ReadToEnd();
                }
            }
        }
    }
}
