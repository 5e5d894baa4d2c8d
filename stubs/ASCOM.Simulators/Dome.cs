// Stand-in for the ASCOM Platform's dome simulator (ProgID ASCOM.Simulator.Dome): azimuth, shutter,
// home and park kept for every client; slews and shutter moves complete at once.
using System;
using System.Runtime.InteropServices;
using ASCOM.DeviceInterface;

namespace ASCOM.Simulator
{
    [ProgId("ASCOM.Simulator.Dome")]
    public class Dome : SimulatorDevice, IDomeV2
    {
        private const double homeAzimuth = 0.0;
        private static bool connected;
        private static double azimuth;
        private static double altitude;
        private static double parkAzimuth = 180.0;
        private static bool atHome = true;
        private static bool atPark;
        private static bool slaved;
        private static ShutterState shutter = ShutterState.shutterClosed;

        public Dome() : base("Dome")
        {
        }

        /// <summary>
        /// Connected is not checked by any member in this stub, whereas an ASCOM dome throws
        /// NotConnectedException while disconnected.
        /// </summary>
        public bool Connected
        {
            get { return connected; }
            set { connected = value; }
        }

        public short InterfaceVersion
        {
            get { return 2; }
        }

        public void AbortSlew()
        {
        }

        public double Altitude
        {
            get { return altitude; }
        }

        public bool AtHome
        {
            get { return atHome; }
        }

        public bool AtPark
        {
            get { return atPark; }
        }

        public double Azimuth
        {
            get { return azimuth; }
        }

        public bool CanFindHome
        {
            get { return true; }
        }

        public bool CanPark
        {
            get { return true; }
        }

        public bool CanSetAltitude
        {
            get { return true; }
        }

        public bool CanSetAzimuth
        {
            get { return true; }
        }

        public bool CanSetPark
        {
            get { return true; }
        }

        public bool CanSetShutter
        {
            get { return true; }
        }

        public bool CanSlave
        {
            get { return true; }
        }

        public bool CanSyncAzimuth
        {
            get { return true; }
        }

        public void CloseShutter()
        {
            shutter = ShutterState.shutterClosed;
        }

        public void FindHome()
        {
            SetAzimuth(homeAzimuth);
            atHome = true;
        }

        public void OpenShutter()
        {
            shutter = ShutterState.shutterOpen;
        }

        public void Park()
        {
            SetAzimuth(parkAzimuth);
            atPark = true;
        }

        public void SetPark()
        {
            parkAzimuth = azimuth;
        }

        public ShutterState ShutterStatus
        {
            get { return shutter; }
        }

        public bool Slaved
        {
            get { return slaved; }
            set { slaved = value; }
        }

        public void SlewToAltitude(double Altitude)
        {
            // An altitude or azimuth out of range raises ArgumentOutOfRangeException in this stub,
            // whereas the ASCOM dome interface specifies InvalidValueException.
            if (Altitude < 0.0 || Altitude > 90.0)
                throw new ArgumentOutOfRangeException("Altitude", Altitude, "The altitude is 0 to 90 degrees.");
            altitude = Altitude;
        }

        public void SlewToAzimuth(double Azimuth)
        {
            CheckAzimuth(Azimuth);
            SetAzimuth(Azimuth);
        }

        public bool Slewing
        {
            get { return false; }
        }

        public void SyncToAzimuth(double Azimuth)
        {
            CheckAzimuth(Azimuth);
            SetAzimuth(Azimuth);
        }

        private static void CheckAzimuth(double value)
        {
            if (value < 0.0 || value >= 360.0)
                throw new ArgumentOutOfRangeException("Azimuth", value, "The azimuth is 0 to 360 degrees.");
        }

        private static void SetAzimuth(double value)
        {
            azimuth = value;
            atHome = false;
            atPark = false;
        }
    }
}
