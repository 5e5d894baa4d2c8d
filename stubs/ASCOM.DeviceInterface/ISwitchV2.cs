// Stand-in for the ASCOM Platform's ASCOM.DeviceInterface.ISwitchV2: the members of a switch
// that the served classes implement and the hub forwards, with their signatures.
using System.Collections;

namespace ASCOM.DeviceInterface
{
    public interface ISwitchV2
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
        short MaxSwitch { get; }
        string GetSwitchName(short id);
        void SetSwitchName(short id, string name);
        string GetSwitchDescription(short id);
        bool CanWrite(short id);
        bool GetSwitch(short id);
        void SetSwitch(short id, bool state);
        double MaxSwitchValue(short id);
        double MinSwitchValue(short id);
        double SwitchStep(short id);
        double GetSwitchValue(short id);
        void SetSwitchValue(short id, double value);
    }
}
