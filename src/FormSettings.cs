/*
 * Holds the state and the controls of a Windows Forms settings dialog tied to Outlook. The
 * controls are grouped on tabs for meeting options, server address, password, moderators,
 * participants, logging and sign-in. Fields alongside them carry a room identifier, a user list,
 * an Outlook appointment, a scheduler, a logger and two dropdown maps. The constructor only builds
 * the controls, so callers set the public fields afterwards.
 */
using log4net.Appender;
using Microsoft.Office.Tools.Ribbon;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Policy;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Windows.Forms;
using static System.Net.Mime.MediaTypeNames;
using Application = Microsoft.Office.Interop.Outlook.Application;


namespace IxsaLio
{
    public partial class FormSettings : Form
    {
        /// <summary>
        /// Public so the code that opens the form can set the room identifier or read it back; it
        /// stays null until assigned.
        /// </summary>
        public string roomId;
        /// <summary>
        /// Starts as an empty list rather than null, so it can be enumerated or added to before any
        /// user is loaded.
        /// </summary>
        List<Scheduler.User> users = new List<Scheduler.User>();
        /// <summary>
        /// Never assigned here, so it is null until a caller supplies an appointment.
        /// </summary>
        Microsoft.Office.Interop.Outlook.AppointmentItem appointmentItem;
        /// <summary>
        /// Both flags start true, while the two public flags below start false.
        /// </summary>
        bool editEnabled = true;
        bool listEnabled = true;
        public bool optionsEnabled;
        public bool hideMeetingOptionsPage;
        FastLogger log = new FastLogger();
        Scheduler scheduler = new Scheduler();
        /// <summary>
        /// Both maps start empty and map one string to another, one for the language choices and
        /// one for the random generator mode choices.
        /// </summary>
        Dictionary<string, string> languageDropDown = new Dictionary<string, string>();
        Dictionary<string, string> randomGeneratorModeDropDown = new Dictionary<string, string>();

        private IContainer components;
        private Button buttonSave;
        private Button buttonCancel;
        private TabControl Settings;
        private TabPage tabPageMeeting;
        private GroupBox groupBoxMeetingOptions;
        private TabPage tabPageServer;
        private CheckBox checkBox1;
        private CheckBox checkBoxUsersStartInLobby;
        private CheckBox checkBoxGuestsStartInLobby;
        private CheckBox checkCheckMailAdresses;
        private CheckBox checkBoxAllowGuests;
        private TextBox textBoxServer;
        private Label labelServer;
        private ListBox listBoxModerators;
        private Button buttonAddModerators;
        private Button buttonRemoveModerator;
        private Label labelModerators;
        private Label labelNoteE2EE;
        private Label label3;
        private TextBox textBoxPassword;
        private TabControl tabControlMeetingOptions;
        private TabPage tabPageSettingsMeeting;
        private TabPage tabPageSettingsGeneral;
        private Label label2;
        private Label label1;
        private ComboBox comboBoxBypassLobby;
        private ComboBox comboBoxAllowedParticipants;
        private CheckBox checkBoxE2EEncryption;
        private CheckBox checkBoxJoinAllCamerasOff;
        private CheckBox checkBoxJoinAllMuted;
        private Label labelParticipants;
        private CheckedListBox checkedListBoxParticipants;
        private Button btnSignIn;
        private CheckBox cbJoinDirectly;
        private CheckBox cbEnableLog;
        private Label label4;
        private LinkLabel linkLabelDomain;
        private Label label5;
        private CheckBox checkBoxEnableChat;
        private CheckBox checkBoxEnableReactions;
        private Button buttonScheduler;
        private ProgressBar progressBarSpinner;
        private Label labelStatus;

        public FormSettings()
        {
            // Creates every control field; those fields stay null until this call has run.
            InitializeComponent();
        }
    }
}
