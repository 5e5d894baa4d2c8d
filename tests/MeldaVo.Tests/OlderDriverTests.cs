using System;
using System.IO;
using System.Reflection;
using ASCOM.MeldaVo;
using Xunit;

namespace MeldaVo.Tests
{
    /// <summary>
    /// The older single versions of eight served drivers (parts 003 to 010), each loaded from the
    /// folder it is built to, with the stand-in device chosen.
    /// </summary>
    public class OlderDriverTests
    {
        public OlderDriverTests()
        {
            Choices.ChooseStandInDevices();
        }

        static dynamic Create(string part, string device)
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "bin", "older", part, "ASCOM.MeldaVo." + device + ".dll");
            return Activator.CreateInstance(Assembly.LoadFrom(file).GetType("ASCOM.MeldaVo." + device));
        }

        [Theory]
        [InlineData("003", "Focuser", "RealFocuser")]
        [InlineData("004", "Camera", "RealCamera")]
        [InlineData("005", "FilterWheel", "RealFilterWheel")]
        [InlineData("006", "SafetyMonitor", "RealSafetyMonitor")]
        [InlineData("007", "Switch", "RealSwitch")]
        [InlineData("008", "Telescope", "RealTelescope")]
        [InlineData("009", "Video", "RealVideo")]
        [InlineData("010", "Rotator", "RealRotator2")]
        public void Clients_share_one_driver_and_a_disposed_client_leaves_the_others_working(string part, string device, string realDriver)
        {
            FieldInfo shared = typeof(SharedResources).GetField(realDriver);
            dynamic first = Create(part, device);
            dynamic second = Create(part, device);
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
