using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ASCOM.DeviceInterface;
using ASCOM.DriverAccess;
using ASCOM.MeldaVo;
using Xunit;
using Telescope = ASCOM.DriverAccess.Telescope;

namespace MeldaVo.Tests
{
    /// <summary>
    /// Each served driver opened by its ProgID as a client does, with the stand-in device chosen:
    /// connect, one operation answered by the device through the hub, disconnect.
    /// </summary>
    public class ServedDriverTests
    {
        public ServedDriverTests()
        {
            Choices.ChooseStandInDevices();
        }

        static T Connect<T>(T client) where T : AscomDriver
        {
            client.Connected = true;
            Assert.True(client.Connected);
            return client;
        }

        static List<T> Items<T>(IEnumerator items)
        {
            List<T> list = new List<T>();
            while (items.MoveNext())
                list.Add((T)items.Current);
            return list;
        }

        static void Disconnect(AscomDriver client)
        {
            client.Connected = false;
            Assert.False(client.Connected);
            client.Dispose();
        }

        [Theory]
        [InlineData("ASCOM.MeldaVo.Camera")]
        [InlineData("ASCOM.MeldaVo 2.Camera")]
        public void Camera_exposure_gives_an_image_of_the_set_size(string progId)
        {
            Camera camera = Connect(new Camera(progId));
            camera.NumX = 40;
            camera.NumY = 30;
            camera.StartExposure(0.5, true);
            Assert.True(camera.ImageReady);
            int[,] image = Assert.IsType<int[,]>(camera.ImageArray);
            Assert.Equal(40, image.GetLength(0));
            Assert.Equal(30, image.GetLength(1));
            Disconnect(camera);
        }

        [Fact]
        public void Dome_slews_to_an_azimuth()
        {
            Dome dome = Connect(new Dome("ASCOM.MeldaVo.Dome"));
            dome.SlewToAzimuth(123.5);
            Assert.Equal(123.5, dome.Azimuth);
            Disconnect(dome);
        }

        [Theory]
        [InlineData("ASCOM.MeldaVo.FilterWheel", 2)]
        [InlineData("ASCOM.MeldaVo 2.FilterWheel", 3)]
        public void FilterWheel_reports_the_position_it_was_set_to(string progId, short position)
        {
            FilterWheel wheel = Connect(new FilterWheel(progId));
            wheel.Position = position;
            Assert.Equal(position, wheel.Position);
            Disconnect(wheel);
        }

        [Theory]
        [InlineData("ASCOM.MeldaVo.Focuser", 500)]
        [InlineData("ASCOM.MeldaVo 2.Focuser", 700)]
        public void Focuser_moves_to_a_position(string progId, int position)
        {
            Focuser focuser = Connect(new Focuser(progId));
            focuser.Move(position);
            Assert.Equal(position, focuser.Position);
            Disconnect(focuser);
        }

        [Fact]
        public void ObservingConditions_reports_the_device_readings()
        {
            ObservingConditions device = new ObservingConditions("ASCOM.Simulator.ObservingConditions");
            ObservingConditions conditions = Connect(new ObservingConditions("ASCOM.MeldaVo.ObservingConditions"));
            Assert.Equal(device.Temperature, conditions.Temperature);
            Assert.Equal(device.Humidity, conditions.Humidity);
            Disconnect(conditions);
            device.Dispose();
        }

        [Theory]
        [InlineData("ASCOM.MeldaVo.Rotator", 45f)]
        [InlineData("ASCOM.MeldaVo 2.Rotator", 90f)]
        public void Rotator_moves_to_an_angle(string progId, float angle)
        {
            Rotator rotator = Connect(new Rotator(progId));
            rotator.MoveAbsolute(angle);
            Assert.Equal(angle, rotator.Position);
            Disconnect(rotator);
        }

        [Theory]
        [InlineData("ASCOM.MeldaVo.SafetyMonitor")]
        [InlineData("ASCOM.MeldaVo 2.SafetyMonitor")]
        public void SafetyMonitor_reports_the_device_state(string progId)
        {
            SafetyMonitor device = new SafetyMonitor("ASCOM.Simulator.SafetyMonitor");
            SafetyMonitor monitor = Connect(new SafetyMonitor(progId));
            Assert.Equal(device.IsSafe, monitor.IsSafe);
            Disconnect(monitor);
            device.Dispose();
        }

        [Theory]
        [InlineData("ASCOM.MeldaVo.Switch")]
        [InlineData("ASCOM.MeldaVo 2.Switch")]
        public void Switch_reports_the_value_it_was_set_to(string progId)
        {
            Switch device = Connect(new Switch(progId));
            double value = device.MaxSwitchValue(0) == device.GetSwitchValue(0) ? device.MinSwitchValue(0) : device.MaxSwitchValue(0);
            device.SetSwitchValue(0, value);
            Assert.Equal(value, device.GetSwitchValue(0));
            Disconnect(device);
        }

        [Fact]
        public void Telescope_slews_to_coordinates_and_lists_its_rates_from_the_servers_copies()
        {
            Telescope telescope = Connect(new Telescope("ASCOM.MeldaVo.Telescope"));
            telescope.Tracking = true;
            telescope.SlewToCoordinates(5.5, 22.25);
            Assert.Equal(5.5, telescope.RightAscension);
            Assert.Equal(22.25, telescope.Declination);

            Telescope device = new Telescope("ScopeSim.Telescope");
            IAxisRates deviceRates = device.AxisRates(TelescopeAxes.axisPrimary);
            IAxisRates rates = Assert.IsType<MyAxisRates>(telescope.AxisRates(TelescopeAxes.axisPrimary));
            Assert.Equal(deviceRates.Count, rates.Count);
            Assert.Equal(Items<IRate>(deviceRates.GetEnumerator()).Select(r => r.Maximum), Items<IRate>(rates.GetEnumerator()).Select(r => r.Maximum));
            Assert.Equal(deviceRates[1].Maximum, rates[1].Maximum);
            Assert.Equal(deviceRates[deviceRates.Count].Minimum, rates[rates.Count].Minimum);

            ITrackingRates deviceTracking = device.TrackingRates;
            ITrackingRates tracking = Assert.IsType<MyTrackingRates>(telescope.TrackingRates);
            Assert.Equal(Items<DriveRates>(deviceTracking.GetEnumerator()), Items<DriveRates>(tracking.GetEnumerator()));
            Assert.Equal(deviceTracking[1], tracking[1]);
            Assert.Equal(deviceTracking[deviceTracking.Count], tracking[tracking.Count]);
            device.Dispose();
            Disconnect(telescope);
        }

        [Theory]
        [InlineData("ASCOM.MeldaVo.Video")]
        [InlineData("ASCOM.MeldaVo 2.Video")]
        public void Video_gives_the_device_frame(string progId)
        {
            Video device = new Video("ASCOM.Simulator.Video");
            Video video = Connect(new Video(progId));
            Assert.NotNull(video.LastVideoFrame);
            Assert.Same(device.LastVideoFrame.GetType(), video.LastVideoFrame.GetType());
            Disconnect(video);
            device.Dispose();
        }
    }
}
