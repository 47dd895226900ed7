/*
 * Writes one diagnostic snapshot to the log: Outlook's name and version, the OS with process
 * bitness, the runtime version, and the subject and times of the inspector's item when it is an
 * appointment.
 */
using System;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace IxsaLio
{
    class SystemInfo
    {
        private static FastLogger log = new FastLogger();

        /// <summary>
        /// Logs Outlook's name and version, the OS, the runtime and the inspector's item.
        /// </summary>
        public void PrintStatsToLog(Outlook.Application app, Outlook.Inspector inspector)
        {
            log.Info("Outlook: " + app.Name + " " + app.Version);
            log.Info("OS: " + Environment.OSVersion + (Environment.Is64BitProcess ? " (64 bit)" : " (32 bit)"));
            log.Info("Runtime: " + Environment.Version);
            // The as cast gives null for any item that is not an appointment, and then no item
            // line is logged.
            var item = inspector.CurrentItem as Outlook.AppointmentItem;
            if (item != null)
                log.Info("Item: appointment \"" + item.Subject + "\" " + item.Start + " - " + item.End);
        }
    }
}
