// Stand-in for the ASCOM Platform's ASCOM.DriverAccess.Focuser: opens a focuser by ProgID and forwards,
// late-bound by name, each member the hub calls on it.
using ASCOM.Utilities;

namespace ASCOM.DriverAccess
{
    public class Focuser : AscomDriver
    {
        public Focuser(string progId) : base(progId)
        {
        }

        /// <summary>
        /// Opens the Chooser listing the focuser drivers, progId selected; returns the chosen
        /// ProgID, or "" on Cancel.
        /// </summary>
        public static string Choose(string progId)
        {
            using (Chooser chooser = new Chooser { DeviceType = "Focuser" })
            {
                return chooser.Choose(progId);
            }
        }

        public bool Absolute
        {
            get { return device.Absolute; }
        }

        public void Halt()
        {
            device.Halt();
        }

        public bool IsMoving
        {
            get { return device.IsMoving; }
        }

        public int MaxIncrement
        {
            get { return device.MaxIncrement; }
        }

        public int MaxStep
        {
            get { return device.MaxStep; }
        }

        public void Move(int Position)
        {
            device.Move(Position);
        }

        public int Position
        {
            get { return device.Position; }
        }

        public double StepSize
        {
            get { return device.StepSize; }
        }

        public bool TempComp
        {
            get { return device.TempComp; }
            set { device.TempComp = value; }
        }

        public bool TempCompAvailable
        {
            get { return device.TempCompAvailable; }
        }

        public double Temperature
        {
            get { return device.Temperature; }
        }
    }
}
