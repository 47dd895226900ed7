using System.Net.Http;
using System.Text;
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Net.NetworkInformation;
using System.Runtime.Versioning;
using System.Text.Json.Serialization;
using System.Net.Http.Headers;

namespace IxsaLio
{
    partial class FormSettings
    {
        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSettings));
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.Settings = new System.Windows.Forms.TabControl();
            this.tabPageMeeting = new System.Windows.Forms.TabPage();
            this.groupBoxMeetingOptions = new System.Windows.Forms.GroupBox();
            this.tabPageServer = new System.Windows.Forms.TabPage();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.checkBoxUsersStartInLobby = new System.Windows.Forms.CheckBox();
            this.checkBoxGuestsStartInLobby = new System.Windows.Forms.CheckBox();
            this.checkCheckMailAdresses = new System.Windows.Forms.CheckBox();
            this.checkBoxAllowGuests = new System.Windows.Forms.CheckBox();
            this.textBoxServer = new System.Windows.Forms.TextBox();
            this.labelServer = new System.Windows.Forms.Label();
            this.listBoxModerators = new System.Windows.Forms.ListBox();
            this.buttonAddModerators = new System.Windows.Forms.Button();
            this.buttonRemoveModerator = new System.Windows.Forms.Button();
            this.labelModerators = new System.Windows.Forms.Label();
            this.labelNoteE2EE = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.tabControlMeetingOptions = new System.Windows.Forms.TabControl();
            this.tabPageSettingsMeeting = new System.Windows.Forms.TabPage();
            this.checkBoxEnableChat = new System.Windows.Forms.CheckBox();
            this.checkBoxEnableReactions = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxBypassLobby = new System.Windows.Forms.ComboBox();
            this.comboBoxAllowedParticipants = new System.Windows.Forms.ComboBox();
            this.checkBoxE2EEncryption = new System.Windows.Forms.CheckBox();
            this.checkBoxJoinAllCamerasOff = new System.Windows.Forms.CheckBox();
            this.checkBoxJoinAllMuted = new System.Windows.Forms.CheckBox();
            this.labelParticipants = new System.Windows.Forms.Label();
            this.checkedListBoxParticipants = new System.Windows.Forms.CheckedListBox();
            this.tabPageSettingsGeneral = new System.Windows.Forms.TabPage();
            this.label5 = new System.Windows.Forms.Label();
            this.linkLabelDomain = new System.Windows.Forms.LinkLabel();
            this.label4 = new System.Windows.Forms.Label();
            this.cbEnableLog = new System.Windows.Forms.CheckBox();
            this.btnSignIn = new System.Windows.Forms.Button();
            this.cbJoinDirectly = new System.Windows.Forms.CheckBox();
            this.buttonScheduler = new System.Windows.Forms.Button();
            this.progressBarSpinner = new System.Windows.Forms.ProgressBar();
            this.labelStatus = new System.Windows.Forms.Label();
            this.Settings.SuspendLayout();
            this.tabPageMeeting.SuspendLayout();
            this.tabControlMeetingOptions.SuspendLayout();
            this.tabPageSettingsMeeting.SuspendLayout();
            this.tabPageSettingsGeneral.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonSave
            // 
            this.buttonSave.BackColor = System.Drawing.SystemColors.ActiveCaption;
            resources.ApplyResources(this.buttonSave, "buttonSave");
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.UseVisualStyleBackColor = false;
            this.buttonSave.UseWaitCursor = true;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.UseWaitCursor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // Settings
            // 
            this.Settings.Controls.Add(this.tabPageMeeting);
            this.Settings.Controls.Add(this.tabPageServer);
            resources.ApplyResources(this.Settings, "Settings");
            this.Settings.Name = "Settings";
            this.Settings.SelectedIndex = 0;
            this.Settings.UseWaitCursor = true;
            // 
            // tabPageMeeting
            // 
            this.tabPageMeeting.Controls.Add(this.groupBoxMeetingOptions);
            resources.ApplyResources(this.tabPageMeeting, "tabPageMeeting");
            this.tabPageMeeting.Name = "tabPageMeeting";
            this.tabPageMeeting.UseVisualStyleBackColor = true;
            this.tabPageMeeting.UseWaitCursor = true;
            // 
            // groupBoxMeetingOptions
            // 
            resources.ApplyResources(this.groupBoxMeetingOptions, "groupBoxMeetingOptions");
            this.groupBoxMeetingOptions.Name = "groupBoxMeetingOptions";
            this.groupBoxMeetingOptions.TabStop = false;
            this.groupBoxMeetingOptions.UseWaitCursor = true;
            // 
            // tabPageServer
            // 
            resources.ApplyResources(this.tabPageServer, "tabPageServer");
            this.tabPageServer.Name = "tabPageServer";
            this.tabPageServer.UseVisualStyleBackColor = true;
            this.tabPageServer.UseWaitCursor = true;
            // 
            // checkBox1
            // 
            resources.ApplyResources(this.checkBox1, "checkBox1");
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // checkBoxUsersStartInLobby
            // 
            resources.ApplyResources(this.checkBoxUsersStartInLobby, "checkBoxUsersStartInLobby");
            this.checkBoxUsersStartInLobby.Name = "checkBoxUsersStartInLobby";
            this.checkBoxUsersStartInLobby.UseVisualStyleBackColor = true;
            this.checkBoxUsersStartInLobby.UseWaitCursor = true;
            // 
            // checkBoxGuestsStartInLobby
            // 
            resources.ApplyResources(this.checkBoxGuestsStartInLobby, "checkBoxGuestsStartInLobby");
            this.checkBoxGuestsStartInLobby.Name = "checkBoxGuestsStartInLobby";
            this.checkBoxGuestsStartInLobby.UseVisualStyleBackColor = true;
            this.checkBoxGuestsStartInLobby.UseWaitCursor = true;
            // 
            // checkCheckMailAdresses
            // 
            resources.ApplyResources(this.checkCheckMailAdresses, "checkCheckMailAdresses");
            this.checkCheckMailAdresses.Name = "checkCheckMailAdresses";
            this.checkCheckMailAdresses.UseVisualStyleBackColor = true;
            this.checkCheckMailAdresses.UseWaitCursor = true;
            // 
            // checkBoxAllowGuests
            // 
            resources.ApplyResources(this.checkBoxAllowGuests, "checkBoxAllowGuests");
            this.checkBoxAllowGuests.Checked = true;
            this.checkBoxAllowGuests.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxAllowGuests.Name = "checkBoxAllowGuests";
            this.checkBoxAllowGuests.UseVisualStyleBackColor = true;
            this.checkBoxAllowGuests.UseWaitCursor = true;
            // 
            // textBoxServer
            // 
            resources.ApplyResources(this.textBoxServer, "textBoxServer");
            this.textBoxServer.Name = "textBoxServer";
            this.textBoxServer.UseWaitCursor = true;
            // 
            // labelServer
            // 
            resources.ApplyResources(this.labelServer, "labelServer");
            this.labelServer.Name = "labelServer";
            this.labelServer.UseWaitCursor = true;
            // 
            // listBoxModerators
            // 
            this.listBoxModerators.FormattingEnabled = true;
            resources.ApplyResources(this.listBoxModerators, "listBoxModerators");
            this.listBoxModerators.Name = "listBoxModerators";
            this.listBoxModerators.UseWaitCursor = true;
            // 
            // buttonAddModerators
            // 
            resources.ApplyResources(this.buttonAddModerators, "buttonAddModerators");
            this.buttonAddModerators.Name = "buttonAddModerators";
            this.buttonAddModerators.UseVisualStyleBackColor = true;
            this.buttonAddModerators.UseWaitCursor = true;
            this.buttonAddModerators.Click += new System.EventHandler(this.buttonAddModerators_Click);
            // 
            // buttonRemoveModerator
            // 
            resources.ApplyResources(this.buttonRemoveModerator, "buttonRemoveModerator");
            this.buttonRemoveModerator.Name = "buttonRemoveModerator";
            this.buttonRemoveModerator.UseVisualStyleBackColor = true;
            this.buttonRemoveModerator.UseWaitCursor = true;
            // 
            // labelModerators
            // 
            resources.ApplyResources(this.labelModerators, "labelModerators");
            this.labelModerators.Name = "labelModerators";
            this.labelModerators.UseWaitCursor = true;
            // 
            // labelNoteE2EE
            // 
            resources.ApplyResources(this.labelNoteE2EE, "labelNoteE2EE");
            this.labelNoteE2EE.Name = "labelNoteE2EE";
            this.labelNoteE2EE.UseWaitCursor = true;
            this.labelNoteE2EE.Click += new System.EventHandler(this.labelNoteE2EE_Click);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            this.label3.UseWaitCursor = true;
            // 
            // textBoxPassword
            // 
            resources.ApplyResources(this.textBoxPassword, "textBoxPassword");
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.UseSystemPasswordChar = true;
            this.textBoxPassword.UseWaitCursor = true;
            // 
            // tabControlMeetingOptions
            // 
            this.tabControlMeetingOptions.Controls.Add(this.tabPageSettingsMeeting);
            this.tabControlMeetingOptions.Controls.Add(this.tabPageSettingsGeneral);
            resources.ApplyResources(this.tabControlMeetingOptions, "tabControlMeetingOptions");
            this.tabControlMeetingOptions.Name = "tabControlMeetingOptions";
            this.tabControlMeetingOptions.SelectedIndex = 0;
            this.tabControlMeetingOptions.UseWaitCursor = true;
            // 
            // tabPageSettingsMeeting
            // 
            this.tabPageSettingsMeeting.Controls.Add(this.checkBoxEnableChat);
            this.tabPageSettingsMeeting.Controls.Add(this.checkBoxEnableReactions);
            this.tabPageSettingsMeeting.Controls.Add(this.label2);
            this.tabPageSettingsMeeting.Controls.Add(this.label1);
            this.tabPageSettingsMeeting.Controls.Add(this.comboBoxBypassLobby);
            this.tabPageSettingsMeeting.Controls.Add(this.comboBoxAllowedParticipants);
            this.tabPageSettingsMeeting.Controls.Add(this.checkBoxE2EEncryption);
            this.tabPageSettingsMeeting.Controls.Add(this.checkBoxJoinAllCamerasOff);
            this.tabPageSettingsMeeting.Controls.Add(this.checkBoxJoinAllMuted);
            this.tabPageSettingsMeeting.Controls.Add(this.labelParticipants);
            this.tabPageSettingsMeeting.Controls.Add(this.checkedListBoxParticipants);
            resources.ApplyResources(this.tabPageSettingsMeeting, "tabPageSettingsMeeting");
            this.tabPageSettingsMeeting.Name = "tabPageSettingsMeeting";
            this.tabPageSettingsMeeting.UseVisualStyleBackColor = true;
            this.tabPageSettingsMeeting.UseWaitCursor = true;
            // 
            // checkBoxEnableChat
            // 
            resources.ApplyResources(this.checkBoxEnableChat, "checkBoxEnableChat");
            this.checkBoxEnableChat.Name = "checkBoxEnableChat";
            this.checkBoxEnableChat.UseVisualStyleBackColor = true;
            this.checkBoxEnableChat.UseWaitCursor = true;
            // 
            // checkBoxEnableReactions
            // 
            resources.ApplyResources(this.checkBoxEnableReactions, "checkBoxEnableReactions");
            this.checkBoxEnableReactions.Name = "checkBoxEnableReactions";
            this.checkBoxEnableReactions.UseVisualStyleBackColor = true;
            this.checkBoxEnableReactions.UseWaitCursor = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            this.label2.UseWaitCursor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            this.label1.UseWaitCursor = true;
            // 
            // comboBoxBypassLobby
            // 
            this.comboBoxBypassLobby.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxBypassLobby.FormattingEnabled = true;
            this.comboBoxBypassLobby.Items.AddRange(new object[] {
            resources.GetString("comboBoxBypassLobby.Items"),
            resources.GetString("comboBoxBypassLobby.Items1"),
            resources.GetString("comboBoxBypassLobby.Items2")});
            resources.ApplyResources(this.comboBoxBypassLobby, "comboBoxBypassLobby");
            this.comboBoxBypassLobby.Name = "comboBoxBypassLobby";
            this.comboBoxBypassLobby.UseWaitCursor = true;

            // 
            // comboBoxAllowedParticipants
            // 
            this.comboBoxAllowedParticipants.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAllowedParticipants.FormattingEnabled = true;
            this.comboBoxAllowedParticipants.Items.AddRange(new object[] {
            resources.GetString("comboBoxAllowedParticipants.Items"),
            resources.GetString("comboBoxAllowedParticipants.Items1"),
            resources.GetString("comboBoxAllowedParticipants.Items2"),
            resources.GetString("comboBoxAllowedParticipants.Items3")});
            resources.ApplyResources(this.comboBoxAllowedParticipants, "comboBoxAllowedParticipants");
            this.comboBoxAllowedParticipants.Name = "comboBoxAllowedParticipants";
            this.comboBoxAllowedParticipants.UseWaitCursor = true;

            // 
            // checkBoxE2EEncryption
            // 
            resources.ApplyResources(this.checkBoxE2EEncryption, "checkBoxE2EEncryption");
            this.checkBoxE2EEncryption.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxE2EEncryption.Name = "checkBoxE2EEncryption";
            this.checkBoxE2EEncryption.UseVisualStyleBackColor = false;
            this.checkBoxE2EEncryption.UseWaitCursor = true;
            // 
            // checkBoxJoinAllCamerasOff
            // 
            resources.ApplyResources(this.checkBoxJoinAllCamerasOff, "checkBoxJoinAllCamerasOff");
            this.checkBoxJoinAllCamerasOff.Name = "checkBoxJoinAllCamerasOff";
            this.checkBoxJoinAllCamerasOff.UseVisualStyleBackColor = true;
            this.checkBoxJoinAllCamerasOff.UseWaitCursor = true;
            // 
            // checkBoxJoinAllMuted
            // 
            resources.ApplyResources(this.checkBoxJoinAllMuted, "checkBoxJoinAllMuted");
            this.checkBoxJoinAllMuted.Name = "checkBoxJoinAllMuted";
            this.checkBoxJoinAllMuted.UseVisualStyleBackColor = true;
            this.checkBoxJoinAllMuted.UseWaitCursor = true;
            // 
            // labelParticipants
            // 
            resources.ApplyResources(this.labelParticipants, "labelParticipants");
            this.labelParticipants.Name = "labelParticipants";
            this.labelParticipants.UseWaitCursor = true;
            // 
            // checkedListBoxParticipants
            // 
            this.checkedListBoxParticipants.CheckOnClick = true;
            this.checkedListBoxParticipants.FormattingEnabled = true;
            resources.ApplyResources(this.checkedListBoxParticipants, "checkedListBoxParticipants");
            this.checkedListBoxParticipants.Name = "checkedListBoxParticipants";
            this.checkedListBoxParticipants.UseWaitCursor = true;
            this.checkedListBoxParticipants.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.checkedListBoxParticipants_ItemCheck);
            // 
            // tabPageSettingsGeneral
            // 
            this.tabPageSettingsGeneral.Controls.Add(this.label5);
            this.tabPageSettingsGeneral.Controls.Add(this.linkLabelDomain);
            this.tabPageSettingsGeneral.Controls.Add(this.label4);
            this.tabPageSettingsGeneral.Controls.Add(this.cbEnableLog);
            this.tabPageSettingsGeneral.Controls.Add(this.btnSignIn);
            this.tabPageSettingsGeneral.Controls.Add(this.cbJoinDirectly);
            resources.ApplyResources(this.tabPageSettingsGeneral, "tabPageSettingsGeneral");
            this.tabPageSettingsGeneral.Name = "tabPageSettingsGeneral";
            this.tabPageSettingsGeneral.UseVisualStyleBackColor = true;
            this.tabPageSettingsGeneral.UseWaitCursor = true;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            this.label5.UseWaitCursor = true;
            
            // 
            // linkLabelDomain
            // 
            resources.ApplyResources(this.linkLabelDomain, "linkLabelDomain");
            this.linkLabelDomain.Name = "linkLabelDomain";
            this.linkLabelDomain.TabStop = true;
            this.linkLabelDomain.UseWaitCursor = true;

            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            this.label4.UseWaitCursor = true;
            this.label4.Click += new System.EventHandler(this.label4_Click);
            // 
            // cbEnableLog
            // 
            resources.ApplyResources(this.cbEnableLog, "cbEnableLog");
            this.cbEnableLog.Name = "cbEnableLog";
            this.cbEnableLog.UseVisualStyleBackColor = true;
            this.cbEnableLog.UseWaitCursor = true;
            // 
            // btnSignIn
            // 
            resources.ApplyResources(this.btnSignIn, "btnSignIn");
            this.btnSignIn.Name = "btnSignIn";
            this.btnSignIn.UseVisualStyleBackColor = true;
            this.btnSignIn.UseWaitCursor = true;
            this.btnSignIn.Click += new System.EventHandler(this.btnSignIn_Click);
            // 
            // cbJoinDirectly
            // 
            resources.ApplyResources(this.cbJoinDirectly, "cbJoinDirectly");
            this.cbJoinDirectly.Name = "cbJoinDirectly";
            this.cbJoinDirectly.UseVisualStyleBackColor = true;
            this.cbJoinDirectly.UseWaitCursor = true;
            this.cbJoinDirectly.CheckedChanged += new System.EventHandler(this.cbJoinDirectly_CheckedChanged);
            // 
            // buttonScheduler
            // 
            resources.ApplyResources(this.buttonScheduler, "buttonScheduler");
            this.buttonScheduler.Name = "buttonScheduler";
            this.buttonScheduler.UseVisualStyleBackColor = true;
            this.buttonScheduler.UseWaitCursor = true;
            this.buttonScheduler.Click += new System.EventHandler(this.buttonScheduler_Click);

            // 
            // progressBarSpinner
            // 
            resources.ApplyResources(this.progressBarSpinner, "progressBarSpinner");
            this.progressBarSpinner.Name = "progressBarSpinner";
            this.progressBarSpinner.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBarSpinner.UseWaitCursor = true;
            this.progressBarSpinner.Value = 50;
            // 
            // labelStatus
            // 
            resources.ApplyResources(this.labelStatus, "labelStatus");
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.UseWaitCursor = true;

            // 
            // FormSettings
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.progressBarSpinner);
            this.Controls.Add(this.buttonScheduler);
            this.Controls.Add(this.tabControlMeetingOptions);
            this.Controls.Add(this.textBoxPassword);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.labelNoteE2EE);
            this.Controls.Add(this.labelModerators);
            this.Controls.Add(this.buttonRemoveModerator);
            this.Controls.Add(this.buttonAddModerators);
            this.Controls.Add(this.listBoxModerators);
            this.Controls.Add(this.textBoxServer);
            this.Controls.Add(this.labelServer);
            this.Controls.Add(this.checkBoxUsersStartInLobby);
            this.Controls.Add(this.checkBoxGuestsStartInLobby);
            this.Controls.Add(this.checkCheckMailAdresses);
            this.Controls.Add(this.checkBoxAllowGuests);
            this.Controls.Add(this.Settings);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonSave);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSettings";
            this.ShowIcon = false;
            this.UseWaitCursor = true;
            this.Load += new System.EventHandler(this.FormSettings_Load);
            this.Settings.ResumeLayout(false);
            this.tabPageMeeting.ResumeLayout(false);
            this.tabControlMeetingOptions.ResumeLayout(false);
            this.tabPageSettingsMeeting.ResumeLayout(false);
            this.tabPageSettingsMeeting.PerformLayout();
            this.tabPageSettingsGeneral.ResumeLayout(false);
            this.tabPageSettingsGeneral.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
            
        }
        #endregion

        private void setLanguage()
        {
            setLanguageTabs();
            this.Text = Globals.ThisAddIn.getElementTranslation("settings", "dlgTitleOptions");
            this.buttonSave.Text = Globals.ThisAddIn.getElementTranslation("settings", "buttonSave");
            this.buttonCancel.Text = Globals.ThisAddIn.getElementTranslation("settings", "buttonCancel");
            this.checkBoxAllowGuests.Text = Globals.ThisAddIn.getElementTranslation("settings", "checkBoxAllowGuests");
            this.checkBoxGuestsStartInLobby.Text = Globals.ThisAddIn.getElementTranslation("settings", "checkBoxGuestsStartInLobby");
            this.checkBoxUsersStartInLobby.Text = Globals.ThisAddIn.getElementTranslation("settings", "checkBoxUsersStartInLobby");
            this.checkBoxE2EEncryption.Text = Globals.ThisAddIn.getElementTranslation("settings", "checkBoxE2EEncryption");
            this.groupBoxMeetingOptions.Text = Globals.ThisAddIn.getElementTranslation("settings", "groupBoxMeetingOptions");
            this.checkCheckMailAdresses.Text = Globals.ThisAddIn.getElementTranslation("settings", "checkCheckMailAdresses");
            this.checkBoxJoinAllMuted.Text = Globals.ThisAddIn.getElementTranslation("settings", "checkBoxJoinAllMuted");
            this.labelNoteE2EE.Text = Globals.ThisAddIn.getElementTranslation("settings", "labelE2EE");
            this.checkBoxJoinAllCamerasOff.Text = Globals.ThisAddIn.getElementTranslation("settings", "checkBoxJoinAllCamerasOff");
            this.labelParticipants.Text = Globals.ThisAddIn.getElementTranslation("settings", "labelParticipants");
            this.labelModerators.Text = Globals.ThisAddIn.getElementTranslation("settings", "labelModerators");
            this.labelServer.Text = Globals.ThisAddIn.getElementTranslation("settings", "labelServer");
        }

        private void setLanguageDropDown()
        {
            JsonElement LanguageDefinitionRoot = Globals.ThisAddIn.getLanguageJsonRoot();
            JsonElement jsonElement = LanguageDefinitionRoot.GetProperty("settings");

            
            this.languageDropDown.Add("de", jsonElement.GetProperty("comboBoxLanguageItems").GetProperty("de").GetString());
            this.languageDropDown.Add("en", jsonElement.GetProperty("comboBoxLanguageItems").GetProperty("en").GetString());
            this.languageDropDown.Add("fr", jsonElement.GetProperty("comboBoxLanguageItems").GetProperty("fr").GetString());
            this.languageDropDown.Add("ru", jsonElement.GetProperty("comboBoxLanguageItems").GetProperty("ru").GetString());
            this.languageDropDown.Add("es", jsonElement.GetProperty("comboBoxLanguageItems").GetProperty("es").GetString());
            this.languageDropDown.Add("cz", jsonElement.GetProperty("comboBoxLanguageItems").GetProperty("cz").GetString());
        }

        private void setLanguageTabs()
        {
            JsonElement LanguageDefinitionRoot = Globals.ThisAddIn.getLanguageJsonRoot();
            JsonElement jsonElement = LanguageDefinitionRoot.GetProperty("settings");
            
                this.tabPageMeeting.Text = jsonElement.GetProperty("tabControlSettings").GetProperty("tabPageMeeting").GetString();
                this.tabPageServer.Text = jsonElement.GetProperty("tabControlSettings").GetProperty("tabPageServer").GetString();
        }

        void ap()
        {

            for(int i = 0; i <  10; i++)
            {
                System.Threading.Thread.Sleep(500);
                if (linkLabelDomain.Text != Properties.Settings.Default.subDomain)
                {
                    linkLabelDomain.Invoke((System.Delegate)(new Action(() =>
                    {
                        linkLabelDomain.Text = Properties.Settings.Default.subDomain;

                    })));
                    break;

                }
            }
            
        }
    }
}
