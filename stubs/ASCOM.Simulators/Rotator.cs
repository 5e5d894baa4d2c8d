// Stand-in for the ASCOM Platform's rotator simulator (ProgID ASCOM.Simulator.Rotator): a mechanical
// angle and a sync offset kept for every client; a move completes at once.
using System;
using System.Runtime.InteropServices;
using ASCOM.DeviceInterface;

namespace ASCOM.Simulator
{
    [ProgId("ASCOM.Simulator.Rotator")]
    public class Rotator : SimulatorDevice, IRotatorV3
    {
        private static bool connected;
        private static float mechanical;
        private static float syncOffset;
        private static bool reverse;

        public Rotator() : base("Rotator")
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

        public bool CanReverse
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

        public float MechanicalPosition
        {
            get { return mechanical; }
        }

        /// <summary>
        /// Moves by position degrees from the current sky position.
        /// </summary>
        public void Move(float position)
        {
            MoveAbsolute(Normalize(Position + position));
        }

        public void MoveAbsolute(float position)
        {
            CheckAngle(position);
            mechanical = Normalize(position - syncOffset);
        }

        public void MoveMechanical(float Position)
        {
            CheckAngle(Position);
            mechanical = Position;
        }

        public float Position
        {
            get { return Normalize(mechanical + syncOffset); }
        }

        public bool Reverse
        {
            get { return reverse; }
            set { reverse = value; }
        }

        public float StepSize
        {
            get { return 0.1f; }
        }

        /// <summary>
        /// Every move completes at once, so the target is where the rotator is.
        /// </summary>
        public float TargetPosition
        {
            get { return Position; }
        }

        public void Sync(float Position)
        {
            CheckAngle(Position);
            syncOffset = Position - mechanical;
        }

        private static void CheckAngle(float value)
        {
            if (value < 0f || value >= 360f)
                throw new ArgumentOutOfRangeException("Position", value, "The angle is 0 to 360 degrees.");
        }

        private static float Normalize(float value)
        {
            value %= 360f;
            return value < 0f ? value + 360f : value;
        }
    }
}
