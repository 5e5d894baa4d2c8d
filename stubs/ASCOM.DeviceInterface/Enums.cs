// Stand-in for the ASCOM Platform's ASCOM.DeviceInterface enumerations that the served classes use.
namespace ASCOM.DeviceInterface
{
    public enum CameraStates
    {
        cameraIdle,
        cameraWaiting,
        cameraExposing,
        cameraReading,
        cameraDownload,
        cameraError
    }

    public enum SensorType
    {
        Monochrome,
        Color,
        RGGB,
        CMYG,
        CMYG2,
        LRGB
    }

    public enum GuideDirections
    {
        guideNorth,
        guideSouth,
        guideEast,
        guideWest
    }

    public enum ShutterState
    {
        shutterOpen,
        shutterClosed,
        shutterOpening,
        shutterClosing,
        shutterError
    }

    public enum VideoCameraFrameRate
    {
        Variable,
        PAL,
        NTSC
    }

    public enum VideoCameraState
    {
        videoCameraRecording,
        videoCameraRunning,
        videoCameraBusy,
        videoCameraError
    }

    public enum TelescopeAxes
    {
        axisPrimary,
        axisSecondary,
        axisTertiary
    }

    public enum DriveRates
    {
        driveSidereal,
        driveLunar,
        driveSolar,
        driveKing
    }

    public enum PierSide
    {
        pierUnknown = -1,
        pierEast = 0,
        pierWest = 1
    }

    public enum AlignmentModes
    {
        algAltAz,
        algPolar,
        algGermanPolar
    }

    public enum EquatorialCoordinateType
    {
        equOther,
        equTopocentric,
        equJ2000,
        equJ2050,
        equB1950
    }
}
