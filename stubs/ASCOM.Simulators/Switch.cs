// Stand-in for the ASCOM Platform's switch simulator (ProgID ASCOM.Simulator.Switch): four on/off
// switches, a dimmer and a read-only sensor, each keeping the value it was set to.
using System;
using System.Runtime.InteropServices;
using ASCOM.DeviceInterface;

namespace ASCOM.Simulator
{
    /// <summary>
    /// This stub never checks Connected; ASCOM drivers are expected to throw
    /// ASCOM.NotConnectedException when a member is used while disconnected.
    /// </summary>
    [ProgId("ASCOM.Simulator.Switch")]
    public class Switch : SimulatorDevice, ISwitchV2
    {
        private static readonly string[] names = { "Power 1", "Power 2", "Power 3", "Power 4", "Dimmer", "Sensor" };
        private static readonly string[] descriptions = { "Power outlet 1", "Power outlet 2", "Power outlet 3", "Power outlet 4", "Panel dimmer, 0 to 100", "Read-only sensor, 0 to 10" };
        private static readonly double[] minimums = { 0, 0, 0, 0, 0, 0 };
        private static readonly double[] maximums = { 1, 1, 1, 1, 100, 10 };
        private static readonly double[] steps = { 1, 1, 1, 1, 1, 0.5 };
        private static readonly bool[] writable = { true, true, true, true, true, false };
        private static readonly double[] values = { 0, 0, 0, 0, 0, 5 };
        private static bool connected;

        public Switch() : base("Switch")
        {
        }

        public bool Connected
        {
            get { return connected; }
            set { connected = value; }
        }

        public short InterfaceVersion
        {
            get { return 2; }
        }

        public short MaxSwitch
        {
            get { return (short)names.Length; }
        }

        public bool CanWrite(short id)
        {
            CheckId(id);
            return writable[id];
        }

        public string GetSwitchName(short id)
        {
            CheckId(id);
            return names[id];
        }

        public void SetSwitchName(short id, string name)
        {
            CheckId(id);
            names[id] = name;
        }

        public string GetSwitchDescription(short id)
        {
            CheckId(id);
            return descriptions[id];
        }

        /// <summary>
        /// A switch is on when its value is above its minimum.
        /// </summary>
        public bool GetSwitch(short id)
        {
            CheckId(id);
            return values[id] > minimums[id];
        }

        public void SetSwitch(short id, bool state)
        {
            SetSwitchValue(id, state ? maximums[id] : minimums[id]);
        }

        public double MaxSwitchValue(short id)
        {
            CheckId(id);
            return maximums[id];
        }

        public double MinSwitchValue(short id)
        {
            CheckId(id);
            return minimums[id];
        }

        public double SwitchStep(short id)
        {
            CheckId(id);
            return steps[id];
        }

        public double GetSwitchValue(short id)
        {
            CheckId(id);
            return values[id];
        }

        public void SetSwitchValue(short id, double value)
        {
            CheckId(id);
            if (!writable[id])
                throw new InvalidOperationException("Switch " + id + " (" + names[id] + ") cannot be written.");
            if (value < minimums[id] || value > maximums[id])
                throw new ArgumentOutOfRangeException("value", value, "Switch " + id + " takes " + minimums[id] + " to " + maximums[id] + ".");
            values[id] = value;
        }

        /// <summary>
        /// A bad id throws ArgumentOutOfRangeException in this stub, while ASCOM Switch drivers
        /// throw ASCOM.InvalidValueException for an invalid id.
        /// </summary>
        private static void CheckId(short id)
        {
            if (id < 0 || id >= names.Length)
                throw new ArgumentOutOfRangeException("id", id, "The switches are numbered 0 to " + (names.Length - 1) + ".");
        }
    }
}
