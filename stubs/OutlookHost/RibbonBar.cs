// Stand-in Outlook: shows a ribbon's buttons with the Label and Visible the add-in sets. See README.
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Tools.Ribbon;

namespace OutlookHost
{
    public class RibbonBar : FlowLayoutPanel
    {
        private readonly Timer refresh = new Timer { Interval = 300 };

        public RibbonBar(RibbonBase ribbon)
        {
            Dock = DockStyle.Top;
            Height = 44;
            foreach (var group in ribbon.Tabs.SelectMany(t => t.Groups))
            {
                foreach (var button in group.Items.OfType<RibbonButton>())
                {
                    var control = new Button { AutoSize = true, Height = 36, Tag = button };
                    control.Click += (s, e) =>
                    {
                        // As Outlook does, the host outlives an add-in callback that throws.
                        try { button.PerformClick(); }
                        catch (System.Exception ex) { MessageBox.Show(ex.Message, button.Label); }
                    };
                    Controls.Add(control);
                }
            }
            refresh.Tick += (s, e) => Show(ribbon);
            refresh.Start();
            Show(ribbon);
        }

        private void Show(RibbonBase ribbon)
        {
            foreach (Button control in Controls)
            {
                var button = (RibbonButton)control.Tag;
                var group = ribbon.Tabs.SelectMany(t => t.Groups).First(g => g.Items.Contains(button));
                control.Text = button.Label;
                control.Visible = button.Visible && group.Visible;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) refresh.Dispose();
            base.Dispose(disposing);
        }
    }
}
