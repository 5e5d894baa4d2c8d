// Stand-in for the ASCOM Platform's ASCOM.Utilities.Profile: the store of driver settings and
// registered drivers. Values live under HKEY_CURRENT_USER\Software\ASCOM\<DeviceType> Drivers\<driverId>
// through Microsoft.Win32.Registry (mono keeps it in files under ~/.mono/registry), so they are kept
// between runs and read alike by every program. The driver key's default value holds the registered name.
using System;
using System.Collections;
using Microsoft.Win32;

namespace ASCOM.Utilities
{
    /// <summary>
    /// One registered driver as the Profile lists it: its ProgID (Key) and descriptive name (Value).
    /// </summary>
    public class KeyValuePair
    {
        public KeyValuePair(string key, string value)
        {
            Key = key;
            Value = value;
        }

        public string Key { get; set; }

        public string Value { get; set; }

        public override string ToString()
        {
            return Value + " (" + Key + ")";
        }
    }

    public class Profile : IDisposable
    {
        private const string RootKey = @"Software\ASCOM";
        private const string ProgIdValue = "ProgID";

        public Profile()
        {
        }

        /// <summary>
        /// The platform's flag for skipping its registry-access check; nothing to check here.
        /// </summary>
        public Profile(bool ignoreExceptions)
        {
        }

        public string DeviceType { get; set; }

        /// <summary>
        /// The value of name under the driver's key (subKey "" is the driver's own key), or
        /// defaultValue when nothing is stored there.
        /// </summary>
        public string GetValue(string driverId, string name, string subKey, string defaultValue)
        {
            // Every key is opened and closed per call, so mono reads it afresh from its files
            // and a value written by another process is seen.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyPath(driverId, subKey)))
            {
                if (key == null)
                    return defaultValue;
                object value = key.GetValue(name);
                return value == null ? defaultValue : value.ToString();
            }
        }

        /// <summary>
        /// Stores value as name under the driver's own key, at once, for every program.
        /// </summary>
        public void WriteValue(string driverId, string name, string value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyPath(driverId, "")))
            {
                key.SetValue(name, value ?? "");
                key.Flush();
            }
        }

        /// <summary>
        /// Registers a driver for DeviceType: creates its key with descriptiveName as the default value.
        /// </summary>
        public void Register(string driverId, string descriptiveName)
        {
            WriteValue(driverId, "", descriptiveName);
            // Mono's registry folds key names to lower case, so the ProgID is kept as written too.
            WriteValue(driverId, ProgIdValue, driverId);
        }

        /// <summary>
        /// The registered drivers of deviceType (keys with a name in their default value), each a
        /// KeyValuePair of ProgID and descriptive name, in ProgID order.
        /// </summary>
        public ArrayList RegisteredDevices(string deviceType)
        {
            ArrayList devices = new ArrayList();
            using (RegistryKey types = Registry.CurrentUser.OpenSubKey(RootKey + @"\" + deviceType + " Drivers"))
            {
                if (types == null)
                    return devices;
                string[] ids = types.GetSubKeyNames();
                Array.Sort(ids, StringComparer.OrdinalIgnoreCase);
                foreach (string id in ids)
                {
                    using (RegistryKey key = types.OpenSubKey(id))
                    {
                        if (key == null)
                            continue;
                        object name = key.GetValue("");
                        if (name == null)
                            continue;
                        object progId = key.GetValue(ProgIdValue);
                        devices.Add(new KeyValuePair(progId == null ? id : progId.ToString(), name.ToString()));
                    }
                }
            }
            return devices;
        }

        public void Dispose()
        {
        }

        private string KeyPath(string driverId, string subKey)
        {
            if (string.IsNullOrEmpty(DeviceType))
                throw new InvalidOperationException("Profile.DeviceType must be set before it is used.");
            string path = RootKey + @"\" + DeviceType + @" Drivers\" + driverId;
            if (!string.IsNullOrEmpty(subKey))
                path += @"\" + subKey;
            return path;
        }
    }
}
