// Stand-in for the ASCOM Platform's ASCOM.DriverAccess.Dome: opens a dome by ProgID and forwards,
// late-bound by name, each member the hub calls on it.
using ASCOM.DeviceInterface;
using ASCOM.Utilities;

namespace ASCOM.DriverAccess
{
    /// <summary>
    /// Wraps a dome driver by forwarding each property and method straight to the device object
    /// held by the base class, adding no argument checks or state of its own; Choose opens the
    /// Chooser for the Dome device type with progId preselected.
    /// </summary>
    public class Dome : AscomDriver
    {
        public Dome(string progId) : base(progId)
        {
        }

        /// <summary>
        /// Opens the Chooser listing the dome drivers, progId selected; returns the chosen
        /// ProgID, or "" on Cancel.
        /// </summary>
        public static string Choose(string progId)
        {
            using (Chooser chooser = new Chooser { DeviceType = "Dome" })
            {
                return chooser.Choose(progId);
            }
        }

        public void AbortSlew()
        {
            device.AbortSlew();
        }

        public double Altitude
        {
            get { return device.Altitude; }
        }

        public bool AtHome
        {
            get { return device.AtHome; }
        }

        public bool AtPark
        {
            get { return device.AtPark; }
        }

        public double Azimuth
        {
            get { return device.Azimuth; }
        }

        public bool CanFindHome
        {
            get { return device.CanFindHome; }
        }

        public bool CanPark
        {
            get { return device.CanPark; }
        }

        public bool CanSetAltitude
        {
            get { return device.CanSetAltitude; }
        }

        public bool CanSetAzimuth
        {
            get { return device.CanSetAzimuth; }
        }

        public bool CanSetPark
        {
            get { return device.CanSetPark; }
        }

        public bool CanSetShutter
        {
            get { return device.CanSetShutter; }
        }

        public bool CanSlave
        {
            get { return device.CanSlave; }
        }

        public bool CanSyncAzimuth
        {
            get { return device.CanSyncAzimuth; }
        }

        public void CloseShutter()
        {
            device.CloseShutter();
        }

        public void FindHome()
        {
            device.FindHome();
        }

        public void OpenShutter()
        {
            device.OpenShutter();
        }

        public void Park()
        {
            device.Park();
        }

        public void SetPark()
        {
            device.SetPark();
        }

        public ShutterState ShutterStatus
        {
            get { return device.ShutterStatus; }
        }

        public bool Slaved
        {
            get { return device.Slaved; }
            set { device.Slaved = value; }
        }

        public void SlewToAltitude(double Altitude)
        {
            device.SlewToAltitude(Altitude);
        }

        public void SlewToAzimuth(double Azimuth)
        {
            device.SlewToAzimuth(Azimuth);
        }

        public bool Slewing
        {
            get { return device.Slewing; }
        }

        public void SyncToAzimuth(double Azimuth)
        {
            device.SyncToAzimuth(Azimuth);
        }
    }
}
