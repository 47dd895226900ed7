/*
 * Drives the meeting group on Outlook's appointment window. On load it reads the open item, works
 * out its invite type, sets the button labels and visibility, and hooks the item's Write and
 * BeforeDelete events. The main button either turns a plain appointment into a conference, with a
 * default location, a subject and a yes/no user property, and then re-runs initialise, or it opens
 * the existing conference link, which may be resolved through a Scheduler inside a delegate given
 * to Utils.RunInThread. Saving and deleting the item pass the room id from the body to a Scheduler
 * that acts as the organiser's mail. Several handlers reassign the shared appointmentItem field
 * from the inspector, and only initialise sets inviteType.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Newtonsoft.Json;
using System.Linq;

namespace IxsaLio
{

    public partial class AppointmentRibbonGroup
    {
        /// <summary>
        /// One logger is shared by every instance of the group because the field is static.
        /// </summary>
        static private FastLogger log = new FastLogger();
        /// <summary>
        /// initialise, both click handlers and optionsEnabled set this from the inspector's current
        /// item. AppointmentSaved and the delegates read it later, so they see whichever item was
        /// read last.
        /// </summary>
        private Microsoft.Office.Interop.Outlook.AppointmentItem appointmentItem;

        /// <summary>
        /// Only initialise sets this, from Utils.GetInviteType. It keeps the enum's default value
        /// if initialise returns before that step. The new-meeting click checks it.
        /// </summary>
        private InviteFormatter.InviteType inviteType;

        /// <summary>
        /// Sets the group up for the opened appointment and follows its saving and deleting.
        /// </summary>
        private void AppointmentRibbonGroup_Load(object sender, Microsoft.Office.Tools.Ribbon.RibbonUIEventArgs e)
        {
            // initialise runs before the handlers are hooked, so appointmentItem is already set
            // when Write first fires.
            initialise();
            // The current item is cast to ItemEvents_10_Event because that interface exposes Write
            // and BeforeDelete. If the context is not an inspector, or the item lacks those
            // events, the result is null and no handlers are attached.
            var itemEvents = (this.Context as Microsoft.Office.Interop.Outlook.Inspector)?.CurrentItem as Microsoft.Office.Interop.Outlook.ItemEvents_10_Event;
            if (itemEvents != null)
            {
                itemEvents.Write += AppointmentSaved;
                itemEvents.BeforeDelete += BeforeDelete;
            }
        }

        private void buttonNewMeeting_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            // Signed-out users are not sent to the meeting path. With OpenID on, they are asked
            // first and only Yes starts validation. With OpenID off, validation starts right away.
            // Either way the click ends there.
            if (!Utils.IsUserAuthenticated())
            {
                DialogResult result = DialogResult.None;

                if (Properties.Settings.Default.useOpenId)
                    result = MessageBox.Show("Aktuell sind Sie nicht angemeldet. Wollen Sie sich mit Ihrem Konto anmelden?", "Anmeldung", MessageBoxButtons.YesNo);

                if (!Properties.Settings.Default.useOpenId || result == DialogResult.Yes)
                {
                    Globals.ThisAddIn.validateUser(false);
                }
            }
            else
            {
                Microsoft.Office.Interop.Outlook.Inspector myInspector;
                try
                {
                    // The inspector is read again so that the click acts on the item shown now,
                    // not the one seen at load.
                    myInspector = (Microsoft.Office.Interop.Outlook.Inspector)this.Context;
                    appointmentItem = myInspector.CurrentItem as Microsoft.Office.Interop.Outlook.AppointmentItem;
                }
                catch (Exception ex)
                {
                    MessageBox.Show("An Error occured getting the Outlook inspector object: " + ex.Message);
                }

                // The room id is taken from the body for the configured domain. The join link
                // built further down uses it.
                string roomId = Utils.findRoomId(appointmentItem.Body, Properties.Settings.Default.Domain);
                bool isVmInvite = Utils.isTalvariaInvite(appointmentItem);

                log.Info("AppointmentRibbonGroup clicked: " + inviteType);
                // Only the four listed invite types go on. Any other type gets an information box
                // and the click ends without changing the item.
                if (inviteType != InviteFormatter.InviteType.Talvaria &&
                    inviteType != InviteFormatter.InviteType.SolteRa &&
                    inviteType != InviteFormatter.InviteType.Unknown &&
                    inviteType != InviteFormatter.InviteType.VistameetMini)
                {
                    MessageBox.Show(Resources.AddInResources.textMessageConvertInviteNotSupported,
                        Resources.AddInResources.appName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                // An item with no location that is not yet a conference invite gets converted.
                // Every other item is treated as an existing conference and its link is opened.
                // Because Location is null here, += leaves just the default location name.
                if (appointmentItem.Location == null &&
                    !Utils.isTalvariaInvite(appointmentItem))
                {
                    appointmentItem.Location += Properties.Settings.Default.LocationDefaultName;
                    if (appointmentItem.Subject == null)
                    {
                        appointmentItem.Subject = Resources.AddInResources.newConferenceDefaultSubject;
                    }
                    try
                    {
                        // A yes/no user property under USERPROPERTY_KEY, set to true, marks the
                        // item. A failure is only logged, so the conversion goes on.
                        // AppointmentSaved checks this property.
                        Microsoft.Office.Interop.Outlook.UserProperty property = appointmentItem.UserProperties.Add(Utils.USERPROPERTY_KEY,
                            Microsoft.Office.Interop.Outlook.OlUserPropertyType.olYesNo, Type.Missing, Type.Missing);
                        property.Value = true;
                    }
                    catch
                    {
                        log.Debug("Error storing UserProperties");
                    }
                    // Running initialise again puts the converted item through the same checks as
                    // on load, now with the new location, subject and property.
                    initialise();
                }
                else
                {
                    groupNewMeeting.Visible = true;
                    buttonNewIxsaLioing.Label = Resources.AddInResources.buttonNewIxsaLioingAlt;
                    buttonNewIxsaLioing.PerformLayout();

                    var link = Utils.getConferenceLink(appointmentItem.Body);

                    if (Properties.Settings.Default.useNamespaceForLinks == true || link.Length <= 20)
                    {
                        // The Scheduler lookup and the Process.Start call run inside a delegate
                        // handed to Utils.RunInThread, not directly in the click handler.
                        Utils.RunInThread(delegate() {
                            var activeConfLink =
                            "https://" + Properties.Settings.Default.Domain + Scheduler.pathAPIJoin + roomId;
                            if (Properties.Settings.Default.useNamespaceForLinks)
                            {
                                // With namespace links on, a Scheduler switched to the organiser's
                                // mail is asked for the room's link. A result longer than 10
                                // characters replaces the built link. Anything shorter or null
                                // keeps the built link.
                                var scheduler = new Scheduler();
                                scheduler.switchToUserMail(getOrganizerMail(appointmentItem));
                                var conferenceLink = scheduler.GetConferenceLink(roomId);
                                if (conferenceLink != null && conferenceLink.Length > 10 &&
                                    Properties.Settings.Default.useNamespaceForLinks)
                                {
                                    activeConfLink = conferenceLink;
                                }
                            }
                            // Only absolute http or https addresses go to Process.Start, which
                            // opens them with the system's default handler. Any other value is
                            // only logged.
                            if (isWebLink(activeConfLink))
                            {
                                System.Diagnostics.Process.Start(activeConfLink);
                            }
                            else
                            {
                                log.Info("Conference link not opened, no http(s) address: " + activeConfLink);
                            }
                        });
                    }
                    else if (isWebLink(link))
                    {
                        System.Diagnostics.Process.Start(link);
                    }
                    else
                    {
                        log.Info("Conference link not opened, no http(s) address: " + link);
                    }

                }
            }
        }

        /// <summary>
        /// TryCreate needs an absolute URI, so a value with no scheme, or null, gives false. An
        /// absolute URI with a scheme other than http or https also gives false.
        /// </summary>
        private static bool isWebLink(string link)
        {
            Uri uri;
            return Uri.TryCreate(link, UriKind.Absolute, out uri) &&
                (uri.Scheme == Uri.UriSchemeHttps || uri.Scheme == Uri.UriSchemeHttp);
        }

        private void buttonOptions_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            // Same sign-in check as the new-meeting button. The settings form opens only for a
            // signed-in user.
            if (!Utils.IsUserAuthenticated())
            {
                DialogResult result = DialogResult.None;
                if (Properties.Settings.Default.useOpenId)
                    result = MessageBox.Show("Aktuell sind Sie nicht angemeldet. Wollen Sie sich mit Ihrem Konto anmelden?", "Anmeldung", MessageBoxButtons.YesNo);

                if (!Properties.Settings.Default.useOpenId || result == DialogResult.Yes)
                {
                    Globals.ThisAddIn.validateUser(false);
                }
            }
            else
            {
                // The settings form gets the current item, its room id, the optionsEnabled result,
                // and a flag that hides the meeting options page when the body's link is not to
                // the home domain.
                var f = new FormSettings();

                Microsoft.Office.Interop.Outlook.Inspector myInspector;
                myInspector = (Microsoft.Office.Interop.Outlook.Inspector)this.Context;
                appointmentItem = myInspector.CurrentItem as Microsoft.Office.Interop.Outlook.AppointmentItem;

                f.setAppointmentItem(appointmentItem);
                string roomId = Utils.findRoomId(appointmentItem.Body, Properties.Settings.Default.Domain);
                f.roomId = roomId;

                f.optionsEnabled = optionsEnabled();
                f.hideMeetingOptionsPage = !Utils.isLinkToHomeDomain(appointmentItem.Body, Properties.Settings.Default.Domain);

                // The dialog is shown owned by the main window of the current process, which is
                // wrapped as a NativeWindow for ShowDialog.
                IntPtr activeHWND = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
                System.Windows.Forms.NativeWindow ownerWin = System.Windows.Forms.NativeWindow.FromHandle(activeHWND);
                f.ShowDialog(ownerWin);
            }
        }
        /// <summary>
        /// Sets the labels and button visibility for the inspector's item. For a conference invite
        /// whose room id is 10 characters or shorter, it also starts creating the conference
        /// through a Scheduler.
        /// </summary>
        private void initialise()
        {
            // Without OpenID and before registration, validateUser(true) runs before anything
            // else.
            if (!Properties.Settings.Default.useOpenId && !Properties.Settings.Default.userRegistered)
                Globals.ThisAddIn.validateUser(true);

            // Reload reads the stored settings again and drops unsaved in-memory changes, so the
            // checks below use the stored values.
            Properties.Settings.Default.Reload();

            groupNewMeeting.Label = Resources.AddInResources.groupNewMeeting;

            try
            {
                Microsoft.Office.Interop.Outlook.Inspector myInspector;

                myInspector = (Microsoft.Office.Interop.Outlook.Inspector)this.Context;
                // The return statements inside try leave the whole method, so with no inspector or
                // no appointment the buttons stay as the designer set them, with the options
                // button hidden.
                if (myInspector == null)
                {
                    log.Info("Inspector is null in AppointmentRibbonGroup::initialise");
                    return;
                }

                appointmentItem = myInspector.CurrentItem as Microsoft.Office.Interop.Outlook.AppointmentItem;

                if (appointmentItem == null)
                {
                    log.Info("AppointmentItem is null");
                    return;
                }

                // inviteType is set here. It stays unchanged if anything earlier in the try block
                // returns or throws.
                inviteType = Utils.GetInviteType(appointmentItem);
                log.Info("Appointment InviteType opened: " + inviteType);

                Microsoft.Office.Interop.Outlook.UserProperty myUserProperties = appointmentItem.UserProperties.Find(Utils.USERPROPERTY_KEY,
                    Type.Missing);

                myUserProperties = appointmentItem.UserProperties.Find(Utils.USERPROPERTY_SCHEDULER_ID,
                    Type.Missing);
                SystemInfo systemInfo = new SystemInfo();
                systemInfo.PrintStatsToLog(myInspector.Application, myInspector);

            }
            catch (Exception ex)
            {
                // After the message, execution goes on to the room-id check below with whatever
                // appointmentItem holds.
                log.Error(ex);
                MessageBox.Show("An Error occured getting the inspector (in intialize): " + ex.Message);
            }
            var roomid = Utils.findRoomId(appointmentItem.Body, Properties.Settings.Default.Domain);
            if (InviteFormatter.isTalvariaInvite(appointmentItem))
            {
                if (roomid.Length > 10)
                {
                    buttonNewIxsaLioing.Label = Resources.AddInResources.buttonNewIxsaLioingAlt;

                    // With testModeratorRightsModel off, the options button is shown for any
                    // existing conference. With it on, the button is shown only if the current
                    // user appears in the stored user list.
                    if (Properties.Settings.Default.testModeratorRightsModel == false)
                    {
                        buttonConferenceOptions.Visible = true;
                    }
                    else
                    {
                        Microsoft.Office.Interop.Outlook.UserProperty  userlist = appointmentItem.UserProperties.Find(Utils.USERPROPERTY_USERLIST,
                            Type.Missing);
                        if(userlist != null)
                        {
                            // USERPROPERTY_USERLIST holds a JSON list of Scheduler.User. Find
                            // compares Mail with == on strings, which is an exact, case-sensitive
                            // match.
                            List<Scheduler.User> listedUsers = JsonConvert.DeserializeObject<List<Scheduler.User>>(userlist.Value);
                            if(listedUsers != null && listedUsers.Count > 0)
                            {
                                // The current user's address is the Exchange primary SMTP address
                                // when there is an Exchange user, and the address entry's Address
                                // otherwise.
                                var currentUser = Globals.ThisAddIn.Application.Session.CurrentUser.AddressEntry;
                                var userEx = currentUser.GetExchangeUser();
                                string mailAddress = currentUser.Address.ToString();
                                if (userEx != null)
                                {
                                    mailAddress = userEx.PrimarySmtpAddress;
                                }
                                if(listedUsers.Find(User => User.Mail == mailAddress) != null)
                                {
                                    buttonConferenceOptions.Visible = true;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // The group, the alternate label and the options button are shown at once.
                    // Then Scheduler.createNew runs as the organiser, and printAppointmentBody
                    // writes a non-null result into the item.
                    groupNewMeeting.Visible = true;
                    buttonNewIxsaLioing.Label = Resources.AddInResources.buttonNewIxsaLioingAlt;
                    buttonConferenceOptions.Visible = true;
                    Utils.RunInThread(delegate() {
                        string errors ="";
                        var scheduler = new Scheduler();
                        scheduler.switchToUserMail(getOrganizerMail(appointmentItem));
                        var result = scheduler.createNew(appointmentItem, ref errors, null);
                        if (result != null)
                        {
                            InviteFormatter.printAppointmentBody(appointmentItem, result);
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Handles the item's Write event. Cancel is never set, so the save always goes ahead
        /// whether or not the scheduler sync succeeds.
        /// </summary>
        public void AppointmentSaved(ref bool Cancel)
        {
            if (appointmentItem != null && appointmentItem.UserProperties != null)
            {
                // A signed-out user triggers validateUser(true), and this save is not synced.
                if (!Utils.IsUserAuthenticated())
                {
                    Globals.ThisAddIn.validateUser(true);
                }
                else
                {
                    try
                    {
                        Utils.RunInThread(delegate ()
                        {
                            string errors = "";
                            var scheduler = new Scheduler();
                            scheduler.switchToUserMail(getOrganizerMail(appointmentItem));
                            var id = appointmentItem.UserProperties.Find(Utils.USERPROPERTY_KEY,
                                Type.Missing);
                            string roomId = Utils.findRoomId(appointmentItem.Body, Properties.Settings.Default.Domain);

                            // Syncing needs a room id longer than 10 characters and a true
                            // canEdit. An item that only carries the USERPROPERTY_KEY marker still
                            // has an empty room id, so it reaches the debug log, not Save.
                            if ((id != null && id.Value != null) || roomId.Length > 10)
                            {
                                if (roomId.Length > 10 && scheduler.canEdit(roomId))
                                {
                                    // Save fills errors by reference. When it returns true, that
                                    // text is parsed as JSON.
                                    if (scheduler.Save(appointmentItem, ref errors, null))
                                    {
                                        var response = System.Text.Json.JsonDocument.Parse(errors);
                                    }
                                }
                                else
                                {
                                    log.Debug("AppointmentSaved error due to improper id or failed CanEdit " + roomId);
                                }
                            }
                        });
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex);
                        MessageBox.Show("The following error occurred while running UI Thread for recurrance pattern: " +
                                        ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when the item has no organiser. Otherwise it returns the Exchange primary
        /// SMTP address in lower case when there is an Exchange user, and the organiser's Address
        /// in lower case when there is not.
        /// </summary>
        protected string getOrganizerMail(Microsoft.Office.Interop.Outlook.AppointmentItem appointmentItem)
        {
            string mailAddress = null;

            if (appointmentItem.GetOrganizer() != null)
            {
                Microsoft.Office.Interop.Outlook.AddressEntry organizer = appointmentItem.GetOrganizer();
                mailAddress = organizer.Address;
                Microsoft.Office.Interop.Outlook.ExchangeUser exUser = organizer.GetExchangeUser();
                if (exUser != null)
                    mailAddress = exUser.PrimarySmtpAddress.ToLower();
                else
                    mailAddress = organizer.Address.ToLower();
            }
            return mailAddress;
        }

        /// <summary>
        /// Handles BeforeDelete. Cancel is never set, so the deletion goes ahead. DeleteConference
        /// gets the room id whatever its length, and its result is only logged.
        /// </summary>
        public void BeforeDelete(object item, ref bool Cancel)
        {
            var appointment = (Microsoft.Office.Interop.Outlook.AppointmentItem)item;
            if (appointment != null)
            {
                string roomId = Utils.findRoomId(appointment.Body, Properties.Settings.Default.Domain);
                log.Info("AppointmentItem before delete: " + roomId);

                // The room id and the organiser are read before the hand-off, so the delegate uses
                // only these captured strings.
                var organiserMailAddress = getOrganizerMail(appointment);

                Utils.RunInThread(delegate ()
                {
                    var scheduler = new Scheduler();
                    // With no organiser, the scheduler is used without switching its mail.
                    if (organiserMailAddress != null)
                    {
                        scheduler.switchToUserMail(organiserMailAddress);
                    }
                    var success = scheduler.DeleteConference(roomId);
                    if (success)
                    {
                        log.Info("AppointmentItem delete success: " + roomId);
                    }
                    else
                    {
                        log.Info("AppointmentItem delete error: " + roomId);
                    }
                });
            }
        }

        /// <summary>
        /// Returns true when the organiser is an Exchange user whose shared calendar accepts a test
        /// item that is added and then deleted. For an organiser without an Exchange user, it
        /// returns true when the organiser address contains the SMTP address of any account in the
        /// session.
        /// </summary>
        public bool optionsEnabled()
        {
            var optionsEnabled = false;

            try
            {
                Microsoft.Office.Interop.Outlook.Inspector myInspector;
                myInspector = (Microsoft.Office.Interop.Outlook.Inspector)this.Context;
                appointmentItem = myInspector.CurrentItem as Microsoft.Office.Interop.Outlook.AppointmentItem;

                Microsoft.Office.Interop.Outlook.Application olApp = Globals.ThisAddIn.Application;

                if (appointmentItem.GetOrganizer() != null)
                {
                    string mailAddress = appointmentItem.GetOrganizer().Address;
                    Microsoft.Office.Interop.Outlook.ExchangeUser exUser = appointmentItem.GetOrganizer().GetExchangeUser();
                    if (exUser != null)
                    {
                        mailAddress = exUser.PrimarySmtpAddress;
                        // The organiser is resolved by name to open their shared calendar. If the
                        // current view does not lock user changes, a throwaway appointment is
                        // added and deleted to test write access. Any exception from the test
                        // makes the result false.
                        Microsoft.Office.Interop.Outlook.Recipient recipient = olApp.Session.CreateRecipient(exUser.Name);
                        if (recipient.Resolve())
                        {
                            try
                            {
                                Microsoft.Office.Interop.Outlook.Folder folder = olApp.Session.GetSharedDefaultFolder(
                                    recipient,
                                    Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderCalendar) as Microsoft.Office.Interop.Outlook.Folder;
                                if (!folder.CurrentView.LockUserChanges)
                                {
                                    Microsoft.Office.Interop.Outlook.AppointmentItem calItem = folder.Items.Add(Microsoft.Office.Interop.Outlook.OlItemType.olAppointmentItem) as Microsoft.Office.Interop.Outlook.AppointmentItem;
                                    calItem.Delete();
                                    optionsEnabled = true;
                                    log.Info("Created and saved appointmentItem successfully for account " + exUser.Name + " (" + exUser.PrimarySmtpAddress.ToLower() + ")");
                                }
                            }
                            catch (Exception ex)
                            {
                                log.Info("Plugin tried to create and to delete a calendar item to test rights for " + exUser.Name + " (" + exUser.PrimarySmtpAddress.ToLower() + "). The following error log entry holds details");
                                log.Error(ex);
                                optionsEnabled = false;
                            }
                        }
                    }
                    else
                    {
                        if (exUser != null && exUser.PrimarySmtpAddress != null)
                        {
                            mailAddress = exUser.PrimarySmtpAddress;
                        }
                        // Each account is checked in turn, and any match sets the result to true.
                        // The comparison is a case-insensitive substring test, because both sides
                        // are lowered before Contains.
                        foreach (Microsoft.Office.Interop.Outlook.Account item in olApp.Session.Accounts)
                        {
                            if (mailAddress.ToLower().Contains(item.SmtpAddress.ToLower()))
                            {
                                optionsEnabled = true;
                                log.Info("Successfully identified account of SendUser of invite " + item.SmtpAddress);
                            }
                        }
                    }

                    // The logged address is the one that was checked, which helps trace why the
                    // options stayed off.
                    if (optionsEnabled == false)
                    {
                        log.Info("Organiser mail not identified as eligible for editing invite: " + mailAddress);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any other exception is logged and shown, and the method returns whatever the
                // result was when it was thrown.
                log.Error(ex);
                MessageBox.Show("An Error occured validating options: " + ex.Message);
            }

            return optionsEnabled;
        }
    }
}
