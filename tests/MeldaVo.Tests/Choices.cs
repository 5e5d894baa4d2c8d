using DriverPicker;
using Xunit;

// The served drivers share static state (SharedResources, the hubs, the stand-in devices).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MeldaVo.Tests
{
    /// <summary>
    /// Chooses the stand-in device of its type for each of the 17 slots, through the
    /// driver-selection window's own properties, as a user's Choose does.
    /// </summary>
    static class Choices
    {
        public static void ChooseStandInDevices()
        {
            Form1.ProgIdCamera = Form1.ProgIdCamera2 = "ASCOM.Simulator.Camera";
            Form1.ProgIdDome = "ASCOM.Simulator.Dome";
            Form1.ProgIdFilterWheel = Form1.ProgIdFilterWheel2 = "ASCOM.Simulator.FilterWheel";
            Form1.ProgIdFocuser = Form1.ProgIdFocuser2 = "ASCOM.Simulator.Focuser";
            Form1.ProgIdObservingConditions = "ASCOM.Simulator.ObservingConditions";
            Form1.ProgIdRotator = Form1.ProgIdRotator2 = "ASCOM.Simulator.Rotator";
            Form1.ProgIdSafetyMonitor = Form1.ProgIdSafetyMonitor2 = "ASCOM.Simulator.SafetyMonitor";
            Form1.ProgIdSwitch = Form1.ProgIdSwitch2 = "ASCOM.Simulator.Switch";
            Form1.ProgIdTelescope = "ScopeSim.Telescope";
            Form1.ProgIdVideo = Form1.ProgIdVideo2 = "ASCOM.Simulator.Video";
        }
    }
}
