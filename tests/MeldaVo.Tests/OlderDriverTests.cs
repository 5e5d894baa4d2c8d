using System;
using System.IO;
using System.Reflection;
using ASCOM.MeldaVo;
using Xunit;

namespace MeldaVo.Tests
{
    /// <summary>
    /// The older single versions of eight served drivers (ASCOM.MeldaVo.Focuser to
    /// ASCOM.MeldaVo.Rotator), each loaded from the folder it is built to, with the stand-in device
    /// chosen.
    /// </summary>
    public class OlderDriverTests
    {
        public OlderDriverTests()
        {
            Choices.ChooseStandInDevices();
        }

        static dynamic Create(string device)
        {
            string assembly = "ASCOM.MeldaVo." + device;
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "bin", "older", assembly, assembly + ".dll");
            return Activator.CreateInstance(Assembly.LoadFrom(file).GetType(assembly));
        }

        [Theory]
        [InlineData("Focuser", "RealFocuser")]
        [InlineData("Camera", "RealCamera")]
        [InlineData("FilterWheel", "RealFilterWheel")]
        [InlineData("SafetyMonitor", "RealSafetyMonitor")]
        [InlineData("Switch", "RealSwitch")]
        [InlineData("Telescope", "RealTelescope")]
        [InlineData("Video", "RealVideo")]
        [InlineData("Rotator", "RealRotator2")]
        public void Clients_share_one_driver_and_a_disposed_client_leaves_the_others_working(string device, string realDriver)
        {
            FieldInfo shared = typeof(SharedResources).GetField(realDriver);
            dynamic first = Create(device);
            dynamic second = Create(device);
            first.Connected = true;
            Assert.True(first.Connected);
            object driver = shared.GetValue(null);
            Assert.NotNull(second.Description);
            Assert.Same(driver, shared.GetValue(null));
            first.Connected = false;

            first.Dispose();
            Assert.NotNull(second.Description);
            Assert.NotSame(driver, shared.GetValue(null));
            second.Dispose();
        }
    }
}
