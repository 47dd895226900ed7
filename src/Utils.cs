using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace IxsaLio
{
    static class Utils
    {
        private static FastLogger log = new FastLogger();

        /// <summary>
        /// Names of the add-in's user properties on an appointment.
        /// </summary>
        public const string USERPROPERTY_KEY = "IxsaLioMeeting";
        public const string USERPROPERTY_SCHEDULER_ID = "IxsaLioSchedulerId";
        public const string USERPROPERTY_USERLIST = "IxsaLioUserList";

        /// <summary>
        /// The token of nobody signed in.
        /// </summary>
        public const string DEFAULT_TOKEN = "none";

        private static readonly Regex webLink = new Regex(@"https?://[^\s<>""]+", RegexOptions.IgnoreCase);

        /// <summary>
        /// Known conference providers by the host names of their meeting links.
        /// </summary>
        private static readonly Dictionary<string, InviteFormatter.InviteType> providerHosts = new Dictionary<string, InviteFormatter.InviteType>
        {
            { "teams.microsoft.com", InviteFormatter.InviteType.Teams },
            { "zoom.us", InviteFormatter.InviteType.Zoom },
            { "webex.com", InviteFormatter.InviteType.Webex },
            { "skype.com", InviteFormatter.InviteType.Skype },
            { "hessenconnect", InviteFormatter.InviteType.HessenConnect },
        };

        public static bool IsUserAuthenticated()
        {
            return Properties.Settings.Default.userRegistered && Properties.Settings.Default.Token != DEFAULT_TOKEN;
        }

        /// <summary>
        /// The last path segment of the first link in the body to https://domain/ that has one;
        /// "" when there is none.
        /// </summary>
        public static string findRoomId(string body, string domain)
        {
            if (body == null)
                return "";
            var roomLink = new Regex("https://" + Regex.Escape(domain) + @"/([^\s<>""?#]+)", RegexOptions.IgnoreCase);
            foreach (Match match in roomLink.Matches(body))
            {
                string segment = match.Groups[1].Value.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).LastOrDefault();
                if (!string.IsNullOrEmpty(segment))
                    return segment;
            }
            return "";
        }

        /// <summary>
        /// The first http(s) address in the body, "" when there is none.
        /// </summary>
        public static string getConferenceLink(string body)
        {
            return body == null ? "" : webLink.Match(body).Value;
        }

        public static bool isLinkToHomeDomain(string body, string domain)
        {
            return body != null && body.IndexOf("https://" + domain, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// The appointment carries the add-in's yes/no property or links to the home domain.
        /// </summary>
        public static bool isTalvariaInvite(Outlook.AppointmentItem appointmentItem)
        {
            Outlook.UserProperty property = appointmentItem.UserProperties.Find(USERPROPERTY_KEY, Type.Missing);
            return (property != null && property.Value == true) ||
                isLinkToHomeDomain(appointmentItem.Body, Properties.Settings.Default.Domain);
        }

        public static InviteFormatter.InviteType GetInviteType(Outlook.AppointmentItem appointmentItem)
        {
            if (isTalvariaInvite(appointmentItem))
                return InviteFormatter.InviteType.Talvaria;
            foreach (Match link in webLink.Matches(appointmentItem.Body ?? ""))
            {
                string host = new Uri(link.Value).Host.ToLower();
                foreach (var provider in providerHosts)
                {
                    if (host.Contains(provider.Key))
                        return provider.Value;
                }
            }
            return InviteFormatter.InviteType.Unknown;
        }

        /// <summary>
        /// The text's pieces in order: true for each http(s) address, false for the text between.
        /// </summary>
        public static List<KeyValuePair<bool, string>> SplitToTextAndHyperlinks(string text)
        {
            var pieces = new List<KeyValuePair<bool, string>>();
            int position = 0;
            foreach (Match link in webLink.Matches(text))
            {
                if (link.Index > position)
                    pieces.Add(new KeyValuePair<bool, string>(false, text.Substring(position, link.Index - position)));
                pieces.Add(new KeyValuePair<bool, string>(true, link.Value));
                position = link.Index + link.Length;
            }
            if (position < text.Length)
                pieces.Add(new KeyValuePair<bool, string>(false, text.Substring(position)));
            return pieces;
        }

        /// <summary>
        /// Runs the action on a background thread; what it throws is logged.
        /// </summary>
        public static void RunInThread(Action action)
        {
            var thread = new Thread(() =>
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    log.Error(ex);
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Asks for one line of text; value holds the given text and, after OK, the answer.
        /// </summary>
        public static DialogResult InputBox(string title, string prompt, IWin32Window owner, ref string value)
        {
            using (var form = new Form())
            {
                var label = new Label { Text = prompt, Left = 12, Top = 12, Width = 360 };
                var textBox = new TextBox { Text = value, Left = 12, Top = 40, Width = 360 };
                var buttonOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 216, Top = 72, Width = 75 };
                var buttonCancel = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Left = 297, Top = 72, Width = 75 };
                form.Text = title;
                form.ClientSize = new System.Drawing.Size(384, 108);
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterScreen;
                form.MinimizeBox = form.MaximizeBox = false;
                form.Controls.AddRange(new Control[] { label, textBox, buttonOk, buttonCancel });
                form.AcceptButton = buttonOk;
                form.CancelButton = buttonCancel;
                DialogResult result = form.ShowDialog(owner);
                if (result == DialogResult.OK)
                    value = textBox.Text;
                return result;
            }
        }
    }
}
