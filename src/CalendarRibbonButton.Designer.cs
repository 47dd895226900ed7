using Microsoft.Office.Tools.Ribbon;

namespace IxsaLio
{
    partial class CalendarRibbonButton : Microsoft.Office.Tools.Ribbon.RibbonBase
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public CalendarRibbonButton()
            : base(Globals.Factory.GetRibbonFactory())
        {
            InitializeComponent();
        }

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Component-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {

            this.Calendar = this.Factory.CreateRibbonTab();
            this.IxsaLio = this.Factory.CreateRibbonGroup();
            this.buttonNewIxsaLioing = this.Factory.CreateRibbonButton();

            this.Calendar.SuspendLayout();
            this.IxsaLio.SuspendLayout();
            this.SuspendLayout();

            // 
            // Calendar
            // 
            this.Calendar.ControlId.ControlIdType = Microsoft.Office.Tools.Ribbon.RibbonControlIdType.Office;
            this.Calendar.ControlId.OfficeId = "TabCalendar";
            this.Calendar.Groups.Add(this.IxsaLio);
            this.Calendar.Label = "TabCalendar";
            this.Calendar.Name = "Calendar";

            // 
            // IxsaLio
            // 
            this.IxsaLio.Items.Add(this.buttonNewIxsaLioing);
            this.IxsaLio.Label = "TalvaRia";
            this.IxsaLio.Name = "IxsaLio";
            this.IxsaLio.Position = this.Factory.RibbonPosition.BeforeOfficeId("GroupGoto");

            // 
            // buttonNewIxsaLioing
            // 
            this.buttonNewIxsaLioing.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.buttonNewIxsaLioing.Image = Properties.Resources.Talvaria_Logo_Green_48;
            this.buttonNewIxsaLioing.Label = Resources.AddInResources.buttonNewMeeting;
            this.buttonNewIxsaLioing.Name = "buttonNewIxsaLioing";
            this.buttonNewIxsaLioing.Position = this.Factory.RibbonPosition.BeforeOfficeId("GroupGoto");
            this.buttonNewIxsaLioing.ShowImage = true;
            this.buttonNewIxsaLioing.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.buttonNewIxsaLioing_Click);


            // 
            // CalendarRibbon
            // 
            this.Name = "CalendarRibbonButton";
            this.RibbonType = "Microsoft.Outlook.Explorer";
            this.Tabs.Add(this.Calendar);
            this.Load += new Microsoft.Office.Tools.Ribbon.RibbonUIEventHandler(this.CalendarRibbonButton_Load);
            Calendar.ResumeLayout(false);
            Calendar.PerformLayout();
            IxsaLio.ResumeLayout(false);
            IxsaLio.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        internal RibbonTab Calendar;
        internal RibbonGroup IxsaLio;
        internal RibbonButton buttonNewIxsaLioing;
    }
}
