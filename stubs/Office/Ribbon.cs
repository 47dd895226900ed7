// Stand-in for the VSTO ribbon (Microsoft.Office.Tools.Ribbon): the members the add-in calls, in the
// real ones' names and shapes, plus what the stand-in Outlook needs to load and click. See README.
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Microsoft.Office.Tools.Ribbon
{
    public delegate void RibbonControlEventHandler(object sender, RibbonControlEventArgs e);
    public delegate void RibbonUIEventHandler(object sender, RibbonUIEventArgs e);

    public class RibbonControlEventArgs : EventArgs
    {
        public RibbonControlEventArgs(RibbonControl control) { Control = control; }
        public RibbonControl Control { get; private set; }
    }

    public class RibbonUIEventArgs : EventArgs { }

    public enum RibbonControlIdType { Custom = 0, Office = 1 }

    public class RibbonControlId
    {
        public RibbonControlIdType ControlIdType { get; set; }
        public string OfficeId { get; set; }
    }

    public class RibbonPosition
    {
        public string OfficeId { get; private set; }
        public bool Before { get; private set; }
        internal RibbonPosition(bool before, string officeId) { Before = before; OfficeId = officeId; }
    }

    public class RibbonPositionFactory
    {
        public RibbonPosition BeforeOfficeId(string officeId) { return new RibbonPosition(true, officeId); }
        public RibbonPosition AfterOfficeId(string officeId) { return new RibbonPosition(false, officeId); }
    }

    public class RibbonFactory
    {
        public RibbonPositionFactory RibbonPosition { get; } = new RibbonPositionFactory();
        public RibbonTab CreateRibbonTab() { return new RibbonTab(); }
        public RibbonGroup CreateRibbonGroup() { return new RibbonGroup(); }
        public RibbonButton CreateRibbonButton() { return new RibbonButton(); }
    }

    public class RibbonComponent : Component
    {
        public string Name { get; set; }
        public void SuspendLayout() { }
        public void ResumeLayout() { }
        public void ResumeLayout(bool performLayout) { }
        public void PerformLayout() { }
    }

    public class RibbonControl : RibbonComponent
    {
        public string Label { get; set; }
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public RibbonPosition Position { get; set; }
    }

    public class RibbonButton : RibbonControl
    {
        public Microsoft.Office.Core.RibbonControlSize ControlSize { get; set; }
        public System.Drawing.Image Image { get; set; }
        public bool ShowImage { get; set; }
        public event RibbonControlEventHandler Click;

        /// <summary>The host's side: the user clicked the button.</summary>
        public void PerformClick()
        {
            Click?.Invoke(this, new RibbonControlEventArgs(this));
        }
    }

    public class RibbonGroup : RibbonControl
    {
        public IList<RibbonControl> Items { get; } = new List<RibbonControl>();
    }

    public class RibbonTab : RibbonControl
    {
        public RibbonControlId ControlId { get; } = new RibbonControlId();
        public IList<RibbonGroup> Groups { get; } = new List<RibbonGroup>();
    }

    public class RibbonBase : RibbonComponent
    {
        public RibbonBase(RibbonFactory factory) { Factory = factory; }

        public RibbonFactory Factory { get; private set; }
        public string RibbonType { get; set; }
        public IList<RibbonTab> Tabs { get; } = new List<RibbonTab>();

        /// <summary>The window the ribbon belongs to (an Inspector or an Explorer); the host sets it.</summary>
        public object Context { get; set; }

        public event RibbonUIEventHandler Load;

        /// <summary>The host's side: the ribbon is shown.</summary>
        public void RaiseLoad()
        {
            Load?.Invoke(this, new RibbonUIEventArgs());
        }
    }
}
