/*
 * Each forwarding member of this COM-served safety monitor first calls CheckRealDriverExists, then
 * hands the call to SharedResources.RealSafetyMonitor, one driver object shared by all instances
 * of the class. Connected is not forwarded: it records this instance's ID in mySafetyMonitorHub
 * and sets SharedResources.SafetyMonitorConnected on the first connect and clears it on the last
 * disconnect. Dispose undoes this by disconnecting, releasing the shared driver when no client is
 * left, and removing the ID from the hub. A driver ProgID must be set before any forwarded call,
 * or that call throws.
 */
using ASCOM;
using ASCOM.DeviceInterface;
using ASCOM.Utilities;

using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;

namespace ASCOM.MeldaVo.SafetyMonitor1
{
    /// <summary>
    /// First served safety monitor, bound to the unsuffixed ProgID, shared driver and hub, and
    /// separate from the second monitor class.
    /// </summary>
    [Guid("3040900c-416f-4509-882a-6939b9d9f319")]
    [ServedClassName("MeldaVo Server")]
    [ProgId("ASCOM.MeldaVo.SafetyMonitor")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class SafetyMonitor : ReferenceCountedObjectBase, ISafetyMonitor
    {
        
        /// <summary>
        /// This flag belongs to one instance, so the shared reference is tested as well before it
        /// is trusted.
        /// </summary>
        bool realDriverExists = false;
        /// <summary>
        /// This stays null until Connected is first read or set, and Dispose passes it to the hub
        /// as it stands.
        /// </summary>
        string uniqueDriverID = null;
        /// <summary>
        /// Creates the shared driver lazily when the class is first used; an empty ProgID throws
        /// ApplicationException.
        /// </summary>
        private void CheckRealDriverExists()
        {
            // This branch is also taken when this instance has its flag set but another instance's
            // Dispose has cleared the shared driver.
            if (!realDriverExists || SharedResources.RealSafetyMonitor is null)
            {
                string driverProgID = SharedResources.ProgIdSafetyMonitor;
                if (driverProgID == "") { throw new ApplicationException("No Safety Monitor driver has been selected yet."); }
                // A driver created by another instance is reused instead of being replaced.
                if (SharedResources.RealSafetyMonitor is null) SharedResources.RealSafetyMonitor = new DriverAccess.SafetyMonitor(driverProgID);
                realDriverExists = true;
            }
        }

        /// <summary>
        /// The constructor creates no driver and no client ID, so an object can be built before any
        /// driver has been chosen.
        /// </summary>
        public SafetyMonitor()
        {
            Jalrobex.EventLogger.LogInfo("Creating Safety Monitor object");
            Profile p = new Profile();
            p.DeviceType = "SafetyMonitor";          
            p.Dispose();
        }
        private delegate DialogResult SetupDialogShower();
        public void SetupDialog()
        {
            // The form is disposed after ShowDialog on both paths.
            DriverPicker.Form1 f = new DriverPicker.Form1();
            FormCollection fc = Application.OpenForms;
            DialogResult res = DialogResult.None;
            if (fc.Count >= 1)
            {
                // The picker is marshalled to the UI thread of the first open form when one
                // exists; otherwise it is shown directly.
                res = (DialogResult)fc[0].Invoke(new SetupDialogShower(f.ShowDialog));
            }
            else
            {
                res = f.ShowDialog();
            }
            f.Dispose();

            // A new selection takes effect only once the shared driver has been cleared, because
            // CheckRealDriverExists reuses any existing RealSafetyMonitor.
            if (res == DialogResult.OK)
            {
                Profile p = new Profile();
                p.DeviceType = "SafetyMonitor";
                p.Dispose();
            }
        }

        public ArrayList SupportedActions
        {
            get
            {
                // Like every forwarding member below, this throws ApplicationException when no
                // driver ProgID has been chosen.
                CheckRealDriverExists();
                return SharedResources.RealSafetyMonitor.SupportedActions;
            }
        }

        public string Action(string actionName, string actionParameters)
        {
            CheckRealDriverExists();
            return SharedResources.RealSafetyMonitor.Action(actionName, actionParameters);
        }

        public void CommandBlind(string command, bool raw)
        {
            CheckRealDriverExists();
            SharedResources.RealSafetyMonitor.CommandBlind(command, raw);
        }

        public bool CommandBool(string command, bool raw)
        {
            CheckRealDriverExists();
            return SharedResources.RealSafetyMonitor.CommandBool(command, raw);
        }

        public string CommandString(string command, bool raw)
        {
            CheckRealDriverExists();
            return SharedResources.RealSafetyMonitor.CommandString(command, raw);
        }

        /// <summary>
        /// Disposes the shared driver only when no client remains connected, and always takes this
        /// client out of the hub.
        /// </summary>
        public void Dispose()
        {
            // A client left connected is disconnected first, so the check below sees only the others.
            if (SharedResources.mySafetyMonitorHub.IsClientConnected(uniqueDriverID))
                Connected = false;
            // With two connected clients, the first to dispose leaves the driver alone; only the
            // dispose that leaves no connected client releases it.
            if (!SharedResources.isAClientConnected(SharedResources.mySafetyMonitorHub))
            {
                try
                {
                    Jalrobex.EventLogger.LogInfo("Disposing of" + uniqueDriverID + " driver. Setting realDriverExists to false");
                    // Only this instance's flag is reset; other instances still hold true, but
                    // their null test on the shared reference makes them rebuild the driver.
                    realDriverExists = false;
                    SharedResources.RealSafetyMonitor.Dispose();
                }
                catch { }
                // This sits outside the try, so the shared reference is cleared even when the
                // driver's Dispose throws.
                SharedResources.RealSafetyMonitor = null;
            }
            // The ID is removed whether or not the driver was released.
            SharedResources.mySafetyMonitorHub.RemoveClient(uniqueDriverID);
        }

        public bool Connected
        {
            get
            {
                CheckRealDriverExists();
                // uniqueDriverID starts out null, so it is fetched from the hub on first use.
                if (uniqueDriverID is null)
                {
                    uniqueDriverID = SharedResources.mySafetyMonitorHub.GetUniqueDriverId(Marshal.GenerateProgIdForType(GetType()));
                }
                return SharedResources.mySafetyMonitorHub.IsClientConnected(uniqueDriverID);
            }
            set
            {
                CheckRealDriverExists();
                if (uniqueDriverID is null)
                {
                    uniqueDriverID = SharedResources.mySafetyMonitorHub.GetUniqueDriverId(Marshal.GenerateProgIdForType(GetType()));
                }
                Jalrobex.EventLogger.LogInfo("Setting" + uniqueDriverID + " Driver Connected state to " + value.ToString());
                // The shared flag turns on only for the first client and off only after the last
                // one disconnects.
                if (value)
                {
                    // The test runs before ConnectClient, so it sees the hub without this client:
                    // with no clients connected the flag becomes true, and a second client leaves
                    // it as it is.
                    if (!SharedResources.mySafetyMonitorHub.aClientIsStillConnected)
                    {
                        SharedResources.SafetyMonitorConnected = true;
                    }
                    SharedResources.mySafetyMonitorHub.ConnectClient(uniqueDriverID);
                }
                else
                {
                    // Disconnecting comes before the test so this client is not counted among
                    // those still connected.
                    SharedResources.mySafetyMonitorHub.DisconnectClient(uniqueDriverID);
                    if (!SharedResources.mySafetyMonitorHub.aClientIsStillConnected)
                    {
                        SharedResources.SafetyMonitorConnected = false;
                    }
                }
            }
        }

        public string Description
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealSafetyMonitor.Description;
            }
        }

        public string DriverInfo
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealSafetyMonitor.DriverInfo;
            }
        }

        public string DriverVersion
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealSafetyMonitor.DriverVersion;
            }
        }

        public short InterfaceVersion
        {
            get
            {

                CheckRealDriverExists();
                return SharedResources.RealSafetyMonitor.InterfaceVersion;
            }
        }

        public string Name
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealSafetyMonitor.Name;
            }
        }

        #region ISafetyMonitor Implementation
        /// <summary>
        /// The value is read from the driver on each call and is never cached, so a missing driver
        /// gives an exception rather than false.
        /// </summary>
        public bool IsSafe
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealSafetyMonitor.IsSafe;
            }
        }
        
        #endregion

    }
}
