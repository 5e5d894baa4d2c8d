/*
 * Checks the server assembly's seventeen served classes from the outside, through the profile
 * store and the ASCOM driver access clients. Running the assembly's entry point with "/register"
 * must write each class into the profile under its display name. The ProgId properties set on
 * Form1 must be the ones SharedResources reads. Hub clients must connect, disconnect and dispose
 * independently. The device tests call Choices.ChooseStandInDevices first and watch a direct
 * ASCOM.Simulator.Focuser client, whose Connected value shows what the hub has done to the device.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using ASCOM.MeldaVo;
using ASCOM.Utilities;
using DriverPicker;
using Xunit;
using AscomDriver = ASCOM.DriverAccess.AscomDriver;
using Focuser = ASCOM.DriverAccess.Focuser;

namespace MeldaVo.Tests
{
    public class ServerTests
    {
        /// <summary>
        /// Built once, from every type in the driver assembly that carries
        /// ServedClassNameAttribute, and shared by the registration test.
        /// </summary>
        static readonly Type[] ServedClasses = typeof(ASCOM.MeldaVo.Focuser1.Focuser).Assembly.GetTypes()
            .Where(t => t.GetCustomAttribute<ServedClassNameAttribute>() != null).ToArray();

        static string DeviceTypeOf(string progId)
        {
            // Returns the text after the last dot, so "ASCOM.MeldaVo 2.Focuser" gives "Focuser". A
            // ProgID without a dot comes back whole, because LastIndexOf returns -1.
            return progId.Substring(progId.LastIndexOf('.') + 1);
        }

        [Fact]
        public void Register_lists_each_served_driver_in_the_profile_under_its_name()
        {
            // Pins the served set at seventeen, the same count as the theory rows further down.
            Assert.Equal(17, ServedClasses.Length);
            foreach (Type served in ServedClasses)
            {
                string progId = served.GetCustomAttribute<ProgIdAttribute>().Value;
                // Each ProgID is registered first with the description "stale", so the later check
                // can pass only if registration replaces the name.
                using (Profile profile = new Profile { DeviceType = DeviceTypeOf(progId) })
                    profile.Register(progId, "stale");
            }

            // Calls the server's Main exactly as a "/register" command line would.
            typeof(SharedResources).Assembly.EntryPoint.Invoke(null, new object[] { new[] { "/register" } });

            foreach (Type served in ServedClasses)
            {
                string progId = served.GetCustomAttribute<ProgIdAttribute>().Value;
                string name = served.GetCustomAttribute<ServedClassNameAttribute>().DisplayName;
                Assert.StartsWith("MeldaVo Server", name);
                using (Profile profile = new Profile())
                {
                    // RegisteredDevices returns untyped entries, so they are cast to KeyValuePair
                    // before matching both ProgID and display name.
                    Assert.Contains(profile.RegisteredDevices(DeviceTypeOf(progId)).Cast<KeyValuePair>(),
                        entry => entry.Key == progId && entry.Value == name);
                }
            }
        }

        [Fact]
        public void Each_choice_made_in_the_window_is_the_one_the_hub_reads()
        {
            // Every public static ProgId property on SharedResources counts as one slot the hubs
            // read.
            PropertyInfo[] slots = typeof(SharedResources).GetProperties(BindingFlags.Public | BindingFlags.Static)
                .Where(p => p.Name.StartsWith("ProgId")).ToArray();
            Assert.Equal(17, slots.Length);
            try
            {
                foreach (PropertyInfo slot in slots)
                {
                    // Writes the same-named static property on Form1 and reads it back through
                    // SharedResources, so both names must reach one store.
                    typeof(Form1).GetProperty(slot.Name).SetValue(null, "Chosen." + slot.Name);
                    Assert.Equal("Chosen." + slot.Name, slot.GetValue(null));
                }
            }
            finally
            {
                // Puts the usual choices back so later tests do not try to open the made-up
                // "Chosen." ProgIDs.
                Choices.ChooseStandInDevices();
            }
        }

        [Fact]
        public void A_client_that_never_connected_disposes_without_error()
        {
            Choices.ChooseStandInDevices();
            Focuser focuser = new Focuser("ASCOM.MeldaVo.Focuser");
            // Description is read on a client that never set Connected, then disposed.
            Assert.False(string.IsNullOrEmpty(focuser.Description));
            focuser.Dispose();
        }

        [Theory]
        [InlineData("ASCOM.MeldaVo.Camera")]
        [InlineData("ASCOM.MeldaVo 2.Camera")]
        [InlineData("ASCOM.MeldaVo.Dome")]
        [InlineData("ASCOM.MeldaVo.FilterWheel")]
        [InlineData("ASCOM.MeldaVo 2.FilterWheel")]
        [InlineData("ASCOM.MeldaVo.Focuser")]
        [InlineData("ASCOM.MeldaVo 2.Focuser")]
        [InlineData("ASCOM.MeldaVo.ObservingConditions")]
        [InlineData("ASCOM.MeldaVo.Rotator")]
        [InlineData("ASCOM.MeldaVo 2.Rotator")]
        [InlineData("ASCOM.MeldaVo.SafetyMonitor")]
        [InlineData("ASCOM.MeldaVo 2.SafetyMonitor")]
        [InlineData("ASCOM.MeldaVo.Switch")]
        [InlineData("ASCOM.MeldaVo 2.Switch")]
        [InlineData("ASCOM.MeldaVo.Telescope")]
        [InlineData("ASCOM.MeldaVo.Video")]
        [InlineData("ASCOM.MeldaVo 2.Video")]
        public void A_client_keeps_working_after_another_client_is_disposed(string progId)
        {
            Choices.ChooseStandInDevices();
            AscomDriver first = new AscomDriver(progId);
            AscomDriver second = new AscomDriver(progId);
            // The description is taken before either client is disposed, so it can be compared
            // afterwards.
            string description = second.Description;

            first.Dispose();
            // The second client must still answer with the same description once the first is
            // gone.
            Assert.Equal(description, second.Description);
            second.Dispose();
        }

        [Fact]
        public void A_client_counts_as_connected_by_its_own_hub_alone()
        {
            // Only the camera hub learns of "test client", and GetConnected is asked about that
            // hub alone, before and after DisconnectClient.
            SharedResources.myCameraHub.ConnectClient("test client");
            try
            {
                Assert.True(SharedResources.GetConnected(SharedResources.myCameraHub, "test client"));
            }
            finally
            {
                SharedResources.myCameraHub.DisconnectClient("test client");
            }
            Assert.False(SharedResources.GetConnected(SharedResources.myCameraHub, "test client"));
        }

        [Fact]
        public void The_hub_keeps_the_device_connected_until_the_last_client_leaves()
        {
            Choices.ChooseStandInDevices();
            Focuser first = new Focuser("ASCOM.MeldaVo.Focuser");
            Focuser second = new Focuser("ASCOM.MeldaVo.Focuser");
            // A direct client of the simulator, not routed through the hub, so its Connected value
            // shows the real device state.
            Focuser device = new Focuser("ASCOM.Simulator.Focuser");
            try
            {
                first.Connected = true;
                second.Connected = true;
                Assert.True(device.Connected);

                // The first client leaves while the second still holds the device, so only the
                // first reports false.
                first.Connected = false;
                Assert.False(first.Connected);
                Assert.True(second.Connected);
                Assert.True(device.Connected);

                second.Connected = false;
                Assert.False(device.Connected);
            }
            finally
            {
                first.Dispose();
                second.Dispose();
                device.Dispose();
            }
        }

        [Fact]
        public void A_repeated_disconnect_does_not_keep_the_device_from_connecting_again()
        {
            Choices.ChooseStandInDevices();
            Focuser client = new Focuser("ASCOM.MeldaVo.Focuser");
            Focuser device = new Focuser("ASCOM.Simulator.Focuser");
            try
            {
                client.Connected = true;
                client.Connected = false;
                // A second false with nothing left connected must not stop the next true from
                // connecting the device, which the following steps check.
                client.Connected = false;
                Assert.False(device.Connected);

                client.Connected = true;
                Assert.True(device.Connected);
                client.Connected = false;
                Assert.False(device.Connected);
            }
            finally
            {
                client.Dispose();
                device.Dispose();
            }
        }
    }
}
