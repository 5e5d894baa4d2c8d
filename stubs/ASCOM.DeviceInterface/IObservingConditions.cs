// Stand-in for the ASCOM Platform's ASCOM.DeviceInterface.IObservingConditions: the members of a observing conditions (weather) device
// that the served classes implement and the hub forwards, with their signatures.
using System.Collections;

namespace ASCOM.DeviceInterface
{
    public interface IObservingConditions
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
        double AveragePeriod { get; set; }
        double CloudCover { get; }
        double DewPoint { get; }
        double Humidity { get; }
        double Pressure { get; }
        double RainRate { get; }
        void Refresh();
        string SensorDescription(string PropertyName);
        double SkyBrightness { get; }
        double SkyQuality { get; }
        double StarFWHM { get; }
        double SkyTemperature { get; }
        double Temperature { get; }
        double TimeSinceLastUpdate(string PropertyName);
        double WindDirection { get; }
        double WindGust { get; }
        double WindSpeed { get; }
    }
}
