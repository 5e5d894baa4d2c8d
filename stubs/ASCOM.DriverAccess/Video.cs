// Stand-in for the ASCOM Platform's ASCOM.DriverAccess.Video: opens a video camera by ProgID and forwards,
// late-bound by name, each member the hub calls on it.
using System.Collections;
using ASCOM.DeviceInterface;
using ASCOM.Utilities;

namespace ASCOM.DriverAccess
{
    /// <summary>
    /// Passes each video camera member straight to the base class's device object, returning the
    /// device's ArrayList and IVideoFrame values as they come, with no checks of its own; Choose
    /// opens the Chooser for the Video device type.
    /// </summary>
    public class Video : AscomDriver
    {
        public Video(string progId) : base(progId)
        {
        }

        /// <summary>
        /// Opens the Chooser listing the video camera drivers, progId selected; returns the chosen
        /// ProgID, or "" on Cancel.
        /// </summary>
        public static string Choose(string progId)
        {
            using (Chooser chooser = new Chooser { DeviceType = "Video" })
            {
                return chooser.Choose(progId);
            }
        }

        public int BitDepth
        {
            get { return device.BitDepth; }
        }

        public VideoCameraState CameraState
        {
            get { return device.CameraState; }
        }

        public bool CanConfigureDeviceProperties
        {
            get { return device.CanConfigureDeviceProperties; }
        }

        public void ConfigureDeviceProperties()
        {
            device.ConfigureDeviceProperties();
        }

        public double ExposureMax
        {
            get { return device.ExposureMax; }
        }

        public double ExposureMin
        {
            get { return device.ExposureMin; }
        }

        public VideoCameraFrameRate FrameRate
        {
            get { return device.FrameRate; }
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

        public short Gamma
        {
            get { return device.Gamma; }
            set { device.Gamma = value; }
        }

        public short GammaMax
        {
            get { return device.GammaMax; }
        }

        public short GammaMin
        {
            get { return device.GammaMin; }
        }

        public ArrayList Gammas
        {
            get { return device.Gammas; }
        }

        public int Height
        {
            get { return device.Height; }
        }

        public int IntegrationRate
        {
            get { return device.IntegrationRate; }
            set { device.IntegrationRate = value; }
        }

        public IVideoFrame LastVideoFrame
        {
            get { return device.LastVideoFrame; }
        }

        public double PixelSizeX
        {
            get { return device.PixelSizeX; }
        }

        public double PixelSizeY
        {
            get { return device.PixelSizeY; }
        }

        public string SensorName
        {
            get { return device.SensorName; }
        }

        public SensorType SensorType
        {
            get { return device.SensorType; }
        }

        public string StartRecordingVideoFile(string PreferredFileName)
        {
            return device.StartRecordingVideoFile(PreferredFileName);
        }

        public void StopRecordingVideoFile()
        {
            device.StopRecordingVideoFile();
        }

        public ArrayList SupportedIntegrationRates
        {
            get { return device.SupportedIntegrationRates; }
        }

        public string VideoCaptureDeviceName
        {
            get { return device.VideoCaptureDeviceName; }
        }

        public string VideoCodec
        {
            get { return device.VideoCodec; }
        }

        public string VideoFileFormat
        {
            get { return device.VideoFileFormat; }
        }

        public int VideoFramesBufferSize
        {
            get { return device.VideoFramesBufferSize; }
        }

        public int Width
        {
            get { return device.Width; }
        }
    }
}
