// Stand-in Outlook: the explorer window with the calendar and the add-in's explorer ribbon. See README.
using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;

namespace OutlookHost
{
    public class MainForm : Form
    {
        private readonly AddInHost host;
        private readonly ListView calendar = new ListView { Dock = DockStyle.Fill, View = System.Windows.Forms.View.Details, FullRowSelect = true, MultiSelect = false };
        private readonly DateTimePicker start = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "dd.MM.yyyy HH:mm", Width = 140 };
        private readonly DateTimePicker end = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "dd.MM.yyyy HH:mm", Width = 140 };
        private readonly Timer refresh = new Timer { Interval = 500 };

        public MainForm(AddInHost host)
        {
            this.host = host;
            Text = "Kalender - " + host.Application.Session.CurrentUser.Name;
            Width = 760;
            Height = 480;
            calendar.Columns.Add("Betreff", 260);
            calendar.Columns.Add("Beginn", 140);
            calendar.Columns.Add("Ende", 140);
            calendar.Columns.Add("Ort", 160);
            calendar.DoubleClick += (s, e) => Open();
            var view = (CalendarView)host.Application.ActiveExplorer().CurrentView;
            start.Value = DateTime.Today.AddHours(DateTime.Now.Hour + 1);
            end.Value = start.Value.AddHours(1);
            start.ValueChanged += (s, e) => view.SelectedStartTime = start.Value;
            end.ValueChanged += (s, e) => view.SelectedEndTime = end.Value;
            view.SelectedStartTime = start.Value;
            view.SelectedEndTime = end.Value;
            var bar = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 36 };
            bar.Controls.Add(new Label { Text = "Auswahl:", AutoSize = true, Padding = new Padding(0, 6, 0, 0) });
            bar.Controls.Add(start);
            bar.Controls.Add(end);
            bar.Controls.Add(AppointmentForm.Command("Neuer Termin", () => ((AppointmentItem)host.Application.CreateItem(OlItemType.olAppointmentItem)).Display(false)));
            bar.Controls.Add(AppointmentForm.Command("Öffnen", Open));
            bar.Controls.Add(AppointmentForm.Command("Löschen", () => Selected()?.Delete()));
            Controls.Add(calendar);
            Controls.Add(bar);
            if (host.ExplorerRibbon != null) Controls.Add(new RibbonBar(host.ExplorerRibbon));
            host.InspectorOpened += (inspector, ribbon) =>
            {
                if (InvokeRequired) Invoke((MethodInvoker)(() => new AppointmentForm(inspector, ribbon).Show(this)));
                else new AppointmentForm(inspector, ribbon).Show(this);
            };
            refresh.Tick += (s, e) => Pull();
            refresh.Start();
        }

        private AppointmentItem Selected()
        {
            return calendar.SelectedItems.Count == 0 ? null : (AppointmentItem)calendar.SelectedItems[0].Tag;
        }

        private void Open()
        {
            Selected()?.Display(false);
        }

        /// <summary>Shows the calendar's appointments.</summary>
        private void Pull()
        {
            var items = host.Application.Session.GetDefaultFolder(OlDefaultFolders.olFolderCalendar).Items.Cast<AppointmentItem>().OrderBy(i => i.Start).ToList();
            var shown = calendar.Items.Cast<ListViewItem>().ToList();
            if (shown.Select(r => r.Tag).SequenceEqual(items) &&
                shown.All(r => r.Text == (((AppointmentItem)r.Tag).Subject ?? "") && r.SubItems[1].Text == ((AppointmentItem)r.Tag).Start.ToString("g")))
                return;
            calendar.Items.Clear();
            foreach (var item in items)
                calendar.Items.Add(new ListViewItem(new[] { item.Subject ?? "", item.Start.ToString("g"), item.End.ToString("g"), item.Location ?? "" }) { Tag = item });
        }
    }
}
