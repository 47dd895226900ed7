/*
 * Talks to the conference scheduler over HTTPS. Every request goes through the static Send, which
 * builds the URL from the Domain setting, adds the bearer token when there is one, and returns
 * success together with either the response body or a failure text. An instance carries the token
 * it acts with: it is read from settings when the instance is built and can be replaced through
 * switchToUserMail. createNew and Save turn an appointment into a JSON payload through conference
 * and record the scheduler's answers on the item as user properties. The other methods each
 * address one conference by its id.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace IxsaLio
{
    /// <summary>
    /// Client of the scheduler's REST API on https:// + the Domain setting, acting with the bearer
    /// token of the current user.
    /// </summary>
    public class Scheduler
    {
        public static string pathAPIJoin = "/join/";

        private static FastLogger log = new FastLogger();
        /// <summary>
        /// One HttpClient serves every instance and the static Send alike. Send blocks the calling
        /// thread on it through .Result until the reply arrives.
        /// </summary>
        private static readonly HttpClient client = new HttpClient();
        /// <summary>
        /// Read once when the instance is created. A token saved to settings later reaches this
        /// instance only through switchToUserMail, which reads the setting again.
        /// </summary>
        private string token = Properties.Settings.Default.Token;

        /// <summary>
        /// The JSON shape of a participant. Type holds an OlMeetingRecipientType number, 0 for the
        /// organizer as conference sets it.
        /// </summary>
        public class User
        {
            public string Mail { get; set; }
            public string Name { get; set; }
            public string Role { get; set; }
            public int Type { get; set; }
        }

        /// <summary>
        /// Deserialized from the answer to the create request; createNew copies ID and users onto
        /// the appointment.
        /// </summary>
        public class SchedulerResponse
        {
            public string ID { get; set; }
            public List<string> callNumbers { get; set; }
            public string pin { get; set; }
            public string moderatorpin { get; set; }
            public List<User> users { get; set; }
        }

        /// <summary>
        /// Sent both inside the conference payload and on its own to the options endpoint, whose
        /// path is built from id.
        /// </summary>
        public class AppointmentOptions
        {
            public string id { get; set; }
            public bool allowGuests { get; set; }
            public bool sendGuestsToLobby { get; set; }
            public bool sendUsersToLobby { get; set; }
            public bool startE2EEncrypted { get; set; }
            public bool requireListed { get; set; }
            public bool requireAuthenticated { get; set; }
            public bool joinAllMuted { get; set; }
            public bool joinAllCamerasOff { get; set; }
            public bool disableChat { get; set; }
            public bool disableReactions { get; set; }
        }

        public static string getBaseLink(string id)
        {
            return "https://" + Properties.Settings.Default.Domain + "/" + id;
        }

        /// <summary>
        /// The stored token when mail is the signed-in account, else null.
        /// </summary>
        public string getUserToken(string mail)
        {
            return mail != null && string.Equals(mail, Properties.Settings.Default.DefaultAccount, StringComparison.OrdinalIgnoreCase)
                ? Properties.Settings.Default.Token : null;
        }

        /// <summary>
        /// Acts as that user from now on, when a token is known for it.
        /// </summary>
        public void switchToUserMail(string mail)
        {
            string userToken = getUserToken(mail);
            // When no token is known for that mail, the current token stays, and requests keep
            // going out as the previous user.
            if (userToken != null)
                token = userToken;
        }

        /// <summary>
        /// Creates the conference; null on failure, with the reason in errors.
        /// </summary>
        public SchedulerResponse createNew(Outlook.AppointmentItem appointmentItem, ref string errors, AppointmentOptions options)
        {
            string answer;
            if (!Send(HttpMethod.Post, "/api/conferences", conference(appointmentItem, options), token, out answer))
            {
                // Send's failure text, such as "403 Forbidden: …", or an exception message, is
                // handed back to the caller.
                errors = answer;
                return null;
            }
            var response = JsonConvert.DeserializeObject<SchedulerResponse>(answer);
            // setUserProperty changes the item only in memory. Nothing in this method saves the
            // appointment.
            setUserProperty(appointmentItem, Utils.USERPROPERTY_SCHEDULER_ID, response.ID);
            setUserProperty(appointmentItem, Utils.USERPROPERTY_USERLIST, JsonConvert.SerializeObject(response.users));
            return response;
        }

        /// <summary>
        /// Updates the conference the body links to; errors holds the answer, or the reason.
        /// </summary>
        public bool Save(Outlook.AppointmentItem appointmentItem, ref string errors, AppointmentOptions options)
        {
            // An empty room id is taken to mean the body holds no conference link, so no request
            // is sent.
            string roomId = Utils.findRoomId(appointmentItem.Body, Properties.Settings.Default.Domain);
            if (roomId.Length == 0)
            {
                errors = "The appointment links to no conference.";
                return false;
            }
            // On success, errors is overwritten with the response body, and the next line parses
            // the users out of it.
            if (!Send(HttpMethod.Put, "/api/conferences/" + roomId, conference(appointmentItem, options), token, out errors))
                return false;
            // Formatting.None keeps the list compact, in the same single-line form that
            // createNew's SerializeObject writes.
            setUserProperty(appointmentItem, Utils.USERPROPERTY_USERLIST, JObject.Parse(errors)["users"].ToString(Formatting.None));
            return true;
        }

        public bool DeleteConference(string id)
        {
            string answer;
            return Send(HttpMethod.Delete, "/api/conferences/" + id, null, token, out answer);
        }

        public bool canEdit(string id)
        {
            string answer;
            // The && stops a failed request before any parsing, so failure gives false.
            return Send(HttpMethod.Get, "/api/conferences/" + id + "/canedit", null, token, out answer) &&
                (bool)JObject.Parse(answer)["canEdit"];
        }

        public bool GetSchedulerOptions(string id, ref string response)
        {
            return Send(HttpMethod.Get, "/api/conferences/" + id + "/options", null, token, out response);
        }

        public bool SetSchedulerOptions(AppointmentOptions options, ref string response)
        {
            return Send(HttpMethod.Put, "/api/conferences/" + options.id + "/options", options, token, out response);
        }

        /// <summary>
        /// The conference's users of that role; null on failure.
        /// </summary>
        public List<User> GetUsers(string id, string role)
        {
            string answer;
            // Escaping keeps a role such as "co host" from breaking the query string; it becomes
            // "co%20host".
            return Send(HttpMethod.Get, "/api/conferences/" + id + "/users?role=" + Uri.EscapeDataString(role), null, token, out answer)
                ? JsonConvert.DeserializeObject<List<User>>(answer) : null;
        }

        public bool SetUsers(string id, List<User> users)
        {
            string answer;
            return Send(HttpMethod.Put, "/api/conferences/" + id + "/users", users, token, out answer);
        }

        /// <summary>
        /// The user's namespace link to the conference; null on failure.
        /// </summary>
        public string GetConferenceLink(string id)
        {
            string answer;
            return Send(HttpMethod.Get, "/api/conferences/" + id + "/link", null, token, out answer)
                ? (string)JObject.Parse(answer)["link"] : null;
        }

        /// <summary>
        /// Sends the request with the bearer token; answer holds the body, or the reason it failed.
        /// </summary>
        internal static bool Send(HttpMethod method, string path, object body, string bearer, out string answer)
        {
            // Every exception is caught, whether from a malformed Domain in the URI or from the
            // network, so callers only ever see false and a message.
            try
            {
                var request = new HttpRequestMessage(method, "https://" + Properties.Settings.Default.Domain + path);
                // A null bearer, as register passes, or the default token sends the request
                // without an Authorization header.
                if (bearer != null && bearer != Utils.DEFAULT_TOKEN)
                    request.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", bearer);
                if (body != null)
                    request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
                using (HttpResponseMessage response = client.SendAsync(request).Result)
                {
                    // The body is read before the status is checked, so a failure text keeps the
                    // server's own message. For example, 404 becomes "404 Not Found: <body>".
                    answer = response.Content.ReadAsStringAsync().Result;
                    if (!response.IsSuccessStatusCode)
                    {
                        answer = (int)response.StatusCode + " " + response.ReasonPhrase + ": " + answer;
                        log.Info(method + " " + path + " failed: " + answer);
                    }
                    return response.IsSuccessStatusCode;
                }
            }
            catch (Exception ex)
            {
                log.Error(ex);
                // Failures surfacing through .Result arrive wrapped in an AggregateException, so
                // the inner exception's message is the informative one.
                answer = (ex.InnerException ?? ex).Message;
                return false;
            }
        }

        /// <summary>
        /// The conference as the scheduler takes it: the organizer as owner, the recipients as users.
        /// </summary>
        private static object conference(Outlook.AppointmentItem appointmentItem, AppointmentOptions options)
        {
            // The organizer goes in first, as owner. Because the Find below skips any mail already
            // listed, an organizer who also appears among the recipients stays a single owner
            // entry.
            var users = new List<User>();
            Outlook.AddressEntry organizer = appointmentItem.GetOrganizer();
            if (organizer != null)
                users.Add(new User { Mail = mailOf(organizer), Name = organizer.Name, Role = "owner", Type = (int)Outlook.OlMeetingRecipientType.olOrganizer });
            foreach (Outlook.Recipient recipient in appointmentItem.Recipients)
            {
                // Both branches give lowercase mail, as mailOf does, so the duplicate check
                // compares like with like.
                string mail = recipient.AddressEntry != null ? mailOf(recipient.AddressEntry) : recipient.Address.ToLower();
                if (users.Find(u => u.Mail == mail) == null)
                    users.Add(new User { Mail = mail, Name = recipient.Name, Role = "user", Type = recipient.Type });
            }
            // Json.NET serializes this anonymous object with exactly these property names, which
            // form the request body for both create and update.
            return new { subject = appointmentItem.Subject, start = appointmentItem.Start, end = appointmentItem.End, users, options };
        }

        internal static string mailOf(Outlook.AddressEntry entry)
        {
            Outlook.ExchangeUser exchangeUser = entry.GetExchangeUser();
            return (exchangeUser != null ? exchangeUser.PrimarySmtpAddress : entry.Address).ToLower();
        }

        private static void setUserProperty(Outlook.AppointmentItem appointmentItem, string name, string value)
        {
            // An existing property of that name is reused, so repeated calls overwrite its value
            // rather than adding a second one. Type.Missing fills the optional COM arguments.
            Outlook.UserProperty property = appointmentItem.UserProperties.Find(name, Type.Missing) ??
                appointmentItem.UserProperties.Add(name, Outlook.OlUserPropertyType.olText, Type.Missing, Type.Missing);
            property.Value = value;
        }
    }
}
