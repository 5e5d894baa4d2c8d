// Stand-in for the ASCOM Platform's camera simulator (ProgID ASCOM.Simulator.Camera): a monochrome
// 800 x 600 sensor whose settings are kept for every client; an exposure completes at once and
// gives an image of NumX x NumY pixels.
using System;
using System.Collections;
using System.Globalization;
using System.Runtime.InteropServices;
using ASCOM.DeviceInterface;

namespace ASCOM.Simulator
{
    [ProgId("ASCOM.Simulator.Camera")]
    public class Camera : SimulatorDevice, ICameraV3
    {
        private const int xSize = 800;
        private const int ySize = 600;
        private const short maxBin = 4;
        private const int maxADU = 65535;
        private static bool connected;
        private static short binX = 1;
        private static short binY = 1;
        private static int numX = xSize;
        private static int numY = ySize;
        private static int startX;
        private static int startY;
        private static bool coolerOn;
        private static double setCCDTemperature = -10.0;
        private static readonly double heatSinkTemperature = 20.0;
        private static bool fastReadout;
        private static short gain;
        private static int offset;
        private static short readoutMode;
        private static double subExposureDuration = 1.0;
        private static CameraStates state = CameraStates.cameraIdle;
        private static int[,] image;
        private static double lastExposureDuration;
        private static DateTime lastExposureStart;
        private static bool exposed;

        public Camera() : base("Camera")
        {
        }

        /// <summary>
        /// Setting Connected only records the flag and no member in this stub checks it, whereas an
        /// ASCOM driver throws NotConnectedException from most members while disconnected.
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

        public void AbortExposure()
        {
            state = CameraStates.cameraIdle;
        }

        public short BayerOffsetX
        {
            get { return 0; }
        }

        public short BayerOffsetY
        {
            get { return 0; }
        }

        public short BinX
        {
            get { return binX; }
            set { binX = CheckBin(value); }
        }

        public short BinY
        {
            get { return binY; }
            set { binY = CheckBin(value); }
        }

        public double CCDTemperature
        {
            get { return coolerOn ? setCCDTemperature : heatSinkTemperature; }
        }

        public CameraStates CameraState
        {
            // CameraState never leaves cameraIdle in this stub, so a client polling for
            // cameraExposing or cameraDownload never sees either state, unlike a camera whose
            // exposure takes time.
            get { return state; }
        }

        public int CameraXSize
        {
            get { return xSize; }
        }

        public int CameraYSize
        {
            get { return ySize; }
        }

        public bool CanAbortExposure
        {
            get { return true; }
        }

        public bool CanAsymmetricBin
        {
            get { return true; }
        }

        public bool CanFastReadout
        {
            get { return true; }
        }

        public bool CanGetCoolerPower
        {
            get { return true; }
        }

        public bool CanPulseGuide
        {
            get { return true; }
        }

        public bool CanSetCCDTemperature
        {
            get { return true; }
        }

        public bool CanStopExposure
        {
            get { return true; }
        }

        public bool CoolerOn
        {
            get { return coolerOn; }
            set { coolerOn = value; }
        }

        /// <summary>
        /// The share of full cooling needed to hold SetCCDTemperature below the heat sink.
        /// </summary>
        public double CoolerPower
        {
            get { return coolerOn ? Math.Min(100.0, Math.Max(0.0, (heatSinkTemperature - setCCDTemperature) * 2.0)) : 0.0; }
        }

        public double ElectronsPerADU
        {
            get { return 1.0; }
        }

        public double ExposureMax
        {
            get { return 3600.0; }
        }

        public double ExposureMin
        {
            get { return 0.001; }
        }

        public double ExposureResolution
        {
            get { return 0.001; }
        }

        public bool FastReadout
        {
            get { return fastReadout; }
            set { fastReadout = value; }
        }

        public double FullWellCapacity
        {
            get { return maxADU * ElectronsPerADU; }
        }

        public short Gain
        {
            get { return gain; }
            set
            {
                // Gains, GainMin and GainMax all answer in this stub, whereas an ASCOM camera
                // offers either the Gains list or the GainMin to GainMax range and throws
                // PropertyNotImplementedException from the members of the other mode.
                if (value < 0 || value >= Gains.Count)
                    throw new ArgumentOutOfRangeException("Gain", value, "Gain is an index into Gains.");
                gain = value;
            }
        }

        public short GainMax
        {
            get { return (short)(Gains.Count - 1); }
        }

        public short GainMin
        {
            get { return 0; }
        }

        public ArrayList Gains
        {
            get { return new ArrayList { "Low", "Medium", "High" }; }
        }

        public bool HasShutter
        {
            get { return true; }
        }

        public double HeatSinkTemperature
        {
            get { return heatSinkTemperature; }
        }

        public object ImageArray
        {
            get
            {
                if (!exposed)
                    throw new InvalidOperationException("No image has been taken.");
                return image.Clone();
            }
        }

        public object ImageArrayVariant
        {
            get
            {
                if (!exposed)
                    throw new InvalidOperationException("No image has been taken.");
                object[,] variant = new object[image.GetLength(0), image.GetLength(1)];
                for (int x = 0; x < image.GetLength(0); x++)
                    for (int y = 0; y < image.GetLength(1); y++)
                        variant[x, y] = image[x, y];
                return variant;
            }
        }

        public bool ImageReady
        {
            get { return exposed; }
        }

        public bool IsPulseGuiding
        {
            get { return false; }
        }

        public double LastExposureDuration
        {
            get
            {
                if (!exposed)
                    throw new InvalidOperationException("No exposure has been taken.");
                return lastExposureDuration;
            }
        }

        /// <summary>
        /// The start of the last exposure, UTC, in FITS form (yyyy-MM-ddTHH:mm:ss).
        /// </summary>
        public string LastExposureStartTime
        {
            get
            {
                if (!exposed)
                    throw new InvalidOperationException("No exposure has been taken.");
                return lastExposureStart.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
            }
        }

        public int MaxADU
        {
            get { return maxADU; }
        }

        public short MaxBinX
        {
            get { return maxBin; }
        }

        public short MaxBinY
        {
            get { return maxBin; }
        }

        public int NumX
        {
            get { return numX; }
            set { numX = value; }
        }

        public int NumY
        {
            get { return numY; }
            set { numY = value; }
        }

        public int Offset
        {
            get { return offset; }
            set
            {
                if (value < OffsetMin || value > OffsetMax)
                    throw new ArgumentOutOfRangeException("Offset", value, "Offset is " + OffsetMin + " to " + OffsetMax + ".");
                offset = value;
            }
        }

        public int OffsetMax
        {
            get { return 255; }
        }

        public int OffsetMin
        {
            get { return 0; }
        }

        public ArrayList Offsets
        {
            // An ASCOM camera that sets Offset by OffsetMin and OffsetMax throws
            // PropertyNotImplementedException from Offsets, whereas this stub throws
            // NotSupportedException.
            get { throw new NotSupportedException("The camera sets Offset by value (OffsetMin to OffsetMax), not from a list."); }
        }

        public short PercentCompleted
        {
            get { return (short)(exposed ? 100 : 0); }
        }

        public double PixelSizeX
        {
            get { return 5.6; }
        }

        public double PixelSizeY
        {
            get { return 5.6; }
        }

        /// <summary>
        /// A guide pulse completes at once.
        /// </summary>
        public void PulseGuide(GuideDirections Direction, int Duration)
        {
            if (Duration < 0)
                throw new ArgumentOutOfRangeException("Duration", Duration, "The duration is not negative.");
        }

        public short ReadoutMode
        {
            get { return readoutMode; }
            set
            {
                if (value < 0 || value >= ReadoutModes.Count)
                    throw new ArgumentOutOfRangeException("ReadoutMode", value, "ReadoutMode is an index into ReadoutModes.");
                readoutMode = value;
            }
        }

        public ArrayList ReadoutModes
        {
            get { return new ArrayList { "Normal", "Fast" }; }
        }

        public string SensorName
        {
            get { return "Stand-in 800x600 monochrome sensor"; }
        }

        public SensorType SensorType
        {
            get { return SensorType.Monochrome; }
        }

        public double SetCCDTemperature
        {
            get { return setCCDTemperature; }
            set
            {
                if (value < -50.0 || value > heatSinkTemperature)
                    throw new ArgumentOutOfRangeException("SetCCDTemperature", value, "The cooler reaches -50 to " + heatSinkTemperature + " degrees.");
                setCCDTemperature = value;
            }
        }

        /// <summary>
        /// Takes the exposure at once: the image is NumX x NumY binned pixels from StartX, StartY,
        /// a light frame a ramp scaled by duration and gain, a dark frame the offset alone.
        /// </summary>
        public void StartExposure(double Duration, bool Light)
        {
            // A bad duration or subframe raises ArgumentOutOfRangeException or
            // InvalidOperationException in this stub, whereas the ASCOM camera interface specifies
            // InvalidValueException for a bad duration, bin, start or size.
            if (Duration < 0.0 || Duration > ExposureMax)
                throw new ArgumentOutOfRangeException("Duration", Duration, "The duration is 0 to " + ExposureMax + " seconds.");
            if (numX < 1 || numY < 1 || startX < 0 || startY < 0 || startX + numX > xSize / binX || startY + numY > ySize / binY)
                throw new InvalidOperationException("The subframe " + startX + "," + startY + " size " + numX + "x" + numY + " does not fit the sensor at bin " + binX + "x" + binY + ".");

            lastExposureStart = DateTime.UtcNow;
            lastExposureDuration = Duration;
            int[,] pixels = new int[numX, numY];
            for (int x = 0; x < numX; x++)
            {
                for (int y = 0; y < numY; y++)
                {
                    double signal = Light ? ((startX + x) * binX + (startY + y) * binY) * Duration * (gain + 1) * binX * binY : 0.0;
                    pixels[x, y] = (int)Math.Min(maxADU, offset + signal);
                }
            }
            image = pixels;
            exposed = true;
            state = CameraStates.cameraIdle;
        }

        public int StartX
        {
            get { return startX; }
            set { startX = value; }
        }

        public int StartY
        {
            get { return startY; }
            set { startY = value; }
        }

        public void StopExposure()
        {
            state = CameraStates.cameraIdle;
        }

        public double SubExposureDuration
        {
            get { return subExposureDuration; }
            set
            {
                if (value <= 0.0)
                    throw new ArgumentOutOfRangeException("SubExposureDuration", value, "The sub-exposure duration is above 0.");
                subExposureDuration = value;
            }
        }

        private static short CheckBin(short value)
        {
            if (value < 1 || value > maxBin)
                throw new ArgumentOutOfRangeException("Bin", value, "Binning is 1 to " + maxBin + ".");
            return value;
        }
    }
}
