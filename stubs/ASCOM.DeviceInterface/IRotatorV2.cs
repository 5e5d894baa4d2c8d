// Stand-in for the ASCOM Platform's ASCOM.DeviceInterface.IRotatorV2: the members of a rotator (interface version 2)
// that the served classes implement and the hub forwards, with their signatures.
using System.Collections;

namespace ASCOM.DeviceInterface
{
    public interface IRotatorV2
    {
        void SetupDialog();
        string Action(string actionName, string actionParameters);
        void CommandBlind(string command, bool raw);
        bool CommandBool(string command, bool raw);
        string CommandString(string command, bool raw);
        void Dispose();
        void Halt();
        void Move(float position);
        void MoveAbsolute(float position);
        bool Connected { get; set; }
        string Description { get; }
        string DriverInfo { get; }
        string DriverVersion { get; }
        short InterfaceVersion { get; }
        string Name { get; }
        ArrayList SupportedActions { get; }
        bool CanReverse { get; }
        bool IsMoving { get; }
        float Position { get; }
        bool Reverse { get; set; }
        float StepSize { get; }
        float TargetPosition { get; }
    }
}
