using System;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Windows.Forms;
using Application = System.Windows.Forms.Application;
using Newtonsoft.Json.Linq;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Tools.Ribbon;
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
            foreach (Form left in Application.OpenForms.Cast<Form>().ToList())
                left.Invoke((MethodInvoker)left.Close);
            var settings = Properties.Settings.Default;
            foreach (System.Configuration.SettingsProperty property in settings.Properties)
                settings[property.Name] = Convert.ChangeType(property.DefaultValue, property.PropertyType);
            // Registered while the explorer ribbon loads, so that its load does not sign in in the background.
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

        public static RibbonButton Button(RibbonBase ribbon, string name)
        {
            return AddInHost.Buttons(ribbon).Single(b => b.Name == name);
        }

        /// <summary>Opens the item's window; the ribbon the stand-in Outlook made for it.</summary>
        public static RibbonBase Open(AddInHost host, AppointmentItem item)
        {
            RibbonBase opened = null;
            Action<Inspector, RibbonBase> onOpen = (inspector, ribbon) => opened = ribbon;
            host.InspectorOpened += onOpen;
            item.Display(false);
            host.InspectorOpened -= onOpen;
            return opened;
        }

        public static AppointmentItem NewItem(AddInHost host, string body = null)
        {
            var item = (AppointmentItem)host.Application.CreateItem(OlItemType.olAppointmentItem);
            item.Subject = "Jour fixe";
            item.Body = body;
            return item;
        }

        public static void WaitFor(Func<bool> condition, int seconds = 20)
        {
            for (var end = DateTime.Now.AddSeconds(seconds); !condition(); Thread.Sleep(100))
                Assert.True(DateTime.Now < end, "timed out waiting");
        }

        /// <summary>Answers the next window titled so, on its own thread, with what answer does.</summary>
        public static void Answer(string title, Action<Form> answer)
        {
            InThread(() =>
            {
                Form form = Window(title);
                form.Invoke((MethodInvoker)(() => answer(form)));
            });
        }

        /// <summary>The shown window titled so, once it is there.</summary>
        public static Form Window(string title)
        {
            Form form = null;
            WaitFor(() => (form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == title && f.Visible)) != null);
            Thread.Sleep(300);
            return form;
        }

        /// <summary>Runs what shows a modal window on its own thread; Join waits for it.</summary>
        public static Thread InThread(Action action)
        {
            var thread = new Thread(() => action()) { IsBackground = true };
            thread.Start();
            return thread;
        }

        /// <summary>The named control of the form, read or changed on its thread.</summary>
        public static T On<T>(Form form, string name, Func<Control, T> use)
        {
            return (T)form.Invoke(new Func<T>(() => use(form.Controls.Find(name, true).Single())));
        }

        /// <summary>Clicks the named button of the form on its thread.</summary>
        public static void Click(Form form, string name)
        {
            On(form, name, c => { ((Button)c).PerformClick(); return 0; });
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
