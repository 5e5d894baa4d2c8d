// Stand-in for the ASCOM Platform's ASCOM.DriverAccess.Switch: opens a switch by ProgID and forwards,
// late-bound by name, each member the hub calls on it.
using ASCOM.Utilities;

namespace ASCOM.DriverAccess
{
    public class Switch : AscomDriver
    {
        public Switch(string progId) : base(progId)
        {
        }

        /// <summary>
        /// Opens the Chooser listing the switch drivers, progId selected; returns the chosen
        /// ProgID, or "" on Cancel.
        /// </summary>
        public static string Choose(string progId)
        {
            using (Chooser chooser = new Chooser { DeviceType = "Switch" })
            {
                return chooser.Choose(progId);
            }
        }

        public short MaxSwitch
        {
            get { return device.MaxSwitch; }
        }

        public string GetSwitchName(short id)
        {
            return device.GetSwitchName(id);
        }

        public void SetSwitchName(short id, string name)
        {
            device.SetSwitchName(id, name);
        }

        public string GetSwitchDescription(short id)
        {
            return device.GetSwitchDescription(id);
        }

        public bool CanWrite(short id)
        {
            return device.CanWrite(id);
        }

        public bool GetSwitch(short id)
        {
            return device.GetSwitch(id);
        }

        public void SetSwitch(short id, bool state)
        {
            device.SetSwitch(id, state);
        }

        public double MaxSwitchValue(short id)
        {
            return device.MaxSwitchValue(id);
        }

        public double MinSwitchValue(short id)
        {
            return device.MinSwitchValue(id);
        }

        public double SwitchStep(short id)
        {
            return device.SwitchStep(id);
        }

        public double GetSwitchValue(short id)
        {
            return device.GetSwitchValue(id);
        }

        public void SetSwitchValue(short id, double value)
        {
            device.SetSwitchValue(id, value);
        }
    }
}
