// Stand-in for the ASCOM Platform's ASCOM.DeviceInterface.IDomeV2: the members of a dome
// that the served classes implement and the hub forwards, with their signatures.
using System.Collections;

namespace ASCOM.DeviceInterface
{
    public interface IDomeV2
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
        void AbortSlew();
        double Altitude { get; }
        bool AtHome { get; }
        bool AtPark { get; }
        double Azimuth { get; }
        bool CanFindHome { get; }
        bool CanPark { get; }
        bool CanSetAltitude { get; }
        bool CanSetAzimuth { get; }
        bool CanSetPark { get; }
        bool CanSetShutter { get; }
        bool CanSlave { get; }
        bool CanSyncAzimuth { get; }
        void CloseShutter();
        void FindHome();
        void OpenShutter();
        void Park();
        void SetPark();
        ShutterState ShutterStatus { get; }
        bool Slaved { get; set; }
        void SlewToAltitude(double Altitude);
        void SlewToAzimuth(double Azimuth);
        bool Slewing { get; }
        void SyncToAzimuth(double Azimuth);
    }
}
