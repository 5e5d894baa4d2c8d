// Stand-in for the ASCOM Platform's ASCOM.DriverAccess.Camera: opens a camera by ProgID and forwards,
// late-bound by name, each member the hub calls on it.
using System.Collections;
using ASCOM.DeviceInterface;
using ASCOM.Utilities;

namespace ASCOM.DriverAccess
{
    /// <summary>
    /// Opens a camera driver through the base constructor, then passes each member straight to that
    /// driver object through the base's dynamic field, reading and setting values by name with no
    /// checks of its own. A member the driver object lacks therefore fails only when it is called,
    /// as a runtime binder error, not when the camera is opened. Choose alone touches no driver: it
    /// shows a Chooser limited to the camera type and returns what Chooser.Choose gives.
    /// </summary>
    public class Camera : AscomDriver
    {
        public Camera(string progId) : base(progId)
        {
        }

        /// <summary>
        /// Opens the Chooser listing the camera drivers, progId selected; returns the chosen
        /// ProgID, or "" on Cancel.
        /// </summary>
        public static string Choose(string progId)
        {
            using (Chooser chooser = new Chooser { DeviceType = "Camera" })
            {
                return chooser.Choose(progId);
            }
        }

        public void AbortExposure()
        {
            device.AbortExposure();
        }

        public short BayerOffsetX
        {
            get { return device.BayerOffsetX; }
        }

        public short BayerOffsetY
        {
            get { return device.BayerOffsetY; }
        }

        public short BinX
        {
            get { return device.BinX; }
            set { device.BinX = value; }
        }

        public short BinY
        {
            get { return device.BinY; }
            set { device.BinY = value; }
        }

        public double CCDTemperature
        {
            get { return device.CCDTemperature; }
        }

        public CameraStates CameraState
        {
            get { return device.CameraState; }
        }

        public int CameraXSize
        {
            get { return device.CameraXSize; }
        }

        public int CameraYSize
        {
            get { return device.CameraYSize; }
        }

        public bool CanAbortExposure
        {
            get { return device.CanAbortExposure; }
        }

        public bool CanAsymmetricBin
        {
            get { return device.CanAsymmetricBin; }
        }

        public bool CanFastReadout
        {
            get { return device.CanFastReadout; }
        }

        public bool CanGetCoolerPower
        {
            get { return device.CanGetCoolerPower; }
        }

        public bool CanPulseGuide
        {
            get { return device.CanPulseGuide; }
        }

        public bool CanSetCCDTemperature
        {
            get { return device.CanSetCCDTemperature; }
        }

        public bool CanStopExposure
        {
            get { return device.CanStopExposure; }
        }

        public bool CoolerOn
        {
            get { return device.CoolerOn; }
            set { device.CoolerOn = value; }
        }

        public double CoolerPower
        {
            get { return device.CoolerPower; }
        }

        public double ElectronsPerADU
        {
            get { return device.ElectronsPerADU; }
        }

        public double ExposureMax
        {
            get { return device.ExposureMax; }
        }

        public double ExposureMin
        {
            get { return device.ExposureMin; }
        }

        public double ExposureResolution
        {
            get { return device.ExposureResolution; }
        }

        public bool FastReadout
        {
            get { return device.FastReadout; }
            set { device.FastReadout = value; }
        }

        public double FullWellCapacity
        {
            get { return device.FullWellCapacity; }
        }

        public short Gain
        {
            get { return device.Gain; }
            set { device.Gain = value; }
        }

        public short GainMax
        {
            get { return device.GainMax; }
        }

        public short GainMin
        {
            get { return device.GainMin; }
        }

        public ArrayList Gains
        {
            get { return device.Gains; }
        }

        public bool HasShutter
        {
            get { return device.HasShutter; }
        }

        public double HeatSinkTemperature
        {
            get { return device.HeatSinkTemperature; }
        }

        public object ImageArray
        {
            get { return device.ImageArray; }
        }

        public object ImageArrayVariant
        {
            get { return device.ImageArrayVariant; }
        }

        public bool ImageReady
        {
            get { return device.ImageReady; }
        }

        public bool IsPulseGuiding
        {
            get { return device.IsPulseGuiding; }
        }

        public double LastExposureDuration
        {
            get { return device.LastExposureDuration; }
        }

        public string LastExposureStartTime
        {
            get { return device.LastExposureStartTime; }
        }

        public int MaxADU
        {
            get { return device.MaxADU; }
        }

        public short MaxBinX
        {
            get { return device.MaxBinX; }
        }

        public short MaxBinY
        {
            get { return device.MaxBinY; }
        }

        public int NumX
        {
            get { return device.NumX; }
            set { device.NumX = value; }
        }

        public int NumY
        {
            get { return device.NumY; }
            set { device.NumY = value; }
        }

        public short PercentCompleted
        {
            get { return device.PercentCompleted; }
        }

        public double PixelSizeX
        {
            get { return device.PixelSizeX; }
        }

        public double PixelSizeY
        {
            get { return device.PixelSizeY; }
        }

        public void PulseGuide(GuideDirections Direction, int Duration)
        {
            device.PulseGuide(Direction, Duration);
        }

        public short ReadoutMode
        {
            get { return device.ReadoutMode; }
            set { device.ReadoutMode = value; }
        }

        public ArrayList ReadoutModes
        {
            get { return device.ReadoutModes; }
        }

        public string SensorName
        {
            get { return device.SensorName; }
        }

        public SensorType SensorType
        {
            get { return device.SensorType; }
        }

        public double SetCCDTemperature
        {
            get { return device.SetCCDTemperature; }
            set { device.SetCCDTemperature = value; }
        }

        public void StartExposure(double Duration, bool Light)
        {
            device.StartExposure(Duration, Light);
        }

        public int StartX
        {
            get { return device.StartX; }
            set { device.StartX = value; }
        }

        public int StartY
        {
            get { return device.StartY; }
            set { device.StartY = value; }
        }

        public void StopExposure()
        {
            device.StopExposure();
        }

        public int Offset
        {
            get { return device.Offset; }
            set { device.Offset = value; }
        }

        public int OffsetMax
        {
            get { return device.OffsetMax; }
        }

        public int OffsetMin
        {
            get { return device.OffsetMin; }
        }

        public ArrayList Offsets
        {
            get { return device.Offsets; }
        }

        public double SubExposureDuration
        {
            get { return device.SubExposureDuration; }
            set { device.SubExposureDuration = value; }
        }
    }
}
