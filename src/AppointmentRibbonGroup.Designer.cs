namespace IxsaLio
{
    partial class AppointmentRibbonGroup : Microsoft.Office.Tools.Ribbon.RibbonBase
    {
        /// <summary>
        /// Designer Variable
        /// </summary>
        System.ComponentModel.IContainer components;

        public AppointmentRibbonGroup()
            : base(Globals.Factory.GetRibbonFactory())
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Appointment = this.Factory.CreateRibbonTab();
            this.groupNewMeeting = this.Factory.CreateRibbonGroup();
            this.buttonNewIxsaLioing = this.Factory.CreateRibbonButton();
            this.buttonConferenceOptions = this.Factory.CreateRibbonButton();
            this.Appointment.SuspendLayout();
            this.groupNewMeeting.SuspendLayout();
            this.SuspendLayout();
            // 
            // Appointment
            // 
            this.Appointment.ControlId.ControlIdType = Microsoft.Office.Tools.Ribbon.RibbonControlIdType.Office;
            this.Appointment.ControlId.OfficeId = "TabAppointment";
            this.Appointment.Groups.Add(this.groupNewMeeting);
            this.Appointment.Label = "TabAppointment";
            this.Appointment.Name = "Appointment";
            this.Appointment.Position = this.Factory.RibbonPosition.BeforeOfficeId("GroupShow");
            // 
            // groupNewMeeting
            // 
            this.groupNewMeeting.Items.Add(this.buttonNewIxsaLioing);
            this.groupNewMeeting.Items.Add(this.buttonConferenceOptions);
            this.groupNewMeeting.Label = "VistaMeet";
            this.groupNewMeeting.Name = "groupNewMeeting";
            this.groupNewMeeting.Position = this.Factory.RibbonPosition.BeforeOfficeId("GroupShow");
            // 
            // buttonNewIxsaLioing
            // 
            this.buttonNewIxsaLioing.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.buttonNewIxsaLioing.Image = global::IxsaLio.Properties.Resources.Talvaria_Logo_Green_48;
            this.buttonNewIxsaLioing.Label = global::IxsaLio.Resources.AddInResources.buttonNewMeeting;
            this.buttonNewIxsaLioing.Name = "buttonNewIxsaLioing";
            this.buttonNewIxsaLioing.ShowImage = true;
            this.buttonNewIxsaLioing.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.buttonNewMeeting_Click);
            // 
            // buttonConferenceOptions
            // 
            this.buttonConferenceOptions.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.buttonConferenceOptions.Image = global::IxsaLio.Properties.Resources.options;
            this.buttonConferenceOptions.Label = global::IxsaLio.Resources.AddInResources.buttonSettings;
            this.buttonConferenceOptions.Name = "buttonConferenceOptions";
            this.buttonConferenceOptions.ShowImage = true;
            this.buttonConferenceOptions.Visible = false;
            this.buttonConferenceOptions.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.buttonOptions_Click);
            // 
            // AppointmentRibbonGroup
            // 
            this.Name = "AppointmentRibbonGroup";
            this.RibbonType = "Microsoft.Outlook.Appointment";
            this.Tabs.Add(this.Appointment);
            this.Load += new Microsoft.Office.Tools.Ribbon.RibbonUIEventHandler(this.AppointmentRibbonGroup_Load);
            this.Appointment.ResumeLayout(false);
            this.Appointment.PerformLayout();
            this.groupNewMeeting.ResumeLayout(false);
            this.groupNewMeeting.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        internal Microsoft.Office.Tools.Ribbon.RibbonTab Appointment;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup groupNewMeeting;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton buttonNewIxsaLioing;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton buttonConferenceOptions;
    }
}
