// Stand-in for the ASCOM Platform's video camera simulator (ProgID ASCOM.Simulator.Video): a 720 x 576
// 8-bit PAL camera whose settings are kept for every client; each LastVideoFrame is a new numbered
// frame made at once from the current settings.
using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using ASCOM.DeviceInterface;

namespace ASCOM.Simulator
{
    [ProgId("ASCOM.Simulator.Video")]
    public class Video : SimulatorDevice, IVideo
    {
        private const int width = 720;
        private const int height = 576;
        private const int bitDepth = 8;
        private static readonly ArrayList integrationRates = new ArrayList { 0.04, 0.08, 0.16, 0.32, 0.64, 1.28 };
        private static bool connected;
        private static short gain;
        private static short gamma;
        private static int integrationRate;
        private static bool recording;
        private static string recordingFile;
        private static long frameNumber;

        public Video() : base("Video")
        {
        }

        /// <summary>
        /// This stub never checks Connected; ASCOM drivers are expected to throw
        /// ASCOM.NotConnectedException when a member is used while disconnected.
        /// </summary>
        public bool Connected
        {
            get { return connected; }
            set { connected = value; }
        }

        public short InterfaceVersion
        {
            get { return 1; }
        }

        public int BitDepth
        {
            get { return bitDepth; }
        }

        public VideoCameraState CameraState
        {
            get { return recording ? VideoCameraState.videoCameraRecording : VideoCameraState.videoCameraRunning; }
        }

        public bool CanConfigureDeviceProperties
        {
            get { return false; }
        }

        public void ConfigureDeviceProperties()
        {
            throw new NotSupportedException("The " + Name + " has no device properties to configure.");
        }

        public double ExposureMax
        {
            get { return (double)integrationRates[integrationRates.Count - 1]; }
        }

        public double ExposureMin
        {
            get { return (double)integrationRates[0]; }
        }

        public VideoCameraFrameRate FrameRate
        {
            get { return VideoCameraFrameRate.PAL; }
        }

        public short Gain
        {
            get { return gain; }
            set
            {
                if (value < GainMin || value > GainMax)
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

        public short Gamma
        {
            get { return gamma; }
            set
            {
                if (value < GammaMin || value > GammaMax)
                    throw new ArgumentOutOfRangeException("Gamma", value, "Gamma is an index into Gammas.");
                gamma = value;
            }
        }

        public short GammaMax
        {
            get { return (short)(Gammas.Count - 1); }
        }

        public short GammaMin
        {
            get { return 0; }
        }

        public ArrayList Gammas
        {
            get { return new ArrayList { "OFF", "LO", "HI" }; }
        }

        public int Height
        {
            get { return height; }
        }

        public int IntegrationRate
        {
            get { return integrationRate; }
            set
            {
                if (value < 0 || value >= integrationRates.Count)
                    throw new ArgumentOutOfRangeException("IntegrationRate", value, "IntegrationRate is an index into SupportedIntegrationRates.");
                integrationRate = value;
            }
        }

        public IVideoFrame LastVideoFrame
        {
            get
            {
                frameNumber++;
                double exposure = (double)integrationRates[integrationRate];
                int[,] pixels = new int[width, height];
                int maxValue = (1 << bitDepth) - 1;
                for (int x = 0; x < width; x++)
                    for (int y = 0; y < height; y++)
                        pixels[x, y] = (int)Math.Min(maxValue, (x + y + frameNumber) % 256 * exposure * (gain + 1));
                return new VideoFrame(pixels, frameNumber, exposure, DateTime.UtcNow);
            }
        }

        public double PixelSizeX
        {
            get { return 8.6; }
        }

        public double PixelSizeY
        {
            get { return 8.3; }
        }

        public string SensorName
        {
            get { return "Stand-in 720x576 video sensor"; }
        }

        public SensorType SensorType
        {
            get { return SensorType.Monochrome; }
        }

        /// <summary>
        /// Marks the camera as recording into PreferredFileName (in the temporary folder when it has no
        /// folder) and returns that path; no file is written.
        /// </summary>
        public string StartRecordingVideoFile(string PreferredFileName)
        {
            if (recording)
                throw new InvalidOperationException("The camera is already recording to " + recordingFile + ".");
            string name = string.IsNullOrEmpty(PreferredFileName) ? "video" : PreferredFileName;
            recordingFile = Path.Combine(Path.GetTempPath(), Path.ChangeExtension(name, VideoFileFormat.ToLowerInvariant()));
            recording = true;
            return recordingFile;
        }

        public void StopRecordingVideoFile()
        {
            if (!recording)
                throw new InvalidOperationException("The camera is not recording.");
            recording = false;
        }

        public ArrayList SupportedIntegrationRates
        {
            get { return new ArrayList(integrationRates); }
        }

        public string VideoCaptureDeviceName
        {
            get { return "Stand-in capture device"; }
        }

        public string VideoCodec
        {
            get { return "Uncompressed"; }
        }

        public string VideoFileFormat
        {
            get { return "AVI"; }
        }

        public int VideoFramesBufferSize
        {
            get { return 1; }
        }

        public int Width
        {
            get { return width; }
        }
    }

    /// <summary>
    /// One video frame: its pixels [width, height], number, exposure and start time.
    /// </summary>
    public class VideoFrame : IVideoFrame
    {
        public VideoFrame(int[,] imageArray, long frameNumber, double exposureDuration, DateTime exposureStartTime)
        {
            ImageArray = imageArray;
            FrameNumber = frameNumber;
            ExposureDuration = exposureDuration;
            ExposureStartTime = exposureStartTime.ToString("yyyy-MM-ddTHH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture);
        }

        public object ImageArray { get; private set; }

        public long FrameNumber { get; private set; }

        public double ExposureDuration { get; private set; }

        public string ExposureStartTime { get; private set; }
    }
}
