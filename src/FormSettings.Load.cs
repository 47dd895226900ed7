/*
 * Fills the meeting settings dialog when it opens, in two phases. First it builds the shared
 * `users` list from the appointment's organizer, the sending account and each recipient, and shows
 * eligible attendees in the participant and moderator lists. Then, if the room id is long enough
 * and options are enabled, a block passed to `Utils.RunInThread` asks the scheduler for the room's
 * options and moderators and copies them into the controls. Every control update in that block
 * goes through `Invoke`. The controls stay disabled until the scheduler confirms edit rights and
 * its options were applied.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using log4net;
using static IxsaLio.Scheduler;
using System.Linq;
using System.Diagnostics;
using IxsaLio.Properties;
using Microsoft.Office.Interop.Outlook;
using System.Windows.Forms;
using Newtonsoft.Json;
using IxsaLio.Resources;

namespace IxsaLio
{
    public partial class FormSettings : System.Windows.Forms.Form
    {
        #region Form Events


        private void FormSettings_Load(object sender, EventArgs e)
        {
            // disable settings until we got them loaded from the server
            setControlState(false);
            // The loading indicator stays visible until one of the later branches clears it or
            // replaces it with the no-edit-rights message.
            setLoadingIndicator(AddInResources.msgLoading, true);

            log.Debug("Open option dialog for conference id " + roomId);
            textBoxServer.Text = Properties.Settings.Default.Domain;

            // create a mail validator
            EmailAddressAttribute ea = new EmailAddressAttribute();

            // add appointment organizer
            String organiserMailAddress = null;
            string organiserName = null;
            // `GetOrganizer` is pattern-matched so that an appointment with no organizer entry
            // skips this block entirely.
            if (appointmentItem.GetOrganizer() is AddressEntry organizer)
            {
                ExchangeUser eu = null;
                try
                {
                    // The raw address is read before the Exchange lookup, so it survives in
                    // `organiserMailAddress` if `GetExchangeUser` throws.
                    organiserMailAddress = organizer.Address;
                    eu = organizer.GetExchangeUser();

                }
                catch (System.Exception)
                {

                }

                if (eu != null)
                {
                    try
                    {
                        // The Exchange primary SMTP address is preferred and lower-cased so that
                        // later comparisons against other lower-cased addresses match.
                        organiserMailAddress = eu.PrimarySmtpAddress.ToLower();
                        organiserName = eu.Name;
                    }
                    catch
                    {
                        log.Error("Error reading mail address for organizer");
                        organiserMailAddress = organizer.Address.ToLower();
                        organiserName = organizer.Name;
                    }

                }
                else
                {
                    organiserMailAddress = organizer.Address.ToLower();
                    organiserName = organizer.Name;
                }

                // Entries are de-duplicated by exact mail string, so the organizer is added only
                // if no entry with that address exists yet.
                if (users.Find(User => User.Mail == organiserMailAddress) == null)
                {
                    User u = new User
                    {
                        Mail = organiserMailAddress,
                        Name = organiserName,
                        Role = "owner"
                    };
                    // The organizer is recorded as a required attendee with the owner role.
                    u.Type = (int)OlMeetingRecipientType.olRequired;

                    users.Add(u);
                    log.Debug("Organiser mail: " + u.Mail);
                }

            }

            // add sender user
            try
            {
                Account sendingAccount = appointmentItem.SendUsingAccount;
                if (sendingAccount != null)
                {
                    if (sendingAccount != null)
                    {
                        // try to add sender
                        String senderMail = "";
                        String senderName = "";
                        // If the account has no SMTP address, `senderMail` and `senderName` stay
                        // empty strings and are compared and stored as such.
                        if (sendingAccount.SmtpAddress != null)
                        {
                            senderName = sendingAccount.DisplayName;
                            senderMail = sendingAccount.SmtpAddress.ToLower();
                        }


                        // A sender who is also the organizer is not added twice, because the
                        // organizer entry was added first with the same lower-cased mail.
                        if (users.Find(User => User.Mail == senderMail) == null)
                        {
                            User u = new User();
                            u.Mail = senderMail;
                            u.Name = senderName;

                            u.Role = "moderator";
                            u.Type = (int)OlMeetingRecipientType.olRequired;

                            log.Debug("Sender mail: " + u.Mail);

                            users.Add(u);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // A failure while reading the sending account is logged, and loading continues
                // with the recipients.
                log.Error(ex);
            }


            // add appointment recipients

            foreach (Recipient recipient in appointmentItem.Recipients)
            {
                User u = new User();
                if (recipient != null)
                {
                    if (recipient.AddressEntry != null)
                    {
                        // Any exception here is swallowed, which leaves `u.Mail` null so that the
                        // validity check below drops this recipient.
                        try
                        {
                            var ru = recipient.AddressEntry.GetExchangeUser();
                            if (ru != null)
                            {
                                u.Mail = ru.PrimarySmtpAddress.ToLower();
                                u.Name = ru.Name;

                            }
                            else
                            {
                                u.Mail = recipient.Address.ToLower();
                                u.Name = recipient.Name;
                            }

                            // The Outlook recipient type (organizer 0, required 1, optional 2,
                            // resource 3) is kept for the list filter further down.
                            u.Type = recipient.Type;
                        }
                        catch (System.Exception)
                        {

                        }
                    }
                }

                // A recipient is only processed if it has a mail that `EmailAddressAttribute`
                // accepts, which drops addresses not in SMTP form.
                if (u.Mail != null && ea.IsValid(u.Mail))
                {

                    // Example: with two recipients where the second has the organizer's address,
                    // that second one is made owner. With a single recipient, that recipient is
                    // always owner.
                    if (recipient.Type == (int)OlMeetingRecipientType.olOrganizer || organiserMailAddress == u.Mail || appointmentItem.Recipients.Count <= 1) //organizer / first user
                    {
                        u.Role = "owner";
                    }
                    else
                    {
                        u.Role = "user";
                    }

                    // Only new addresses are added to `users`, but the list boxes below are still
                    // filled for every valid recipient.
                    if (users.Find(User => User.Mail == u.Mail) == null)
                    {
                        users.Add(u);  // update users list
                    }

                    if (u.Role == "moderator")
                    {
                        listBoxModerators.Items.Add(u.Name);
                        checkedListBoxParticipants.Items.Add(u.Name, u.Role == "moderator" || u.Role == "owner");
                    }

                    else if (u.Role != "owner" && u.Type < (int)OlMeetingRecipientType.olResource) //required participant and above
                    {
                        // Owners and resources are left out, so the participant list shows only
                        // required and optional attendees, initially unchecked.
                        checkedListBoxParticipants.Items.Add(u.Name, u.Role == "moderator" || u.Role == "owner");
                    }


                }


            }

            // switch to an owner or moderator with a token if the default account is not part of the meeting
            if (users.Find(User => User.Mail.ToLower() == Properties.Settings.Default.DefaultAccount.ToLower()) == null)
            {
                // Only runs when the default account is not in `users`. The first owner or
                // moderator, in the order organizer, sender, recipients, for whom the scheduler
                // holds a token becomes the active account.
                foreach (User u in users)
                {
                    if ((u.Role == "owner" || u.Role == "moderator") && scheduler.getUserToken(u.Mail) != null)
                    {
                        scheduler.switchToUserMail(u.Mail);
                        break;
                    }
                }
            }

            // When the options page is hidden, the loading indicator and wait cursor are cleared
            // here, because the page it guarded is gone.
            if (hideMeetingOptionsPage)
            {
                tabControlMeetingOptions.TabPages.Remove(tabPageSettingsMeeting);
                // Mono shows the remaining page only when the selection changes.
                tabControlMeetingOptions.SelectedIndex = -1;
                tabControlMeetingOptions.SelectedIndex = 0;
                setLoadingIndicator("", false);
                this.Invoke((MethodInvoker)(() =>
                {
                    this.UseWaitCursor = false;
                }));
            }
            else
            {
                // With the options page shown, the sign-in button is hidden.
                btnSignIn.Visible = false;
            }



            // Sorting changes item positions, which is why moderators are later located by name
            // with `FindString` rather than by stored index.
            checkedListBoxParticipants.Sorted = true;
            listBoxModerators.Sorted = true;

            // Both combo boxes start at their first entry; the scheduler's options may replace
            // these selections later.
            comboBoxAllowedParticipants.SelectedIndex = 0;
            comboBoxBypassLobby.SelectedIndex = 0;

            // get moderator information
            UserProperty moderatorProperty = appointmentItem.UserProperties.Find(Utils.USERPROPERTY_USERLIST);

            if (moderatorProperty != null)
            {
                // The appointment's user property holds a JSON list of users. Each user whose name
                // matches a participant entry gets its check set from its role, so owner or
                // moderator is checked and anything else is unchecked.
                List<User> moderators = JsonConvert.DeserializeObject<List<User>>(moderatorProperty.Value);
                if (moderators != null)
                {
                    foreach (User u in moderators)
                    {
                        // `FindString` returns the first item that starts with the given text,
                        // ignoring case, or -1 if none does.
                        int listIndex = checkedListBoxParticipants.FindString(u.Name);
                        if (listIndex > -1)
                        {
                            checkedListBoxParticipants.SetItemChecked(listIndex, u.Role == "moderator" || u.Role == "owner");
                        }


                    }
                }


            }


            // Local add-in settings are shown regardless of whether the scheduler is reachable.
            this.cbEnableLog.Checked = Properties.Settings.Default.LogEnabled;
            cbJoinDirectly.Checked = Properties.Settings.Default.useNamespaceForLinks;
            linkLabelDomain.Text = Properties.Settings.Default.subDomain;

            buttonSave.Enabled = true;


            // Server options are only fetched for a room id longer than 10 characters. Otherwise
            // the method ends here with the controls still disabled.
            if (roomId != null && roomId.Length > 10)
            {


                if (optionsEnabled)
                {
                    Utils.RunInThread(() =>
                    {


                        // Controls are touched through `Invoke` so the update runs on the UI
                        // thread, whichever thread executes this block.
                        this.Invoke((MethodInvoker)(() =>
                        {
                            this.UseWaitCursor = true;
                        }));


                        String response = "";
                        // Edit rights are checked first. A user without them gets the indicator
                        // cleared here and the no-edit-rights message from the final else branch.
                        bool isModerator = scheduler.canEdit(roomId);

                        if (!isModerator)
                            setLoadingIndicator(AddInResources.msgLoading, false);



                        // `GetSchedulerOptions` fills `response` through `ref`, and its JSON is
                        // parsed only when the call reports success.
                        if (isModerator && scheduler.GetSchedulerOptions(roomId, ref response))
                        {
                            log.Debug("Options loaded for " + roomId);

                            bool responseOk = true;
                            dynamic options;
                            try
                            {
                                options = JsonConvert.DeserializeObject(response);
                            }
                            catch (System.Exception ex)
                            {
                                // On unparsable JSON the wait cursor is reset and the message
                                // shown, and `return` leaves the block. The controls stay disabled
                                // and moderators are not loaded.
                                this.Invoke((MethodInvoker)(() =>
                                {
                                    this.UseWaitCursor = false;
                                }));
                                log.Debug("Error reading response from scheduler: " + ex.Message);
                                setLoadingIndicator(AddInResources.msgNoEditRights, false);
                                return;
                            }

                            if (responseOk)
                            {
                                // `options` is a dynamic JSON object, where a missing property
                                // reads as null. Each checkbox is therefore only changed when its
                                // key is present.
                                if (options.allowGuests != null)
                                    checkBoxAllowGuests.Invoke((System.Action)(() => checkBoxAllowGuests.Checked = ((bool)options.allowGuests == true)));
                                if (options.sendGuestsToLobby != null)
                                    checkBoxGuestsStartInLobby.Invoke((System.Action)(() => checkBoxGuestsStartInLobby.Checked = ((bool)options.sendGuestsToLobby == true)));

                                if (options.sendUsersToLobby != null)
                                    checkBoxUsersStartInLobby.Invoke((System.Action)(() => checkBoxUsersStartInLobby.Checked = ((bool)options.sendUsersToLobby == true)));
                                if (options.startE2EEncrypted != null)
                                    checkBoxE2EEncryption.Invoke((System.Action)(() => checkBoxE2EEncryption.Checked = ((bool)options.startE2EEncrypted == true)));
                                if (options.requireListed != null)
                                    checkCheckMailAdresses.Invoke((System.Action)(() => checkCheckMailAdresses.Checked = ((bool)options.requireListed == true)));

                                if (options.joinAllMuted != null)
                                    checkBoxJoinAllMuted.Invoke((System.Action)(() => checkBoxJoinAllMuted.Checked = ((bool)options.joinAllMuted == true)));

                                if (options.joinAllCamerasOff != null)
                                    checkBoxJoinAllCamerasOff.Invoke((System.Action)(() => checkBoxJoinAllCamerasOff.Checked = ((bool)options.joinAllCamerasOff == true)));

                                // The chat and reactions checkboxes are the inverse of the
                                // server's disable flags, and both default to checked when the
                                // flag is absent. Example: `disableChat` false checks the box.
                                if (options.disableChat != null)
                                    checkBoxEnableChat.Invoke((System.Action)(() => checkBoxEnableChat.Checked = ((bool)options.disableChat == false)));
                                else
                                    checkBoxEnableChat.Invoke((System.Action)(() => checkBoxEnableChat.Checked = true));
                                if (options.disableReactions != null)
                                    checkBoxEnableReactions.Invoke((System.Action)(() => checkBoxEnableReactions.Checked = ((bool)options.disableReactions == false)));
                                else
                                    checkBoxEnableReactions.Invoke((System.Action)(() => checkBoxEnableReactions.Checked = true));

                                // The allowed-participants choice needs all three flags. Example:
                                // `requireListed` true, `requireAuthenticated` false,
                                // `allowGuests` false selects index 2, and any combination not
                                // listed falls back to 0.
                                if (options.allowGuests != null && options.requireListed != null && options.requireAuthenticated != null)
                                    this.Invoke((System.Action)(() =>
                                    {
                                        if (options.requireListed == true && options.requireAuthenticated == true && options.allowGuests == false)
                                            comboBoxAllowedParticipants.SelectedIndex = 3;
                                        else if (options.requireListed == true && options.requireAuthenticated == false && options.allowGuests == false)
                                            comboBoxAllowedParticipants.SelectedIndex = 2;
                                        else if (options.requireListed == false && options.requireAuthenticated == true && options.allowGuests == false)
                                            comboBoxAllowedParticipants.SelectedIndex = 1;
                                        else comboBoxAllowedParticipants.SelectedIndex = 0;
                                    }));

                                // Lobby index mapping: both lobby flags false gives 0, guests only
                                // gives 1, and both give 2. Users in the lobby without guests
                                // matches no branch and keeps 0.
                                if (options.allowGuests != null && options.requireListed != null && options.sendUsersToLobby != null && options.sendGuestsToLobby != null)
                                {
                                    int idx = 0;
                                    if (options.sendUsersToLobby == false && options.sendGuestsToLobby == false)
                                        idx = 0;
                                    else {
                                        if (options.sendUsersToLobby == false && options.sendGuestsToLobby == true)
                                            idx = 1;
                                        else if (options.sendUsersToLobby == true && options.sendGuestsToLobby == true)
                                                idx = 2;
                                    }

                                    this.Invoke((System.Action)(() => comboBoxBypassLobby.SelectedIndex = idx));
                                }




                            }

                            // Controls disabled at the start of Load are re-enabled only after the
                            // server options were applied, so editing starts from the server's
                            // values.
                            if (isModerator)
                            {
                                setControlState(true);
                            }

                            scheduler.GetUsers(roomId, "owner");

                            // The room's moderators from the scheduler are checked in the
                            // participant list. This adds to any checks already restored from the
                            // appointment property and does not remove them.
                            List<User> listModerators = scheduler.GetUsers(roomId, "moderator");
                            if (listModerators != null)
                            {
                                log.Debug("Number of moderators returned for " + roomId + ": " + listModerators.Count.ToString());
                                this.Invoke((MethodInvoker)(() =>
                                {
                                    foreach (User u in listModerators)
                                    {
                                        if (u.Name == null || u.Name.Length == 0) // in older version Name was maybe not available with /users thus set it to mail
                                        {
                                            u.Name = u.Mail;
                                        }
                                        int listIndex = checkedListBoxParticipants.FindString(u.Name);

                                        if (listIndex > -1)
                                        {
                                            // The list's original Enabled state is saved and
                                            // restored around `SetItemChecked`, so a disabled list
                                            // stays disabled after the check is set.
                                            bool enabled = checkedListBoxParticipants.Enabled;
                                            if (!enabled) checkedListBoxParticipants.Enabled = true;
                                            checkedListBoxParticipants.SetItemChecked(listIndex, true);
                                            if (!enabled) checkedListBoxParticipants.Enabled = false;
                                        }




                                    }

                                    // The indicator is cleared inside the same `Invoke`, after all
                                    // moderator checks are applied.
                                    setLoadingIndicator("", false);

                                }));
                            }
                            else
                            {
                                setLoadingIndicator("", false);
                            }

                        }
                        else
                        {
                            setLoadingIndicator(AddInResources.msgNoEditRights, false);
                        }
                        // The wait cursor is reset at the end of the block on both the success and
                        // no-rights paths.
                        this.Invoke((MethodInvoker)(() =>
                        {
                            this.UseWaitCursor = false;
                        }));

                    });


                }
                else
                {
                    // With options disabled, the dialog stays read-only and shows the
                    // no-edit-rights message without contacting the scheduler.
                    setControlState(false);
                    setLoadingIndicator(AddInResources.msgNoEditRights, false);
                    this.Invoke((MethodInvoker)(() =>
                    {
                        this.UseWaitCursor = false;
                    }));
                }

            }
        }

        #endregion


    }
}
