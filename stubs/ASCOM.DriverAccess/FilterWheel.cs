// Stand-in for the ASCOM Platform's ASCOM.DriverAccess.FilterWheel: opens a filter wheel by ProgID and forwards,
// late-bound by name, each member the hub calls on it.
using ASCOM.Utilities;

namespace ASCOM.DriverAccess
{
    public class FilterWheel : AscomDriver
    {
        public FilterWheel(string progId) : base(progId)
        {
        }

        /// <summary>
        /// Opens the Chooser listing the filter wheel drivers, progId selected; returns the chosen
        /// ProgID, or "" on Cancel.
        /// </summary>
        public static string Choose(string progId)
        {
            using (Chooser chooser = new Chooser { DeviceType = "FilterWheel" })
            {
                return chooser.Choose(progId);
            }
        }

        public int[] FocusOffsets
        {
            get { return device.FocusOffsets; }
        }

        public string[] Names
        {
            get { return device.Names; }
        }

        public short Position
        {
            get { return device.Position; }
            set { device.Position = value; }
        }
    }
}
