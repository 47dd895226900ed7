// Stand-in Outlook: an appointment's window with its ribbon. See README.
using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Tools.Ribbon;

namespace OutlookHost
{
    public class AppointmentForm : Form
    {
        private readonly AppointmentItem item;
        private readonly TextBox subject = new TextBox(), location = new TextBox(), recipients = new TextBox();
        private readonly TextBox body = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Height = 260 };
        private readonly DateTimePicker start = Picker(), end = Picker();
        private readonly Timer refresh = new Timer { Interval = 300 };

        public AppointmentForm(Inspector inspector, RibbonBase ribbon)
        {
            item = (AppointmentItem)inspector.CurrentItem;
            Text = "Termin";
            Width = 640;
            Height = 600;
            var fields = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true };
            fields.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100));
            fields.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            Row(fields, "Organisator", new Label { Text = item.Organizer, AutoSize = true });
            Row(fields, "Betreff", subject);
            Row(fields, "Ort", location);
            Row(fields, "Beginn", start);
            Row(fields, "Ende", end);
            Row(fields, "Teilnehmer", recipients);
            Row(fields, "Text", body);
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36 };
            buttons.Controls.Add(Command("Speichern && schließen", () => { Take(); item.Save(); Close(); }));
            buttons.Controls.Add(Command("Löschen", () => { item.Delete(); Close(); }));
            buttons.Controls.Add(Command("Schließen", Close));
            Controls.Add(fields);
            Controls.Add(buttons);
            if (ribbon != null) Controls.Add(new RibbonBar(ribbon));
            recipients.Text = string.Join("; ", item.Recipients.Cast<Recipient>().Where(r => r.Type != (int)OlMeetingRecipientType.olOrganizer).Select(r => r.Name + " <" + r.Address + ">"));
            Pull();
            subject.TextChanged += (s, e) => item.Subject = subject.Text;
            location.TextChanged += (s, e) => item.Location = location.Text;
            body.TextChanged += (s, e) => { if (body.Focused) item.Body = body.Text.Replace("\r\n", "\n"); };
            start.ValueChanged += (s, e) => item.Start = start.Value;
            end.ValueChanged += (s, e) => item.End = end.Value;
            recipients.Leave += (s, e) => Take();
            refresh.Tick += (s, e) => Pull();
            refresh.Start();
            FormClosed += (s, e) => { refresh.Dispose(); inspector.Application.Inspectors.Remove(inspector); };
        }

        private static DateTimePicker Picker()
        {
            return new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "dd.MM.yyyy HH:mm", Width = 160 };
        }

        private static void Row(TableLayoutPanel table, string label, Control control)
        {
            control.Dock = DockStyle.Fill;
            table.Controls.Add(new Label { Text = label, AutoSize = true });
            table.Controls.Add(control);
        }

        internal static Button Command(string text, Action action)
        {
            var button = new Button { Text = text, AutoSize = true };
            button.Click += (s, e) => action();
            return button;
        }

        /// <summary>Shows what the add-in wrote into the item.</summary>
        private void Pull()
        {
            Set(subject, item.Subject);
            Set(location, item.Location);
            Set(body, (item.Body ?? "").Replace("\n", "\r\n"));
            if (!start.Focused && start.Value != item.Start) start.Value = item.Start;
            if (!end.Focused && end.Value != item.End) end.Value = item.End;
        }

        private static void Set(TextBox box, string value)
        {
            if (!box.Focused && box.Text != (value ?? "")) box.Text = value ?? "";
        }

        /// <summary>Takes the typed recipients ("Name &lt;mail&gt;; ...") into the item.</summary>
        private void Take()
        {
            var typed = recipients.Text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(r => r.Trim()).Where(r => r.Length > 0);
            var known = item.Recipients.Cast<Recipient>().Select(r => r.Name + " <" + r.Address + ">").ToList();
            foreach (var recipient in typed.Where(r => !known.Contains(r)))
                item.Recipients.Add(recipient);
        }
    }
}
