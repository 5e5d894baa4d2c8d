// Stand-in for the ASCOM Platform's ASCOM.DriverAccess.Telescope: opens a telescope by ProgID and forwards,
// late-bound by name, each member the hub calls on it.
using System;
using ASCOM.DeviceInterface;
using ASCOM.Utilities;

namespace ASCOM.DriverAccess
{
    /// <summary>
    /// Passes each telescope member straight through to the base class's device object, with no
    /// argument checks, capability tests or state of its own. This includes the interface-typed
    /// results of AxisRates and TrackingRates. Setters such as Tracking, TargetRightAscension and
    /// UTCDate write directly to the device. Choose opens the Chooser filtered to the Telescope
    /// device type with progId preselected and returns whatever the Chooser returns.
    /// </summary>
    public class Telescope : AscomDriver
    {
        public Telescope(string progId) : base(progId)
        {
        }

        /// <summary>
        /// Opens the Chooser listing the telescope drivers, progId selected; returns the chosen
        /// ProgID, or "" on Cancel.
        /// </summary>
        public static string Choose(string progId)
        {
            using (Chooser chooser = new Chooser { DeviceType = "Telescope" })
            {
                return chooser.Choose(progId);
            }
        }

        public void AbortSlew()
        {
            device.AbortSlew();
        }

        public IAxisRates AxisRates(TelescopeAxes axis)
        {
            return device.AxisRates(axis);
        }

        public bool CanMoveAxis(TelescopeAxes axis)
        {
            return device.CanMoveAxis(axis);
        }

        public PierSide DestinationSideOfPier(double rightAscension, double declination)
        {
            return device.DestinationSideOfPier(rightAscension, declination);
        }

        public void FindHome()
        {
            device.FindHome();
        }

        public void MoveAxis(TelescopeAxes axis, double rate)
        {
            device.MoveAxis(axis, rate);
        }

        public void Park()
        {
            device.Park();
        }

        public void PulseGuide(GuideDirections direction, int duration)
        {
            device.PulseGuide(direction, duration);
        }

        public void SetPark()
        {
            device.SetPark();
        }

        public void SlewToAltAz(double azimuth, double altitude)
        {
            device.SlewToAltAz(azimuth, altitude);
        }

        public void SlewToAltAzAsync(double azimuth, double altitude)
        {
            device.SlewToAltAzAsync(azimuth, altitude);
        }

        public void SlewToCoordinates(double rightAscension, double declination)
        {
            device.SlewToCoordinates(rightAscension, declination);
        }

        public void SlewToCoordinatesAsync(double rightAscension, double declination)
        {
            device.SlewToCoordinatesAsync(rightAscension, declination);
        }

        public void SlewToTarget()
        {
            device.SlewToTarget();
        }

        public void SlewToTargetAsync()
        {
            device.SlewToTargetAsync();
        }

        public void SyncToAltAz(double azimuth, double altitude)
        {
            device.SyncToAltAz(azimuth, altitude);
        }

        public void SyncToCoordinates(double rightAscension, double declination)
        {
            device.SyncToCoordinates(rightAscension, declination);
        }

        public void SyncToTarget()
        {
            device.SyncToTarget();
        }

        public void Unpark()
        {
            device.Unpark();
        }

        public AlignmentModes AlignmentMode
        {
            get { return device.AlignmentMode; }
        }

        public double Altitude
        {
            get { return device.Altitude; }
        }

        public double ApertureArea
        {
            get { return device.ApertureArea; }
        }

        public double ApertureDiameter
        {
            get { return device.ApertureDiameter; }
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

        public bool CanPulseGuide
        {
            get { return device.CanPulseGuide; }
        }

        public bool CanSetDeclinationRate
        {
            get { return device.CanSetDeclinationRate; }
        }

        public bool CanSetGuideRates
        {
            get { return device.CanSetGuideRates; }
        }

        public bool CanSetPark
        {
            get { return device.CanSetPark; }
        }

        public bool CanSetPierSide
        {
            get { return device.CanSetPierSide; }
        }

        public bool CanSetRightAscensionRate
        {
            get { return device.CanSetRightAscensionRate; }
        }

        public bool CanSetTracking
        {
            get { return device.CanSetTracking; }
        }

        public bool CanSlew
        {
            get { return device.CanSlew; }
        }

        public bool CanSlewAltAz
        {
            get { return device.CanSlewAltAz; }
        }

        public bool CanSlewAltAzAsync
        {
            get { return device.CanSlewAltAzAsync; }
        }

        public bool CanSlewAsync
        {
            get { return device.CanSlewAsync; }
        }

        public bool CanSync
        {
            get { return device.CanSync; }
        }

        public bool CanSyncAltAz
        {
            get { return device.CanSyncAltAz; }
        }

        public bool CanUnpark
        {
            get { return device.CanUnpark; }
        }

        public double Declination
        {
            get { return device.Declination; }
        }

        public double DeclinationRate
        {
            get { return device.DeclinationRate; }
            set { device.DeclinationRate = value; }
        }

        public bool DoesRefraction
        {
            get { return device.DoesRefraction; }
            set { device.DoesRefraction = value; }
        }

        public EquatorialCoordinateType EquatorialSystem
        {
            get { return device.EquatorialSystem; }
        }

        public double FocalLength
        {
            get { return device.FocalLength; }
        }

        public double GuideRateDeclination
        {
            get { return device.GuideRateDeclination; }
            set { device.GuideRateDeclination = value; }
        }

        public double GuideRateRightAscension
        {
            get { return device.GuideRateRightAscension; }
            set { device.GuideRateRightAscension = value; }
        }

        public bool IsPulseGuiding
        {
            get { return device.IsPulseGuiding; }
        }

        public double RightAscension
        {
            get { return device.RightAscension; }
        }

        public double RightAscensionRate
        {
            get { return device.RightAscensionRate; }
            set { device.RightAscensionRate = value; }
        }

        public PierSide SideOfPier
        {
            get { return device.SideOfPier; }
            set { device.SideOfPier = value; }
        }

        public double SiderealTime
        {
            get { return device.SiderealTime; }
        }

        public double SiteElevation
        {
            get { return device.SiteElevation; }
            set { device.SiteElevation = value; }
        }

        public double SiteLatitude
        {
            get { return device.SiteLatitude; }
            set { device.SiteLatitude = value; }
        }

        public double SiteLongitude
        {
            get { return device.SiteLongitude; }
            set { device.SiteLongitude = value; }
        }

        public bool Slewing
        {
            get { return device.Slewing; }
        }

        public short SlewSettleTime
        {
            get { return device.SlewSettleTime; }
            set { device.SlewSettleTime = value; }
        }

        public double TargetDeclination
        {
            get { return device.TargetDeclination; }
            set { device.TargetDeclination = value; }
        }

        public double TargetRightAscension
        {
            get { return device.TargetRightAscension; }
            set { device.TargetRightAscension = value; }
        }

        public bool Tracking
        {
            get { return device.Tracking; }
            set { device.Tracking = value; }
        }

        public DriveRates TrackingRate
        {
            get { return device.TrackingRate; }
            set { device.TrackingRate = value; }
        }

        public ITrackingRates TrackingRates
        {
            get { return device.TrackingRates; }
        }

        public DateTime UTCDate
        {
            get { return device.UTCDate; }
            set { device.UTCDate = value; }
        }
    }
}
