// Stand-in for the ASCOM Platform's ASCOM.DeviceInterface.IFilterWheelV2: the members of a filter wheel
// that the served classes implement and the hub forwards, with their signatures.
using System.Collections;

namespace ASCOM.DeviceInterface
{
    public interface IFilterWheelV2
    {
        void SetupDialog();
        ArrayList SupportedActions { get; }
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
        int[] FocusOffsets { get; }
        string[] Names { get; }
        short Position { get; set; }
    }
}
