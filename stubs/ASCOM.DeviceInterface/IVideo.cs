// Stand-in for the ASCOM Platform's ASCOM.DeviceInterface.IVideo: the members of a video camera
// that the served classes implement and the hub forwards, with their signatures.
using System.Collections;

namespace ASCOM.DeviceInterface
{
    public interface IVideo
    {
        void SetupDialog();
        ArrayList SupportedActions { get; }
        string Action(string actionName, string actionParameters);
        void CommandBlind(string command, bool raw);
        bool CommandBool(string command, bool raw);
        string CommandString(string command, bool raw);
        void Dispose();
        bool Connected { get; set; }
        string Description { get; }
        string DriverInfo { get; }
        string DriverVersion { get; }
        short InterfaceVersion { get; }
        string Name { get; }
        int BitDepth { get; }
        VideoCameraState CameraState { get; }
        bool CanConfigureDeviceProperties { get; }
        void ConfigureDeviceProperties();
        double ExposureMax { get; }
        double ExposureMin { get; }
        VideoCameraFrameRate FrameRate { get; }
        short Gain { get; set; }
        short GainMax { get; }
        short GainMin { get; }
        ArrayList Gains { get; }
        short Gamma { get; set; }
        short GammaMax { get; }
        short GammaMin { get; }
        ArrayList Gammas { get; }
        int Height { get; }
        int IntegrationRate { get; set; }
        IVideoFrame LastVideoFrame { get; }
        double PixelSizeX { get; }
        double PixelSizeY { get; }
        string SensorName { get; }
        SensorType SensorType { get; }
        string StartRecordingVideoFile(string PreferredFileName);
        void StopRecordingVideoFile();
        ArrayList SupportedIntegrationRates { get; }
        string VideoCaptureDeviceName { get; }
        string VideoCodec { get; }
        string VideoFileFormat { get; }
        int VideoFramesBufferSize { get; }
        int Width { get; }
    }
}
