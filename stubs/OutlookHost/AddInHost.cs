// Stand-in Outlook, the host's part: makes the Outlook session, loads the add-in as VSTO does and
// creates its ribbons for each window. See README.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Tools.Ribbon;
using Microsoft.VisualStudio.Tools.Applications.Runtime;

namespace OutlookHost
{
    public class AddInHost : IServiceProvider
    {
        private readonly List<Type> ribbonTypes;

        /// <summary>Loads the add-in in that assembly for a session of that user.</summary>
        public AddInHost(Assembly addIn, string userName, string userMail, bool exchange)
        {
            Application = new Application(userName, userMail, exchange);
            var factory = new Microsoft.Office.Tools.Outlook.Factory();
            ribbonTypes = addIn.GetTypes().Where(t => typeof(RibbonBase).IsAssignableFrom(t) && !t.IsAbstract).ToList();
            Type addInType = addIn.GetTypes().Single(t => typeof(Microsoft.Office.Tools.Outlook.OutlookAddInBase).IsAssignableFrom(t));
            AddIn = (IEntryPoint)Activator.CreateInstance(addInType, factory, this);
            AddIn.Initialize();
            AddIn.FinishInitialization();
            ExplorerRibbon = CreateRibbon("Microsoft.Outlook.Explorer", Application.ActiveExplorer());
            Application.Inspectors.NewInspector += inspector =>
                InspectorOpened?.Invoke(inspector, CreateRibbon("Microsoft.Outlook.Appointment", inspector));
        }

        public Application Application { get; private set; }
        public IEntryPoint AddIn { get; private set; }
        public RibbonBase ExplorerRibbon { get; private set; }

        /// <summary>An item's window was opened, with the ribbon made for it.</summary>
        public event Action<Inspector, RibbonBase> InspectorOpened;

        public object GetService(Type serviceType)
        {
            return serviceType == typeof(Application) ? Application : null;
        }

        /// <summary>The add-in's ribbon of that type for the window, loaded.</summary>
        private RibbonBase CreateRibbon(string ribbonType, object window)
        {
            foreach (var type in ribbonTypes)
            {
                var ribbon = (RibbonBase)Activator.CreateInstance(type, true);
                if (ribbon.RibbonType != ribbonType) continue;
                ribbon.Context = window;
                ribbon.RaiseLoad();
                return ribbon;
            }
            return null;
        }

        public static IEnumerable<RibbonButton> Buttons(RibbonBase ribbon)
        {
            return ribbon.Tabs.SelectMany(t => t.Groups).SelectMany(g => g.Items).OfType<RibbonButton>();
        }
    }
}
