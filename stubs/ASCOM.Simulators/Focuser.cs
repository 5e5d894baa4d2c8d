// Stand-in for the ASCOM Platform's focuser simulator (ProgID ASCOM.Simulator.Focuser): an absolute
// focuser whose state is shared by every client; a move completes at once.
using System;
using System.Runtime.InteropServices;
using ASCOM.DeviceInterface;

namespace ASCOM.Simulator
{
    [ProgId("ASCOM.Simulator.Focuser")]
    public class Focuser : SimulatorDevice, IFocuserV3
    {
        private const int maxStep = 50000;
        private static bool connected;
        private static int position = 25000;
        private static bool tempComp;
        private static double temperature = 15.0;

        public Focuser() : base("Focuser")
        {
        }

        public bool Connected
        {
            get { return connected; }
            set { connected = value; }
        }

        public short InterfaceVersion
        {
            get { return 3; }
        }

        public bool Absolute
        {
            get { return true; }
        }

        public void Halt()
        {
        }

        public bool IsMoving
        {
            get { return false; }
        }

        public bool Link
        {
            get { return Connected; }
            set { Connected = value; }
        }

        public int MaxIncrement
        {
            get { return maxStep; }
        }

        public int MaxStep
        {
            get { return maxStep; }
        }

        /// <summary>
        /// Unlike the platform's simulator, which throws NotConnectedException when a member is
        /// used while not connected, this stub moves, and reports its state, whether connected or
        /// not.
        /// </summary>
        public void Move(int Position)
        {
            if (Position < 0 || Position > maxStep)
                throw new ArgumentOutOfRangeException("Position", Position, "The focuser moves from 0 to " + maxStep + ".");
            position = Position;
        }

        public int Position
        {
            get { return position; }
        }

        public double StepSize
        {
            get { return 1.0; }
        }

        public bool TempComp
        {
            get { return tempComp; }
            set { tempComp = value; }
        }

        public bool TempCompAvailable
        {
            get { return true; }
        }

        public double Temperature
        {
            get { return temperature; }
        }
    }
}
