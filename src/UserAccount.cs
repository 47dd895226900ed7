/*
 * Makes a single sign-in pass: a dialog asks for the namespace, one POST to the scheduler's login
 * route follows, and the JSON reply's fields go to the user settings and to ThisAddIn.keepSignIn.
 */
using System.Net.Http;
using System.Windows.Forms;
using IxsaLio.Resources;
using Newtonsoft.Json.Linq;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace IxsaLio
{
    class UserAccount
    {
        private static FastLogger log = new FastLogger();

        /// <summary>
        /// Signs the Outlook user in to the namespace it names (subDomain is offered first) and keeps
        /// the token and the namespace the scheduler answers with.
        /// </summary>
        public void processNewDomainFlow(Outlook.Application app, bool openRoom, string subDomain)
        {
            string space = subDomain;
            // A cancelled dialog ends the flow before any request is sent.
            if (Utils.InputBox(AddInResources.dlgHeaderNamespace, AddInResources.textMessageNamespace, null, ref space) != DialogResult.OK)
                return;
            string mail = Scheduler.mailOf(app.Session.CurrentUser.AddressEntry);
            string answer;
            // On failure the scheduler's answer follows the fixed message, and this method changes
            // no setting.
            if (!Scheduler.Send(HttpMethod.Post, "/api/login", new { @namespace = space.Trim(), mail }, null, out answer))
            {
                MessageBox.Show(AddInResources.textMessageSignInFailed + " " + answer, AddInResources.appName);
                return;
            }
            JObject login = JObject.Parse(answer);
            // The reply's namespace is stored, not the typed one; a reply without it stores null.
            Properties.Settings.Default.subDomain = (string)login["namespace"];
            ThisAddIn.keepSignIn((string)login["token"], mail);
            log.Info("Signed in to namespace " + Properties.Settings.Default.subDomain + " as " + mail);
        }
    }
}
