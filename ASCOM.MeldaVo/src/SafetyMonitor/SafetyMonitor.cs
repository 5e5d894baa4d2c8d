/*
 * Publishes a COM-registered ASCOM safety monitor whose members all delegate to one safety monitor
 * driver shared through SharedResources. Before each delegated call, CheckRealDriverExists builds
 * that driver from the selected ProgID if it is missing. Connected tracks this object as a client
 * of the shared safety monitor hub and toggles SharedResources.SafetyMonitor2Connected as the
 * first client joins and the last leaves. Dispose drops this client and releases the shared driver
 * once the hub reports no client still connected.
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

namespace ASCOM.MeldaVo.SafetyMonitor
{
    [Guid("3040900c-416f-4519-882a-6939b9d9f319")]
    [ServedClassName("MeldaVo Server 2")]
    [ProgId("ASCOM.MeldaVo 2.SafetyMonitor")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class SafetyMonitor : ReferenceCountedObjectBase, ISafetyMonitor
    {
        
        /// <summary>
        /// True once this instance has confirmed the shared driver, but the driver can still be
        /// cleared by another instance's Dispose.
        /// </summary>
        bool realDriverExists = false;
        /// <summary>
        /// Filled on the first use of Connected.
        /// </summary>
        string uniqueDriverID = null;
        /// <summary>
        /// Throws ApplicationException when the stored ProgID is empty. An existing shared driver
        /// is kept, and a new one is created only when none is held.
        /// </summary>
        private void CheckRealDriverExists()
        {
            if (!realDriverExists || SharedResources.RealSafetyMonitor2 is null)
            {
                string driverProgID = SharedResources.ProgIdSafetyMonitor2;
                if (driverProgID == "") { throw new ApplicationException("No Safety Monitor driver has been selected yet."); }
                if (SharedResources.RealSafetyMonitor2 is null) SharedResources.RealSafetyMonitor2 = new DriverAccess.SafetyMonitor(driverProgID);
                realDriverExists = true;
            }
        }

        public SafetyMonitor()
        {
            Jalrobex.EventLogger.LogInfo("Creating Safety Monitor object");
            Profile p = new Profile();
            p.DeviceType = "SafetyMonitor";          
            p.Dispose();
        }
        private delegate DialogResult SetupDialogShower();
        /// <summary>
        /// If the process has an open form, the picker is shown through that form's Invoke so it
        /// runs on its thread. The boxed result is cast back to DialogResult.
        /// </summary>
        public void SetupDialog()
        {
            DriverPicker.Form1 f = new DriverPicker.Form1();
            FormCollection fc = Application.OpenForms;
            DialogResult res = DialogResult.None;
            if (fc.Count >= 1)
            {
                res = (DialogResult)fc[0].Invoke(new SetupDialogShower(f.ShowDialog));
            }
            else
            {
                res = f.ShowDialog();
            }
            f.Dispose();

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
                CheckRealDriverExists();
                return SharedResources.RealSafetyMonitor2.SupportedActions;
            }
        }

        /// <summary>
        /// No connection check precedes these calls, so they reach the driver whenever one can be
        /// created.
        /// </summary>
        public string Action(string actionName, string actionParameters)
        {
            CheckRealDriverExists();
            return SharedResources.RealSafetyMonitor2.Action(actionName, actionParameters);
        }

        public void CommandBlind(string command, bool raw)
        {
            CheckRealDriverExists();
            SharedResources.RealSafetyMonitor2.CommandBlind(command, raw);
        }

        public bool CommandBool(string command, bool raw)
        {
            CheckRealDriverExists();
            return SharedResources.RealSafetyMonitor2.CommandBool(command, raw);
        }

        public string CommandString(string command, bool raw)
        {
            CheckRealDriverExists();
            return SharedResources.RealSafetyMonitor2.CommandString(command, raw);
        }

        /// <summary>
        /// Other clients are checked only after this one has been disconnected, and removal from
        /// the hub comes last.
        /// </summary>
        public void Dispose()
        {
            // A client left connected is disconnected first, so the check below sees only the others.
            if (SharedResources.mySafetyMonitor2Hub.IsClientConnected(uniqueDriverID))
                Connected = false;
            if (!SharedResources.isAClientConnected(SharedResources.mySafetyMonitor2Hub))
            {
                try
                {
                    Jalrobex.EventLogger.LogInfo("Disposing of" + uniqueDriverID + " driver. Setting realDriverExists to false");
                    realDriverExists = false;
                    // Exceptions from the driver's Dispose are ignored, and the shared reference
                    // is nulled regardless.
                    SharedResources.RealSafetyMonitor2.Dispose();
                }
                catch { }
                SharedResources.RealSafetyMonitor2 = null;
            }
            SharedResources.mySafetyMonitor2Hub.RemoveClient(uniqueDriverID);
        }

        /// <summary>
        /// The getter also runs CheckRealDriverExists, so querying the state fails until a driver
        /// has been chosen.
        /// </summary>
        public bool Connected
        {
            get
            {
                CheckRealDriverExists();
                if (uniqueDriverID is null)
                {
                    uniqueDriverID = SharedResources.mySafetyMonitor2Hub.GetUniqueDriverId(Marshal.GenerateProgIdForType(GetType()));
                }
                return SharedResources.mySafetyMonitor2Hub.IsClientConnected(uniqueDriverID);
            }
            set
            {
                CheckRealDriverExists();
                if (uniqueDriverID is null)
                {
                    uniqueDriverID = SharedResources.mySafetyMonitor2Hub.GetUniqueDriverId(Marshal.GenerateProgIdForType(GetType()));
                }
                Jalrobex.EventLogger.LogInfo("Setting" + uniqueDriverID + " Driver Connected state to " + value.ToString());
                if (value)
                {
                    // The flag is set before this client joins, so only a connect made while no
                    // client is connected changes it.
                    if (!SharedResources.mySafetyMonitor2Hub.aClientIsStillConnected)
                    {
                        SharedResources.SafetyMonitor2Connected = true;
                    }
                    SharedResources.mySafetyMonitor2Hub.ConnectClient(uniqueDriverID);
                }
                else
                {
                    // The flag is cleared only if no client remains after this one leaves.
                    SharedResources.mySafetyMonitor2Hub.DisconnectClient(uniqueDriverID);
                    if (!SharedResources.mySafetyMonitor2Hub.aClientIsStillConnected)
                    {
                        SharedResources.SafetyMonitor2Connected = false;
                    }
                }
            }
        }

        public string Description
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealSafetyMonitor2.Description;
            }
        }

        public string DriverInfo
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealSafetyMonitor2.DriverInfo;
            }
        }

        public string DriverVersion
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealSafetyMonitor2.DriverVersion;
            }
        }

        public short InterfaceVersion
        {
            get
            {

                CheckRealDriverExists();
                return SharedResources.RealSafetyMonitor2.InterfaceVersion;
            }
        }

        public string Name
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealSafetyMonitor2.Name;
            }
        }

        #region ISafetyMonitor Implementation
        /// <summary>
        /// Read live from the shared driver on every call, with no cached value.
        /// </summary>
        public bool IsSafe
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealSafetyMonitor2.IsSafe;
            }
        }
        
        #endregion

    }
}
