/*
 * Event handlers and helpers for a settings dialog that edits add-in options and the meeting
 * options of one Outlook appointment's room. Saving runs buttonSave_Click into SaveSettings, which
 * always stores the log and link flags. Only when editEnabled is set does it also validate the
 * domain through cleanDomain and validDomain, update user roles from the checked participant list,
 * build AppointmentOptions and push them to the scheduler on a background thread. setControlState
 * and setLoadingIndicator route every control change through Invoke so worker threads can call
 * them. The listEnabled flag, set by setListEnabled and read by the ItemCheck handler, makes the
 * participant list read-only without disabling it.
 */
using System;
using System.Windows.Forms;
using static IxsaLio.Scheduler;
using Outlook = Microsoft.Office.Interop.Outlook;
using Newtonsoft.Json;
using System.Runtime.Remoting.Contexts;
using log4net;
using System.Threading;
using System.Text.RegularExpressions;

namespace IxsaLio
{
    public partial class FormSettings : System.Windows.Forms.Form
    {
        /// <summary>
        /// A null item is ignored, so the previously stored appointmentItem stays in place.
        /// </summary>
        public void setAppointmentItem(Outlook.AppointmentItem item)
        {
            if (item != null)
            {
                appointmentItem = item;
            }
        }

        private void setControlState(bool enabled)
        {
            // Each change goes through the control's Invoke, which waits until the UI thread has
            // run the delegate, so this method may be called from a worker thread.
            comboBoxAllowedParticipants.Invoke(new MethodInvoker(() => { comboBoxAllowedParticipants.Enabled = enabled; }));
            checkedListBoxParticipants.Invoke(new MethodInvoker(() => { checkedListBoxParticipants.Enabled = enabled; }));
            comboBoxBypassLobby.Invoke(new MethodInvoker(() => { comboBoxBypassLobby.Enabled = enabled; }));
            // The participant list is not switched off through Enabled; setListEnabled only flips
            // listEnabled and the back color, and the ItemCheck handler then rejects check
            // changes.
            Invoke(new MethodInvoker(() => { setListEnabled(enabled); }));
            comboBoxBypassLobby.Invoke(new MethodInvoker(() => { comboBoxBypassLobby.Enabled = enabled; }));
            checkBoxUsersStartInLobby.Invoke(new MethodInvoker(() => { checkBoxUsersStartInLobby.Enabled = enabled; }));
            checkBoxGuestsStartInLobby.Invoke(new MethodInvoker(() =>
            {
                checkBoxGuestsStartInLobby.Enabled = enabled;
            }));
            checkBoxAllowGuests.Invoke(new MethodInvoker(() => { checkBoxAllowGuests.Enabled = enabled; }));
            checkCheckMailAdresses.Invoke(new MethodInvoker(() => { checkCheckMailAdresses.Enabled = enabled; }));
            checkBoxJoinAllMuted.Invoke(new MethodInvoker(() => { checkBoxJoinAllMuted.Enabled = enabled; }));
            checkBoxJoinAllCamerasOff.Invoke(new MethodInvoker(() =>
            {
                checkBoxJoinAllCamerasOff.Enabled = enabled;
            }));
            checkBoxE2EEncryption.Invoke(new MethodInvoker(() => { checkBoxE2EEncryption.Enabled = enabled; }));
            checkBoxEnableReactions.Invoke(new MethodInvoker(() =>
            {
                checkBoxEnableReactions.Enabled = enabled;
            }));
            checkBoxEnableChat.Invoke(new MethodInvoker(() => { checkBoxEnableChat.Enabled = enabled; }));
            // editEnabled decides whether SaveSettings touches the domain, roles and room options,
            // so it follows the same enabled state as the controls.
            Invoke(new MethodInvoker(() => { editEnabled = enabled; }));
            buttonSave.Invoke(new MethodInvoker(() => { buttonSave.Enabled = enabled; }));
        }

        private void setLoadingIndicator(string text, bool showSpinner)
        {
            // The status text is updated on every call; only the spinner's visibility depends on
            // showSpinner.
            labelStatus.Invoke(new MethodInvoker(() =>
            {
                labelStatus.Text = text;
            }));
            if (showSpinner)
            {
                progressBarSpinner.Invoke(new MethodInvoker(() =>
                {
                    progressBarSpinner.Show();
                }));
            }
            else
            {
                progressBarSpinner.Invoke(new MethodInvoker(() =>
                {
                    progressBarSpinner.Hide();
                }));
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // Dispose closes and releases the form without setting a DialogResult.
                this.Dispose();
                log.Debug("Option dialog cancelled");
            }
            catch (InvalidOperationException ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            try
            {
                SaveSettings();
                IxsaLio.Properties.Settings.Default.Save();

                // DialogResult is set to OK before the form is disposed, and only once
                // SaveSettings has returned without throwing, so a caller checking it can tell a
                // save from a cancel.
                this.DialogResult = DialogResult.OK;
                this.Dispose();
                log.Debug("Option dialog saved");
            }
            catch (InvalidOperationException ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void checkedListBoxParticipants_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // Reverting NewValue to CurrentValue cancels the check change, while the list can
            // still be scrolled and selected.
            if (!listEnabled)
            {
                e.NewValue = e.CurrentValue;
            }
        }

        private void setListEnabled(bool enabled)
        {
            listEnabled = enabled;
            if (listEnabled)
            {
                // Window color marks the list as editable, and Control color gives it a greyed,
                // read-only look while listEnabled is false.
                checkedListBoxParticipants.BackColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Window);
            }
            else
            {
                checkedListBoxParticipants.BackColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Control);
            }
        }

        private void SaveSettings()
        {
            // These two flags are taken from the dialog whether or not editEnabled is set.
            IxsaLio.Properties.Settings.Default.LogEnabled = cbEnableLog.Checked;
            IxsaLio.Properties.Settings.Default.useNamespaceForLinks = cbJoinDirectly.Checked;
            if (editEnabled)
            {
                var domain = cleanDomain(textBoxServer.Text);
                if (validDomain(domain))
                {
                    IxsaLio.Properties.Settings.Default.Domain = domain;
                }
                else
                {
                    // This is caught in buttonSave_Click, so the dialog stays open and the settings
                    // are not saved to disk. LogEnabled and useNamespaceForLinks have already been
                    // changed in memory by this point.
                    throw new InvalidOperationException("The domain entered is not valid.\n\nPlease specify a domain in the format 'your.domain.tld', 'yourdomain.tld' or similar.");
                }

                // Roles are matched by display name: every list item is compared with every user,
                // checked items give "moderator" and unchecked ones "user". Users whose name is
                // not in the list keep their role, and users sharing a name all get the same role.
                for (int i = 0; i < checkedListBoxParticipants.Items.Count; i++)
                {
                    foreach (User u in users)
                    {
                        if (u.Name.Equals(checkedListBoxParticipants.Items[i].ToString()))
                        {
                            if (checkedListBoxParticipants.CheckedIndices.Contains(i))
                            {
                                u.Role = "moderator";
                            }
                            else
                            {
                                u.Role = "user";
                            }
                        }
                    }
                }
                // Room options are only built and sent when roomId is non-null and longer than 10
                // characters; otherwise the role changes stay in memory only.
                if (roomId != null && roomId.Length > 10)
                {
                    AppointmentOptions options = new AppointmentOptions();
                    options.id = roomId;
                    // These checkbox values are starting points; the two switches below override
                    // several of them whenever their combo has index 0 to 3 or 0 to 2.
                    options.allowGuests = checkBoxAllowGuests.Checked;
                    options.sendGuestsToLobby = checkBoxGuestsStartInLobby.Checked;
                    options.sendUsersToLobby = checkBoxUsersStartInLobby.Checked;
                    options.startE2EEncrypted = checkBoxE2EEncryption.Checked;
                    options.requireListed = checkCheckMailAdresses.Checked;
                    options.joinAllMuted = checkBoxJoinAllMuted.Checked;
                    options.joinAllCamerasOff = checkBoxJoinAllCamerasOff.Checked;
                    options.disableChat = !checkBoxEnableChat.Checked;
                    options.disableReactions = !checkBoxEnableReactions.Checked;

                    // check that settings are valid
                    switch (comboBoxAllowedParticipants.SelectedIndex)
                    {
                        // Index 0 allows anyone, guests included; 1 requires authentication; 2
                        // requires being listed; 3 requires both. Only index 0 allows guests. Any
                        // other index, such as -1 with no selection, keeps the checkbox values.
                        case 0:
                            options.requireListed = false;
                            options.requireAuthenticated = false;
                            options.allowGuests = true;
                            break;
                        case 1:
                            options.requireListed = false;
                            options.requireAuthenticated = true;
                            options.allowGuests = false;
                            break;
                        case 2:
                            options.requireListed = true;
                            options.requireAuthenticated = false;
                            options.allowGuests = false;
                            break;
                        case 3:
                            options.requireListed = true;
                            options.requireAuthenticated = true;
                            options.allowGuests = false;
                            break;
                    }
                    // Index 0 sends nobody to the lobby, 1 sends only guests, 2 sends users and
                    // guests; any other index keeps the checkbox values.
                    switch (comboBoxBypassLobby.SelectedIndex)
                    {
                        case 0:
                            options.sendUsersToLobby = false;
                            options.sendGuestsToLobby = false;
                            break;
                        case 1:
                            options.sendUsersToLobby = false;
                            options.sendGuestsToLobby = true;
                            break;
                        case 2:
                            options.sendUsersToLobby = true;
                            options.sendGuestsToLobby = true;
                            break;
                    }

                    // The scheduler calls run on a background thread, so SaveSettings returns and
                    // the dialog closes before they finish, and any failure there does not reach
                    // buttonSave_Click. The html output of SetSchedulerOptions is discarded.
                    Utils.RunInThread(new Action(() =>
                    {
                        String html = "";
                        scheduler.SetSchedulerOptions(options, ref html);
                        scheduler.SetUsers(roomId, users);
                    }));
                }
            }
        }


        private String cleanDomain(string userInput)
        {
            string swap = Regex.Replace(userInput, @"/*$", "");
            return Regex.Replace(swap, @"^http(s)?://", "");
        }
        private bool validDomain(string domain)
        {
            // A ":digits" port is removed only for the check, so "your.domain.tld:8443" is tested
            // as "your.domain.tld", while the stored domain keeps the port. Uri.CheckHostName
            // accepts DNS names and IPv4 or IPv6 addresses.
            string cleanedDomain = Regex.Replace(domain, @":\d+", "");
            return Uri.CheckHostName(cleanedDomain) != UriHostNameType.Unknown;
        }

        private void groupBox3_Enter(object sender, EventArgs e)
        {

        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void groupBox1_Enter(object sender, EventArgs e)
        {

        }

        private void checkBoxJoinAllMuted_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void joinAllCamerasOff_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void buttonAddModerators_Click(object sender, EventArgs e)
        {
            // Nothing happens without a selection. A selected name is moved into listBoxModerators
            // only when a user with that name exists, and only the first match is used. u.Role is
            // not changed here, and since the item leaves the checked list, SaveSettings no longer
            // updates that user's role.
            int selectedIndex = checkedListBoxParticipants.SelectedIndex;
            if (selectedIndex > -1)
            {
                var name = checkedListBoxParticipants.Items[selectedIndex].ToString();
                foreach (User u in users)
                {
                    if (u.Name.Equals(name))
                    {
                        listBoxModerators.Items.Add(u.Name);
                        checkedListBoxParticipants.Items.RemoveAt(selectedIndex);
                        break;
                    }
                }
            }
        }

        private void labelNoteE2EE_Click(object sender, EventArgs e)
        {

        }

        private void buttonScheduler_Click(object sender, EventArgs e)
        {
            // The prompt is prefilled with the stored domain. The domain is changed only on OK and
            // when the cleaned input differs, and validDomain is not applied on this path.
            var domain = Properties.Settings.Default.Domain;
            if (Utils.InputBox(Resources.AddInResources.dlgHeaderScheduler, Resources.AddInResources.textMessageScheduler, this, ref domain) == DialogResult.OK)
            {
                var d = cleanDomain(domain);
                if (d != Properties.Settings.Default.Domain)
                {
                    Properties.Settings.Default.Domain = d;
                    // A new domain clears the registration flag and resets the token to
                    // Utils.DEFAULT_TOKEN, and these are saved to disk immediately.
                    IxsaLio.Properties.Settings.Default.userRegistered = false;
                    IxsaLio.Properties.Settings.Default.Token = Utils.DEFAULT_TOKEN;
                    Properties.Settings.Default.Save();
                    Utils.RunInThread(new Action(() =>
                    {
                        // After a 3 second wait on a background thread, validateUser(true) is
                        // called so the user is checked against the new domain.
                        Thread.Sleep(3000);
                        Globals.ThisAddIn.validateUser(true);
                    }));

                }
            }
        }

        private void checkedListBoxParticipants_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void comboBoxBypassLobby_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void cbJoinDirectly_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void label4_Click(object sender, EventArgs e)
        {

        }

        private void btnSignIn_Click(object sender, EventArgs e)
        {
            UserAccount account = new UserAccount();
            // This starts the new-domain flow for a new room, not an existing one, using the
            // stored subDomain.
            account.processNewDomainFlow(Globals.ThisAddIn.Application, // Outlook application instance
                        false, // open an existing room ?
                        Properties.Settings.Default.subDomain); //  subdomain to use

            Utils.RunInThread(new Action(() =>
            {
                // The loop polls every 500 ms, at most 10 times, which is about 5 seconds. It
                // updates the label through Invoke once the stored subDomain differs from the
                // label text, then stops; if nothing changes, the label stays as it was.
                for (int i = 0; i < 10; i++)
                {
                    Thread.Sleep(500);
                    if (linkLabelDomain.Text != Properties.Settings.Default.subDomain)
                    {
                        linkLabelDomain.Invoke(new Action(() =>
                        {
                            linkLabelDomain.Text = Properties.Settings.Default.subDomain;
                        }));
                        break;
                    }
                }
            }));
        }

        protected override void Dispose(bool disposing)
        {
            // The designer's components container is released only on an explicit dispose, then
            // the base Form releases the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
