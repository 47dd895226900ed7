/*
 * Hooks the add-in's startup, signs the Outlook user in at the scheduler, and serves translations.
 * Registration posts the user's mail and name without a token; keepSignIn then persists the
 * returned token and account to user settings, where later Scheduler instances pick them up.
 * Translations come from an embedded JSON resource, parsed on first use and cached in
 * languageRoot.
 */
using System.IO;
using System.Text.Json;
using System.Windows.Forms;
using IxsaLio.Resources;
using Newtonsoft.Json.Linq;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace IxsaLio
{
    public partial class ThisAddIn
    {
        private static FastLogger log = new FastLogger();
        /// <summary>
        /// The JsonDocument is never disposed, which keeps this cached element usable for the
        /// add-in's lifetime.
        /// </summary>
        private JsonElement? languageRoot;

        private void ThisAddIn_Startup(object sender, System.EventArgs e)
        {
            log.Info("Add-in started in " + Application.Name + " " + Application.Version);
        }

        /// <summary>
        /// Signs the Outlook user in at the scheduler. Without OpenId the user's address is registered
        /// (silent: in the background; else after the sign-in window); with OpenId, and not silent,
        /// the namespace sign-in runs.
        /// </summary>
        public void validateUser(bool silent)
        {
            if (Properties.Settings.Default.useOpenId)
            {
                if (!silent)
                    new UserAccount().processNewDomainFlow(Application, false, Properties.Settings.Default.subDomain);
                return;
            }
            Outlook.Recipient user = Application.Session.CurrentUser;
            // For an Exchange user this is the primary SMTP address, already lowercased by mailOf.
            string mail = Scheduler.mailOf(user.AddressEntry);
            // Silent registration is handed to Utils.RunInThread and shows no failure message.
            // Otherwise the input box opens prefilled with the mail, the edited value is trimmed
            // and lowercased, and Cancel registers nothing.
            if (silent)
                Utils.RunInThread(() => register(mail, user.Name, true));
            else if (Utils.InputBox(AddInResources.dlgHeaderSignIn, AddInResources.textMessageSignIn, null, ref mail) == DialogResult.OK)
                register(mail.Trim().ToLower(), user.Name, false);
        }

        private void register(string mail, string name, bool silent)
        {
            string answer;
            // A null bearer sends no Authorization header. A successful answer must carry a
            // "token" field.
            if (Scheduler.Send(System.Net.Http.HttpMethod.Post, "/api/register", new { mail, name }, null, out answer))
            {
                keepSignIn((string)JObject.Parse(answer)["token"], mail);
                log.Info("Registered at the scheduler: " + mail);
            }
            else if (!silent)
            {
                // The reason comes from Send, such as "401 Unauthorized: …" or an exception
                // message.
                MessageBox.Show(AddInResources.textMessageSignInFailed + " " + answer, AddInResources.appName);
            }
        }

        /// <summary>
        /// Keeps the token the scheduler gave the user with that mail.
        /// </summary>
        internal static void keepSignIn(string token, string mail)
        {
            Properties.Settings.Default.Token = token;
            Properties.Settings.Default.DefaultAccount = mail;
            Properties.Settings.Default.userRegistered = true;
            // Persists all three settings to the user's configuration at once.
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// The root of the language file.
        /// </summary>
        public JsonElement getLanguageJsonRoot()
        {
            if (languageRoot == null)
            {
                using (Stream stream = typeof(ThisAddIn).Assembly.GetManifestResourceStream("IxsaLio.language.json"))
                    languageRoot = JsonDocument.Parse(stream).RootElement;
            }
            return languageRoot.Value;
        }

        public string getElementTranslation(string section, string element)
        {
            // GetProperty throws KeyNotFoundException when the section or element is missing.
            return getLanguageJsonRoot().GetProperty(section).GetProperty(element).GetString();
        }

        private void InternalStartup()
        {
            // Called from the designer part's FinishInitialization, just before OnStartup raises
            // Startup.
            this.Startup += new System.EventHandler(ThisAddIn_Startup);
        }
    }
}
