// Stand-in for the ASCOM Platform's telescope simulator (ProgID ScopeSim.Telescope): a German
// equatorial mount whose pointing, site and settings are kept for every client. Slews, syncs and
// guide pulses complete at once; equatorial and horizon positions are converted with the local
// sidereal time at the moment of the move.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using ASCOM.DeviceInterface;

namespace ASCOM.Simulator
{
    [ProgId("ScopeSim.Telescope")]
    public class Telescope : SimulatorDevice, ITelescopeV3
    {
        private const double maxAxisRate = 5.0;
        private static bool connected;
        private static double rightAscension;
        private static double declination;
        private static double altitude;
        private static double azimuth;
        private static double targetRightAscension = double.NaN;
        private static double targetDeclination = double.NaN;
        private static double parkAltitude = 0.0;
        private static double parkAzimuth = 180.0;
        private static bool atHome;
        private static bool atPark;
        private static bool tracking;
        private static DriveRates trackingRate = DriveRates.driveSidereal;
        private static double rightAscensionRate;
        private static double declinationRate;
        private static double guideRateRightAscension = 15.041 / 3600.0 / 2.0;
        private static double guideRateDeclination = 15.041 / 3600.0 / 2.0;
        private static bool doesRefraction;
        private static PierSide sideOfPier = PierSide.pierEast;
        private static double siteElevation = 100.0;
        private static double siteLatitude = 51.0;
        private static double siteLongitude = 0.0;
        private static short slewSettleTime;
        private static TimeSpan clockOffset = TimeSpan.Zero;
        private static readonly double[] axisMotion = new double[3];

        /// <summary>
        /// The mount starts unparked, pointing at its park position.
        /// </summary>
        static Telescope()
        {
            SetAltAz(parkAltitude, parkAzimuth);
        }

        public Telescope() : base("Telescope")
        {
        }

        /// <summary>
        /// This stub stores the flag and no member checks it, while ASCOM drivers throw
        /// ASCOM.NotConnectedException when a member is used while disconnected.
        /// </summary>
        public bool Connected
        {
            get { return connected; }
            set { connected = value; }
        }

        public short InterfaceVersion
        {
            get { return 3; }
        }

        public void AbortSlew()
        {
            CheckNotParked();
            for (int i = 0; i < axisMotion.Length; i++)
                axisMotion[i] = 0.0;
        }

        public IAxisRates AxisRates(TelescopeAxes axis)
        {
            return new AxisRates(axis == TelescopeAxes.axisTertiary ? new Rate[0] : new[] { new Rate(0.0, maxAxisRate) });
        }

        public bool CanMoveAxis(TelescopeAxes axis)
        {
            return axis != TelescopeAxes.axisTertiary;
        }

        public PierSide DestinationSideOfPier(double rightAscension, double declination)
        {
            return PierSideFor(rightAscension);
        }

        public void FindHome()
        {
            CheckNotParked();
            SetAltAz(0.0, 0.0);
            atHome = true;
        }

        /// <summary>
        /// Sets axis moving at rate (degrees per second); with no timing the position does not
        /// change, and the mount reports Slewing while any axis is moving.
        /// </summary>
        public void MoveAxis(TelescopeAxes axis, double rate)
        {
            CheckNotParked();
            if (!CanMoveAxis(axis))
                throw new NotSupportedException("The mount cannot move axis " + axis + ".");
            if (Math.Abs(rate) > maxAxisRate)
                throw new ArgumentOutOfRangeException("rate", rate, "The axis moves at up to " + maxAxisRate + " degrees per second.");
            axisMotion[(int)axis] = rate;
        }

        public void Park()
        {
            SetAltAz(parkAltitude, parkAzimuth);
            atPark = true;
        }

        /// <summary>
        /// Moves the pointing by the guide rate times the duration, at once.
        /// </summary>
        public void PulseGuide(GuideDirections direction, int duration)
        {
            CheckNotParked();
            double seconds = duration / 1000.0;
            switch (direction)
            {
                case GuideDirections.guideNorth:
                    SetEquatorial(rightAscension, declination + guideRateDeclination * seconds);
                    break;
                case GuideDirections.guideSouth:
                    SetEquatorial(rightAscension, declination - guideRateDeclination * seconds);
                    break;
                case GuideDirections.guideEast:
                    SetEquatorial(rightAscension + guideRateRightAscension * seconds / 15.0, declination);
                    break;
                case GuideDirections.guideWest:
                    SetEquatorial(rightAscension - guideRateRightAscension * seconds / 15.0, declination);
                    break;
            }
        }

        public void SetPark()
        {
            parkAltitude = altitude;
            parkAzimuth = azimuth;
        }

        public void SlewToAltAz(double azimuth, double altitude)
        {
            // Tracking is not checked here, while the ASCOM telescope interface requires
            // SlewToAltAz to throw when Tracking is true.
            CheckNotParked();
            CheckAltAz(azimuth, altitude);
            SetAltAz(altitude, azimuth);
        }

        public void SlewToAltAzAsync(double azimuth, double altitude)
        {
            SlewToAltAz(azimuth, altitude);
        }

        public void SlewToCoordinates(double rightAscension, double declination)
        {
            // Tracking is not checked here, while the ASCOM telescope interface requires a slew to
            // coordinates to throw when Tracking is false.
            CheckNotParked();
            TargetRightAscension = rightAscension;
            TargetDeclination = declination;
            SetEquatorial(rightAscension, declination);
        }

        public void SlewToCoordinatesAsync(double rightAscension, double declination)
        {
            SlewToCoordinates(rightAscension, declination);
        }

        public void SlewToTarget()
        {
            SlewToCoordinates(TargetRightAscension, TargetDeclination);
        }

        public void SlewToTargetAsync()
        {
            SlewToTarget();
        }

        public void SyncToAltAz(double azimuth, double altitude)
        {
            CheckNotParked();
            CheckAltAz(azimuth, altitude);
            SetAltAz(altitude, azimuth);
        }

        public void SyncToCoordinates(double rightAscension, double declination)
        {
            CheckNotParked();
            TargetRightAscension = rightAscension;
            TargetDeclination = declination;
            SetEquatorial(rightAscension, declination);
        }

        public void SyncToTarget()
        {
            SyncToCoordinates(TargetRightAscension, TargetDeclination);
        }

        public void Unpark()
        {
            atPark = false;
        }

        public AlignmentModes AlignmentMode
        {
            get { return AlignmentModes.algGermanPolar; }
        }

        public double Altitude
        {
            get { return altitude; }
        }

        public double ApertureArea
        {
            get { return Math.PI * ApertureDiameter * ApertureDiameter / 4.0; }
        }

        public double ApertureDiameter
        {
            get { return 0.2; }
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

        public bool CanPulseGuide
        {
            get { return true; }
        }

        public bool CanSetDeclinationRate
        {
            get { return true; }
        }

        public bool CanSetGuideRates
        {
            get { return true; }
        }

        public bool CanSetPark
        {
            get { return true; }
        }

        public bool CanSetPierSide
        {
            get { return true; }
        }

        public bool CanSetRightAscensionRate
        {
            get { return true; }
        }

        public bool CanSetTracking
        {
            get { return true; }
        }

        public bool CanSlew
        {
            get { return true; }
        }

        public bool CanSlewAltAz
        {
            get { return true; }
        }

        public bool CanSlewAltAzAsync
        {
            get { return true; }
        }

        public bool CanSlewAsync
        {
            get { return true; }
        }

        public bool CanSync
        {
            get { return true; }
        }

        public bool CanSyncAltAz
        {
            get { return true; }
        }

        public bool CanUnpark
        {
            get { return true; }
        }

        public double Declination
        {
            get { return declination; }
        }

        public double DeclinationRate
        {
            get { return declinationRate; }
            set { declinationRate = value; }
        }

        public bool DoesRefraction
        {
            get { return doesRefraction; }
            set { doesRefraction = value; }
        }

        public EquatorialCoordinateType EquatorialSystem
        {
            get { return EquatorialCoordinateType.equTopocentric; }
        }

        public double FocalLength
        {
            get { return 1.0; }
        }

        public double GuideRateDeclination
        {
            get { return guideRateDeclination; }
            set { guideRateDeclination = value; }
        }

        public double GuideRateRightAscension
        {
            get { return guideRateRightAscension; }
            set { guideRateRightAscension = value; }
        }

        public bool IsPulseGuiding
        {
            get { return false; }
        }

        public double RightAscension
        {
            get { return rightAscension; }
        }

        public double RightAscensionRate
        {
            get { return rightAscensionRate; }
            set { rightAscensionRate = value; }
        }

        public PierSide SideOfPier
        {
            get { return sideOfPier; }
            // The setter only stores the value in this stub, while in the ASCOM telescope
            // interface setting SideOfPier makes the mount flip to that side.
            set { sideOfPier = value; }
        }

        /// <summary>
        /// The local apparent sidereal time in hours, from UTCDate and SiteLongitude.
        /// </summary>
        public double SiderealTime
        {
            get { return LocalSiderealTime(); }
        }

        public double SiteElevation
        {
            get { return siteElevation; }
            set
            {
                if (value < -300.0 || value > 10000.0)
                    throw new ArgumentOutOfRangeException("SiteElevation", value, "The elevation is -300 to 10000 metres.");
                siteElevation = value;
            }
        }

        public double SiteLatitude
        {
            get { return siteLatitude; }
            set
            {
                if (value < -90.0 || value > 90.0)
                    throw new ArgumentOutOfRangeException("SiteLatitude", value, "The latitude is -90 to 90 degrees.");
                siteLatitude = value;
            }
        }

        public double SiteLongitude
        {
            get { return siteLongitude; }
            set
            {
                if (value < -180.0 || value > 180.0)
                    throw new ArgumentOutOfRangeException("SiteLongitude", value, "The longitude is -180 to 180 degrees.");
                siteLongitude = value;
            }
        }

        public bool Slewing
        {
            get { return axisMotion[0] != 0.0 || axisMotion[1] != 0.0 || axisMotion[2] != 0.0; }
        }

        public short SlewSettleTime
        {
            get { return slewSettleTime; }
            set
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException("SlewSettleTime", value, "The settle time is not negative.");
                slewSettleTime = value;
            }
        }

        public double TargetDeclination
        {
            get
            {
                if (double.IsNaN(targetDeclination))
                    throw new InvalidOperationException("No target declination has been set.");
                return targetDeclination;
            }
            set
            {
                if (value < -90.0 || value > 90.0)
                    throw new ArgumentOutOfRangeException("TargetDeclination", value, "The declination is -90 to 90 degrees.");
                targetDeclination = value;
            }
        }

        public double TargetRightAscension
        {
            get
            {
                if (double.IsNaN(targetRightAscension))
                    throw new InvalidOperationException("No target right ascension has been set.");
                return targetRightAscension;
            }
            set
            {
                if (value < 0.0 || value >= 24.0)
                    throw new ArgumentOutOfRangeException("TargetRightAscension", value, "The right ascension is 0 to 24 hours.");
                targetRightAscension = value;
            }
        }

        public bool Tracking
        {
            get { return tracking; }
            set { tracking = value; }
        }

        public DriveRates TrackingRate
        {
            get { return trackingRate; }
            set { trackingRate = value; }
        }

        public ITrackingRates TrackingRates
        {
            get { return new TrackingRates(); }
        }

        /// <summary>
        /// The mount's clock: setting it keeps its difference from the computer's clock.
        /// </summary>
        public DateTime UTCDate
        {
            get { return DateTime.UtcNow + clockOffset; }
            set { clockOffset = value.ToUniversalTime() - DateTime.UtcNow; }
        }

        private static void CheckNotParked()
        {
            if (atPark)
                throw new InvalidOperationException("The telescope is parked.");
        }

        private static void CheckAltAz(double azimuth, double altitude)
        {
            if (azimuth < 0.0 || azimuth >= 360.0)
                throw new ArgumentOutOfRangeException("azimuth", azimuth, "The azimuth is 0 to 360 degrees.");
            if (altitude < -90.0 || altitude > 90.0)
                throw new ArgumentOutOfRangeException("altitude", altitude, "The altitude is -90 to 90 degrees.");
        }

        /// <summary>
        /// Points at rightAscension (hours), declination (degrees); the horizon position follows.
        /// </summary>
        private static void SetEquatorial(double ra, double dec)
        {
            rightAscension = Range(ra, 24.0);
            declination = Math.Max(-90.0, Math.Min(90.0, dec));
            double hourAngle = Radians((LocalSiderealTime() - rightAscension) * 15.0);
            double lat = Radians(siteLatitude);
            double d = Radians(declination);
            double sinAlt = Math.Sin(d) * Math.Sin(lat) + Math.Cos(d) * Math.Cos(lat) * Math.Cos(hourAngle);
            altitude = Degrees(Math.Asin(sinAlt));
            double az = Math.Atan2(-Math.Sin(hourAngle) * Math.Cos(d), Math.Sin(d) * Math.Cos(lat) - Math.Cos(d) * Math.Sin(lat) * Math.Cos(hourAngle));
            azimuth = Range(Degrees(az), 360.0);
            sideOfPier = PierSideFor(rightAscension);
            atHome = false;
        }

        /// <summary>
        /// Points at altitude, azimuth (degrees); the equatorial position follows.
        /// </summary>
        private static void SetAltAz(double alt, double az)
        {
            altitude = alt;
            azimuth = az;
            double lat = Radians(siteLatitude);
            double a = Radians(alt);
            double z = Radians(az);
            double sinDec = Math.Sin(a) * Math.Sin(lat) + Math.Cos(a) * Math.Cos(lat) * Math.Cos(z);
            declination = Degrees(Math.Asin(sinDec));
            double hourAngle = Math.Atan2(-Math.Sin(z) * Math.Cos(a), Math.Sin(a) * Math.Cos(lat) - Math.Cos(a) * Math.Sin(lat) * Math.Cos(z));
            rightAscension = Range(LocalSiderealTime() - Degrees(hourAngle) / 15.0, 24.0);
            sideOfPier = PierSideFor(rightAscension);
            atHome = false;
        }

        private static double LocalSiderealTime()
        {
            double days = (DateTime.UtcNow + clockOffset - new DateTime(2000, 1, 1, 12, 0, 0, DateTimeKind.Utc)).TotalDays;
            return Range(18.697374558 + 24.06570982441908 * days + siteLongitude / 15.0, 24.0);
        }

        /// <summary>
        /// East of the meridian the mount stands on the west side of the pier, and the other way round.
        /// </summary>
        private static PierSide PierSideFor(double ra)
        {
            return Range(LocalSiderealTime() - ra, 24.0) >= 12.0 ? PierSide.pierWest : PierSide.pierEast;
        }

        private static double Range(double value, double period)
        {
            value %= period;
            return value < 0.0 ? value + period : value;
        }

        private static double Radians(double degrees)
        {
            return degrees * Math.PI / 180.0;
        }

        private static double Degrees(double radians)
        {
            return radians * 180.0 / Math.PI;
        }
    }

    /// <summary>
    /// A range of rates, in degrees per second, at which a telescope axis can move.
    /// </summary>
    public class Rate : IRate
    {
        public Rate(double minimum, double maximum)
        {
            Minimum = minimum;
            Maximum = maximum;
        }

        public double Maximum { get; set; }

        public double Minimum { get; set; }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// The rates of one telescope axis; the indexer is one-based.
    /// </summary>
    public class AxisRates : IAxisRates, IEnumerable
    {
        private readonly Rate[] rates;

        public AxisRates(Rate[] rates)
        {
            this.rates = rates;
        }

        public int Count
        {
            get { return rates.Length; }
        }

        public IRate this[int index]
        {
            get { return rates[index - 1]; }
        }

        public IEnumerator GetEnumerator()
        {
            return rates.GetEnumerator();
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// The tracking rates the telescope supports, all four; the indexer is one-based.
    /// </summary>
    public class TrackingRates : ITrackingRates, IEnumerable
    {
        private readonly DriveRates[] rates = { DriveRates.driveSidereal, DriveRates.driveLunar, DriveRates.driveSolar, DriveRates.driveKing };

        public int Count
        {
            get { return rates.Length; }
        }

        public DriveRates this[int index]
        {
            get { return rates[index - 1]; }
        }

        public IEnumerator GetEnumerator()
        {
            return rates.GetEnumerator();
        }

        public void Dispose()
        {
        }
    }
}
