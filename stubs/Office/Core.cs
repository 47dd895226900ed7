// Stand-in for Microsoft.Office.Core and the VSTO add-in base (Microsoft.Office.Tools.Outlook):
// the members the add-in calls, in the real ones' names and shapes. See README.
using System;

namespace Microsoft.Office.Core
{
    public enum RibbonControlSize { RibbonControlSizeRegular = 0, RibbonControlSizeLarge = 1 }
}

namespace Microsoft.VisualStudio.Tools.Applications.Runtime
{
    /// <summary>What the host calls to bring an add-in up and down.</summary>
    public interface IEntryPoint
    {
        void Initialize();
        void FinishInitialization();
        void OnStartup();
        void OnShutdown();
    }
}

namespace Microsoft.Office.Tools.Outlook
{
    /// <summary>The factory the host hands to the add-in; it makes the ribbon factory.</summary>
    public class Factory
    {
        private readonly Microsoft.Office.Tools.Ribbon.RibbonFactory ribbonFactory = new Microsoft.Office.Tools.Ribbon.RibbonFactory();

        public Microsoft.Office.Tools.Ribbon.RibbonFactory GetRibbonFactory()
        {
            return ribbonFactory;
        }
    }

    public class OutlookAddInBase : Microsoft.VisualStudio.Tools.Applications.Runtime.IEntryPoint
    {
        private readonly IServiceProvider serviceProvider;

        public OutlookAddInBase(Factory factory, IServiceProvider serviceProvider, string primaryCookie, string identifier)
        {
            this.serviceProvider = serviceProvider;
        }

        public event EventHandler Startup;
        public event EventHandler Shutdown;

        /// <summary>The host object the host serves under that type.</summary>
        protected T GetHostItem<T>(Type type, string primaryCookie)
        {
            return (T)serviceProvider.GetService(type);
        }

        protected virtual void Initialize() { }
        protected virtual void FinishInitialization() { OnStartup(); }
        protected virtual void OnStartup() { Startup?.Invoke(this, EventArgs.Empty); }
        protected virtual void OnShutdown() { Shutdown?.Invoke(this, EventArgs.Empty); }

        void Microsoft.VisualStudio.Tools.Applications.Runtime.IEntryPoint.Initialize() { Initialize(); }
        void Microsoft.VisualStudio.Tools.Applications.Runtime.IEntryPoint.FinishInitialization() { FinishInitialization(); }
        void Microsoft.VisualStudio.Tools.Applications.Runtime.IEntryPoint.OnStartup() { OnStartup(); }
        void Microsoft.VisualStudio.Tools.Applications.Runtime.IEntryPoint.OnShutdown() { OnShutdown(); }
    }
}
