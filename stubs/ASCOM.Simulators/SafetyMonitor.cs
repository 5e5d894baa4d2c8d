// Stand-in for the ASCOM Platform's safety monitor simulator (ProgID ASCOM.Simulator.SafetyMonitor):
// reports safe while connected, unsafe while not, as a safety monitor must.
using System.Runtime.InteropServices;
using ASCOM.DeviceInterface;

namespace ASCOM.Simulator
{
    [ProgId("ASCOM.Simulator.SafetyMonitor")]
    public class SafetyMonitor : SimulatorDevice, ISafetyMonitor
    {
        private static bool connected;
        private static bool safe = true;

        public SafetyMonitor() : base("SafetyMonitor")
        {
        }

        public bool Connected
        {
            get { return connected; }
            set { connected = value; }
        }

        public short InterfaceVersion
        {
            get { return 1; }
        }

        public bool IsSafe
        {
            get { return connected && safe; }
        }
    }
}
