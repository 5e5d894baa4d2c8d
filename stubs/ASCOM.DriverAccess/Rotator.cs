// Stand-in for the ASCOM Platform's ASCOM.DriverAccess.Rotator: opens a rotator by ProgID and forwards,
// late-bound by name, each member the hub calls on it.
using ASCOM.Utilities;

namespace ASCOM.DriverAccess
{
    public class Rotator : AscomDriver
    {
        public Rotator(string progId) : base(progId)
        {
        }

        /// <summary>
        /// Opens the Chooser listing the rotator drivers, progId selected; returns the chosen
        /// ProgID, or "" on Cancel.
        /// </summary>
        public static string Choose(string progId)
        {
            using (Chooser chooser = new Chooser { DeviceType = "Rotator" })
            {
                return chooser.Choose(progId);
            }
        }

        public void Halt()
        {
            device.Halt();
        }

        public void Move(float position)
        {
            device.Move(position);
        }

        public void MoveAbsolute(float position)
        {
            device.MoveAbsolute(position);
        }

        public bool CanReverse
        {
            get { return device.CanReverse; }
        }

        public bool IsMoving
        {
            get { return device.IsMoving; }
        }

        public float Position
        {
            get { return device.Position; }
        }

        public bool Reverse
        {
            get { return device.Reverse; }
            set { device.Reverse = value; }
        }

        public float StepSize
        {
            get { return device.StepSize; }
        }

        public float TargetPosition
        {
            get { return device.TargetPosition; }
        }

        public void Sync(float Position)
        {
            device.Sync(Position);
        }

        public void MoveMechanical(float Position)
        {
            device.MoveMechanical(Position);
        }

        public float MechanicalPosition
        {
            get { return device.MechanicalPosition; }
        }
    }
}
