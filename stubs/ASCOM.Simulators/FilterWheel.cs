// Stand-in for the ASCOM Platform's filter wheel simulator (ProgID ASCOM.Simulator.FilterWheel): five
// named filters with focus offsets; the wheel turns to a position at once.
using System;
using System.Runtime.InteropServices;
using ASCOM.DeviceInterface;

namespace ASCOM.Simulator
{
    [ProgId("ASCOM.Simulator.FilterWheel")]
    public class FilterWheel : SimulatorDevice, IFilterWheelV2
    {
        private static readonly string[] names = { "Luminance", "Red", "Green", "Blue", "H-Alpha" };
        private static readonly int[] focusOffsets = { 0, 12, 15, 20, 35 };
        private static bool connected;
        private static short position;

        public FilterWheel() : base("FilterWheel")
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

        public int[] FocusOffsets
        {
            get { return (int[])focusOffsets.Clone(); }
        }

        public string[] Names
        {
            get { return (string[])names.Clone(); }
        }

        public short Position
        {
            get { return position; }
            set
            {
                // A position out of range raises ArgumentOutOfRangeException in this stub, whereas
                // ASCOM specifies InvalidValueException, and Position never reads -1, the value a
                // moving wheel reports.
                if (value < 0 || value >= names.Length)
                    throw new ArgumentOutOfRangeException("Position", value, "The filter wheel has positions 0 to " + (names.Length - 1) + ".");
                position = value;
            }
        }
    }
}
