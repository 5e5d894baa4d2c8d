// Stand-in for the ASCOM Platform's observing conditions simulator (ProgID
// ASCOM.Simulator.ObservingConditions): fixed sensor readings kept for every client; the dew point is
// worked out from temperature and humidity, and Refresh marks the readings as new.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ASCOM.DeviceInterface;

namespace ASCOM.Simulator
{
    [ProgId("ASCOM.Simulator.ObservingConditions")]
    public class ObservingConditions : SimulatorDevice, IObservingConditions
    {
        private static readonly List<string> sensors = new List<string>
        {
            "CloudCover", "DewPoint", "Humidity", "Pressure", "RainRate", "SkyBrightness", "SkyQuality",
            "StarFWHM", "SkyTemperature", "Temperature", "WindDirection", "WindGust", "WindSpeed"
        };
        private static bool connected;
        private static double averagePeriod;
        private static DateTime lastUpdate = DateTime.UtcNow;
        private static readonly double cloudCover = 10.0;
        private static readonly double humidity = 65.0;
        private static readonly double pressure = 1013.25;
        private static readonly double rainRate = 0.0;
        private static readonly double skyBrightness = 0.5;
        private static readonly double skyQuality = 21.0;
        private static readonly double starFWHM = 2.5;
        private static readonly double skyTemperature = -20.0;
        private static readonly double temperature = 12.0;
        private static readonly double windDirection = 270.0;
        private static readonly double windGust = 4.0;
        private static readonly double windSpeed = 2.5;

        public ObservingConditions() : base("ObservingConditions")
        {
        }

        public bool Connected
        {
            get { return connected; }
            set { connected = value; }
        }

        public short InterfaceVersion
        {
            get { return 1; }
        }

        public double AveragePeriod
        {
            get { return averagePeriod; }
            set
            {
                // This stub stores any non-negative period even though none of its readings is
                // averaged, whereas the ASCOM interface has a driver without averaging accept only
                // 0 and throw InvalidValueException for any other value.
                if (value < 0.0)
                    throw new ArgumentOutOfRangeException("AveragePeriod", value, "The average period is not negative.");
                averagePeriod = value;
            }
        }

        public double CloudCover
        {
            get { return cloudCover; }
        }

        /// <summary>
        /// From temperature and humidity by the Magnus formula.
        /// </summary>
        public double DewPoint
        {
            get
            {
                double gamma = Math.Log(humidity / 100.0) + 17.62 * temperature / (243.12 + temperature);
                return 243.12 * gamma / (17.62 - gamma);
            }
        }

        public double Humidity
        {
            get { return humidity; }
        }

        public double Pressure
        {
            get { return pressure; }
        }

        public double RainRate
        {
            get { return rainRate; }
        }

        public void Refresh()
        {
            lastUpdate = DateTime.UtcNow;
        }

        public string SensorDescription(string PropertyName)
        {
            CheckSensor(PropertyName);
            return "Stand-in " + PropertyName + " sensor";
        }

        public double SkyBrightness
        {
            get { return skyBrightness; }
        }

        public double SkyQuality
        {
            get { return skyQuality; }
        }

        public double StarFWHM
        {
            get { return starFWHM; }
        }

        public double SkyTemperature
        {
            get { return skyTemperature; }
        }

        public double Temperature
        {
            get { return temperature; }
        }

        /// <summary>
        /// Seconds since the last Refresh, for one sensor or ("") for the device.
        /// </summary>
        public double TimeSinceLastUpdate(string PropertyName)
        {
            if (!string.IsNullOrEmpty(PropertyName))
                CheckSensor(PropertyName);
            return (DateTime.UtcNow - lastUpdate).TotalSeconds;
        }

        public double WindDirection
        {
            get { return windDirection; }
        }

        public double WindGust
        {
            get { return windGust; }
        }

        public double WindSpeed
        {
            get { return windSpeed; }
        }

        private static void CheckSensor(string name)
        {
            // An unknown sensor name raises ArgumentException in this stub, whereas the ASCOM
            // interface specifies InvalidValueException.
            if (!sensors.Contains(name))
                throw new ArgumentException("There is no sensor '" + name + "'.", "PropertyName");
        }
    }
}
