// Stand-in for the ASCOM Platform's ASCOM.DriverAccess.SafetyMonitor: opens a safety monitor by ProgID and forwards,
// late-bound by name, each member the hub calls on it.
using ASCOM.Utilities;

namespace ASCOM.DriverAccess
{
    public class SafetyMonitor : AscomDriver
    {
        public SafetyMonitor(string progId) : base(progId)
        {
        }

        /// <summary>
        /// Opens the Chooser listing the safety monitor drivers, progId selected; returns the chosen
        /// ProgID, or "" on Cancel.
        /// </summary>
        public static string Choose(string progId)
        {
            using (Chooser chooser = new Chooser { DeviceType = "SafetyMonitor" })
            {
                return chooser.Choose(progId);
            }
        }

        public bool IsSafe
        {
            get { return device.IsSafe; }
        }
    }
}
