// Stand-in for the ASCOM Platform's ASCOM.DeviceInterface.IFocuserV2: the members of a focuser (interface version 2)
// that the served classes implement and the hub forwards, with their signatures.
using System.Collections;

namespace ASCOM.DeviceInterface
{
    public interface IFocuserV2
    {
        void SetupDialog();
        string Action(string actionName, string actionParameters);
        void CommandBlind(string command, bool raw);
        bool CommandBool(string command, bool raw);
        string CommandString(string command, bool raw);
        void Dispose();
        bool Connected { get; set; }
        string Description { get; }
        string DriverInfo { get; }
        string DriverVersion { get; }
        short InterfaceVersion { get; }
        string Name { get; }
        ArrayList SupportedActions { get; }
        bool Absolute { get; }
        void Halt();
        bool IsMoving { get; }
        bool Link { get; set; }
        int MaxIncrement { get; }
        int MaxStep { get; }
        void Move(int Position);
        int Position { get; }
        double StepSize { get; }
        bool TempComp { get; set; }
        bool TempCompAvailable { get; }
        double Temperature { get; }
    }
}
