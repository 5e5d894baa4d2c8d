// Stand-in for the members every ASCOM Platform simulator has in common (Action, Command*, Description,
// DriverInfo, DriverVersion, Name, SupportedActions, SetupDialog, Dispose). Each stand-in device derives
// from it; Connected and InterfaceVersion are the device's own.
using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace ASCOM.Simulator
{
    public abstract class SimulatorDevice
    {
        private readonly string deviceType;

        protected SimulatorDevice(string deviceType)
        {
            this.deviceType = deviceType;
        }

        public string Action(string actionName, string actionParameters)
        {
            throw new NotSupportedException("The " + Name + " supports no action '" + actionName + "'.");
        }

        public void CommandBlind(string command, bool raw)
        {
            throw new NotSupportedException("The " + Name + " supports no CommandBlind.");
        }

        public bool CommandBool(string command, bool raw)
        {
            throw new NotSupportedException("The " + Name + " supports no CommandBool.");
        }

        public string CommandString(string command, bool raw)
        {
            throw new NotSupportedException("The " + Name + " supports no CommandString.");
        }

        public string Description
        {
            get { return Name + " (stand-in device, no hardware)"; }
        }

        public string DriverInfo
        {
            get { return "Stand-in " + deviceType + " device: keeps its state, moves complete at once."; }
        }

        public string DriverVersion
        {
            get
            {
                Version version = Assembly.GetExecutingAssembly().GetName().Version;
                return version.Major + "." + version.Minor;
            }
        }

        public string Name
        {
            get { return deviceType + " Simulator"; }
        }

        public ArrayList SupportedActions
        {
            get { return new ArrayList(); }
        }

        /// <summary>
        /// A plain modal setup dialog with the device's name and an OK button.
        /// </summary>
        public void SetupDialog()
        {
            using (Form form = new Form())
            {
                Label label = new Label
                {
                    Text = Name + "\n\n" + Description,
                    Location = new Point(12, 12),
                    Size = new Size(296, 60)
                };
                Button ok = new Button
                {
                    Text = "OK",
                    DialogResult = DialogResult.OK,
                    Location = new Point(233, 80),
                    Size = new Size(75, 25)
                };
                form.Text = Name + " Setup";
                form.ClientSize = new Size(320, 117);
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.MaximizeBox = false;
                form.MinimizeBox = false;
                form.ShowInTaskbar = false;
                form.StartPosition = FormStartPosition.CenterScreen;
                form.AcceptButton = ok;
                form.CancelButton = ok;
                form.Controls.Add(label);
                form.Controls.Add(ok);
                form.ShowDialog();
            }
        }

        /// <summary>
        /// The device's state is shared by every client, so disposing one client leaves it as it is.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
