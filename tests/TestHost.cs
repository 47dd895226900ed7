using System;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using OutlookHost;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IxsaLio.Tests
{
    /// <summary>
    /// What the tests share: the add-in loaded by the stand-in Outlook, its settings, the stand-in
    /// scheduler (started by tests/run.sh) and answering the dialogs the add-in shows.
    /// </summary>
    static class TestHost
    {
        public const string Mail = "anna@example.org";

        /// <summary>The add-in, loaded afresh, with its settings at their defaults and nobody signed in.</summary>
        public static AddInHost Load(bool exchange = false)
        {
            var settings = Properties.Settings.Default;
            foreach (System.Configuration.SettingsProperty property in settings.Properties)
                settings[property.Name] = Convert.ChangeType(property.DefaultValue, property.PropertyType);
            settings.userRegistered = true;
            settings.Save();
            var host = new AddInHost(typeof(ThisAddIn).Assembly, "Anna Berg", Mail, exchange);
            settings.userRegistered = false;
            settings.Save();
            return host;
        }

        /// <summary>The add-in loaded with the Outlook user signed in.</summary>
        public static AddInHost SignedIn(bool exchange = false)
        {
            var host = Load(exchange);
            Globals.ThisAddIn.validateUser(true);
            WaitFor(Utils.IsUserAuthenticated);
            return host;
        }

        public static void WaitFor(Func<bool> condition, int seconds = 20)
        {
            for (var end = DateTime.Now.AddSeconds(seconds); !condition(); Thread.Sleep(100))
                Assert.True(DateTime.Now < end, "timed out waiting");
        }

        /// <summary>Answers the next window titled so, on its own thread, with what answer does.</summary>
        public static Thread Answer(string title, Action<Form> answer)
        {
            var thread = new Thread(() =>
            {
                Form form = null;
                WaitFor(() => (form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == title && f.Visible)) != null);
                Thread.Sleep(300);
                form.Invoke((MethodInvoker)(() => answer(form)));
            });
            thread.IsBackground = true;
            thread.Start();
            return thread;
        }

        public static void Press(Form form, string text)
        {
            form.Controls.Cast<Control>().Concat(form.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()))
                .OfType<Button>().First(b => b.Text == text).PerformClick();
        }

        /// <summary>A token of another user, as the scheduler gives it.</summary>
        public static string Register(string mail)
        {
            string answer;
            Assert.True(Scheduler.Send(HttpMethod.Post, "/api/register", new { mail, name = mail }, null, out answer), answer);
            return (string)JObject.Parse(answer)["token"];
        }

        /// <summary>The scheduler's page of the conference; null when it has none.</summary>
        public static string Page(string id)
        {
            string answer;
            return Scheduler.Send(HttpMethod.Get, "/" + id, null, null, out answer) ? answer : null;
        }
    }
}
