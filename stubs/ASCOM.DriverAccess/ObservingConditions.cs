// Stand-in for the ASCOM Platform's ASCOM.DriverAccess.ObservingConditions: opens a observing conditions by ProgID and forwards,
// late-bound by name, each member the hub calls on it.
using ASCOM.Utilities;

namespace ASCOM.DriverAccess
{
    /// <summary>
    /// Forwards each observing conditions reading, Refresh and the per-sensor queries straight to
    /// the base class's device object with no checks of its own; Choose shows the Chooser for this
    /// device type.
    /// </summary>
    public class ObservingConditions : AscomDriver
    {
        public ObservingConditions(string progId) : base(progId)
        {
        }

        /// <summary>
        /// Opens the Chooser listing the observing conditions drivers, progId selected; returns the chosen
        /// ProgID, or "" on Cancel.
        /// </summary>
        public static string Choose(string progId)
        {
            using (Chooser chooser = new Chooser { DeviceType = "ObservingConditions" })
            {
                return chooser.Choose(progId);
            }
        }

        public double AveragePeriod
        {
            get { return device.AveragePeriod; }
            set { device.AveragePeriod = value; }
        }

        public double CloudCover
        {
            get { return device.CloudCover; }
        }

        public double DewPoint
        {
            get { return device.DewPoint; }
        }

        public double Humidity
        {
            get { return device.Humidity; }
        }

        public double Pressure
        {
            get { return device.Pressure; }
        }

        public double RainRate
        {
            get { return device.RainRate; }
        }

        public void Refresh()
        {
            device.Refresh();
        }

        public string SensorDescription(string PropertyName)
        {
            return device.SensorDescription(PropertyName);
        }

        public double SkyBrightness
        {
            get { return device.SkyBrightness; }
        }

        public double SkyQuality
        {
            get { return device.SkyQuality; }
        }

        public double StarFWHM
        {
            get { return device.StarFWHM; }
        }

        public double SkyTemperature
        {
            get { return device.SkyTemperature; }
        }

        public double Temperature
        {
            get { return device.Temperature; }
        }

        public double TimeSinceLastUpdate(string PropertyName)
        {
            return device.TimeSinceLastUpdate(PropertyName);
        }

        public double WindDirection
        {
            get { return device.WindDirection; }
        }

        public double WindGust
        {
            get { return device.WindGust; }
        }

        public double WindSpeed
        {
            get { return device.WindSpeed; }
        }
    }
}
