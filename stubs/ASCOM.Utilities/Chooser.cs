// Stand-in for the ASCOM Platform's ASCOM.Utilities.Chooser: a modal dialog listing the drivers
// registered in the Profile for its device type (name and ProgID), the given ProgID preselected.
// OK returns the selected ProgID; Cancel or closing the window returns "".
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ASCOM.Utilities
{
    public class Chooser : IDisposable
    {
        public Chooser()
        {
            DeviceType = "Telescope";
        }

        public string DeviceType { get; set; }

        public string Choose(string progId)
        {
            ListBox drivers = new ListBox
            {
                Location = new Point(12, 32),
                Size = new Size(400, 160),
                IntegralHeight = false
            };
            using (Profile profile = new Profile())
            {
                profile.DeviceType = DeviceType;
                foreach (KeyValuePair device in profile.RegisteredDevices(DeviceType))
                {
                    int index = drivers.Items.Add(device);
                    if (string.Equals(device.Key, progId, StringComparison.OrdinalIgnoreCase))
                        drivers.SelectedIndex = index;
                }
            }

            Label label = new Label
            {
                Text = "Select the " + DeviceType + " driver:",
                Location = new Point(12, 10),
                AutoSize = true
            };
            Button ok = new Button
            {
                Text = "OK",
                DialogResult = DialogResult.OK,
                Location = new Point(256, 204),
                Size = new Size(75, 25)
            };
            Button cancel = new Button
            {
                Text = "Cancel",
                DialogResult = DialogResult.Cancel,
                Location = new Point(337, 204),
                Size = new Size(75, 25)
            };
            drivers.DoubleClick += (sender, e) =>
            {
                if (drivers.SelectedItem != null)
                    ok.PerformClick();
            };

            using (Form form = new Form())
            {
                form.Text = "ASCOM " + DeviceType + " Chooser";
                form.ClientSize = new Size(424, 241);
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.MaximizeBox = false;
                form.MinimizeBox = false;
                form.ShowInTaskbar = false;
                form.StartPosition = FormStartPosition.CenterScreen;
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                form.Controls.Add(label);
                form.Controls.Add(drivers);
                form.Controls.Add(ok);
                form.Controls.Add(cancel);

                // OK with no driver selected gives "" here; the platform's Chooser keeps OK
                // disabled until a driver is selected, and it also has a Properties button that
                // opens the selected driver's setup dialog, which this dialog lacks.
                if (form.ShowDialog() == DialogResult.OK && drivers.SelectedItem != null)
                    return ((KeyValuePair)drivers.SelectedItem).Key;
            }
            return "";
        }

        public void Dispose()
        {
        }
    }
}
