/*
 * Makes a COM-registered ASCOM switch whose members hand every call to one switch driver kept in
 * SharedResources and shared by all clients of this server. Unlike the other device classes, the
 * constructor fetches this object's client ID from the switch hub at once. CheckRealDriverExists
 * then creates the underlying driver from the selected ProgID on first use, or after it has been
 * released. Connected registers the ID with the hub and sets SharedResources.SwitchConnected on
 * the first connect and clears it on the last disconnect. Dispose disconnects this client and
 * frees the shared driver when no client remains.
 */
using ASCOM;
using ASCOM.DeviceInterface;
using ASCOM.Utilities;

using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.IO.Ports;
using System.Windows.Forms;

namespace ASCOM.MeldaVo.Switch1
{
    [Guid("60d4764b-ad39-4293-9a7e-76d4ec89c28b")]
    [ServedClassName("MeldaVo Server")]
    [ProgId("ASCOM.MeldaVo.Switch")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class Switch : ReferenceCountedObjectBase, ISwitchV2
    {
        /// <summary>
        /// Set per instance, while SharedResources.RealSwitch is shared and may be reset by another
        /// instance's Dispose.
        /// </summary>
        bool realDriverExists = false;
        /// <summary>
        /// Assigned in the constructor, so the lazy null checks in Connected normally find it
        /// already set.
        /// </summary>
        string uniqueDriverID = null;
        /// <summary>
        /// Holds the same hub as SharedResources.mySwitchHub, taken in the constructor.
        /// </summary>
        private Hub myHub;

        /// <summary>
        /// Logs each time it finds no usable driver. An empty ProgID raises ApplicationException,
        /// and an existing shared driver is kept rather than replaced.
        /// </summary>
        private void CheckRealDriverExists()
        {
            if (!realDriverExists || SharedResources.RealSwitch is null)
            {
                Jalrobex.EventLogger.LogInfo("Server switch driver doesn't exist. Creating it now...");
                string driverProgID = SharedResources.ProgIdSwitch;
                if (driverProgID == "") { throw new ApplicationException("No switch driver has been selected yet."); }
                if (SharedResources.RealSwitch is null) { SharedResources.RealSwitch = new DriverAccess.Switch(driverProgID); }
                realDriverExists = true;
            }
        }

        /// <summary>
        /// The log and Profile calls run after the ID is obtained, so no driver is created yet.
        /// </summary>
        public Switch()
        {
            // The client ID comes from mySwitchHub, as Connected, Dispose and RemoveClient use it.
            myHub = SharedResources.mySwitchHub;
            uniqueDriverID = myHub.GetUniqueDriverId(Marshal.GenerateProgIdForType(GetType()));
            Jalrobex.EventLogger.LogInfo("Creating switch object");
            Profile p = new Profile();
            p.DeviceType = "Switch";
            p.Dispose();
        }

        /// <summary>
        /// When any form is already open, the picker's ShowDialog is invoked on the first open
        /// form's thread, and Invoke blocks until it closes. The returned object is cast to
        /// DialogResult.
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
                p.DeviceType = "Switch";
                p.Dispose();
            }

        }
        private delegate DialogResult SetupDialogShower();

        public ArrayList SupportedActions
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealSwitch.SupportedActions;
            }
        }

        /// <summary>
        /// The action name and parameters go to the shared driver unchanged, and its exceptions
        /// propagate to the caller.
        /// </summary>
        public string Action(string actionName, string actionParameters)
        {
            CheckRealDriverExists();
            return SharedResources.RealSwitch.Action(actionName, actionParameters);
        }

        public void CommandBlind(string command, bool raw)
        {
            CheckRealDriverExists();
            SharedResources.RealSwitch.CommandBlind(command, raw);
        }

        public bool CommandBool(string command, bool raw)
        {
            CheckRealDriverExists();
            return SharedResources.RealSwitch.CommandBool(command, raw);
        }

        public string CommandString(string command, bool raw)
        {
            CheckRealDriverExists();
            return SharedResources.RealSwitch.CommandString(command, raw);
        }

        /// <summary>
        /// Whether other clients remain is checked after this one disconnects, and RemoveClient at
        /// the end runs in every case.
        /// </summary>
        public void Dispose()
        {
            // A client left connected is disconnected first, so the check below sees only the others.
            if (SharedResources.mySwitchHub.IsClientConnected(uniqueDriverID))
                Connected = false;
            if (!SharedResources.isAClientConnected(SharedResources.mySwitchHub))
            {
                try
                {
                    Jalrobex.EventLogger.LogInfo("Disposing of" + uniqueDriverID + " driver. Setting realDriverExists to false");
                    // Only this instance's flag is cleared, and other instances rely on the null
                    // test of RealSwitch.
                    realDriverExists = false;
                    SharedResources.RealSwitch.Dispose();
                }
                catch { }                
                SharedResources.RealSwitch = null;
            }
            // Drops the ID from the hub even when the driver stays alive for other clients.
            SharedResources.mySwitchHub.RemoveClient(uniqueDriverID);
        }

        public bool Connected
        {
            get
            {
                // Reading Connected first ensures a driver exists, so it throws when none has been
                // selected.
                CheckRealDriverExists();
                if (uniqueDriverID is null)
                {
                    uniqueDriverID = SharedResources.mySwitchHub.GetUniqueDriverId(Marshal.GenerateProgIdForType(GetType()));
                }
                return SharedResources.mySwitchHub.IsClientConnected(uniqueDriverID);
            }
            set
            {
                CheckRealDriverExists();
                if (uniqueDriverID is null)
                {
                    uniqueDriverID = SharedResources.mySwitchHub.GetUniqueDriverId(Marshal.GenerateProgIdForType(GetType()));
                }
                Jalrobex.EventLogger.LogInfo("Setting" + uniqueDriverID + " Driver Connected state to " + value.ToString());
                if (value)
                {
                    // This check precedes ConnectClient so SwitchConnected is raised only when
                    // this is the first client; later clients leave it as it is.
                    if (!SharedResources.mySwitchHub.aClientIsStillConnected)
                    {
                        SharedResources.SwitchConnected = true;
                    }
                    SharedResources.mySwitchHub.ConnectClient(uniqueDriverID);
                }
                else
                {
                    // After this client leaves, the flag is cleared only if none remain. With
                    // three connected, it stays true until the third disconnects.
                    SharedResources.mySwitchHub.DisconnectClient(uniqueDriverID);
                    if (!SharedResources.mySwitchHub.aClientIsStillConnected)
                    {
                        SharedResources.SwitchConnected = false;
                    }
                }
            }
        }

        public string Description
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealSwitch.Description;
            }
        }

        public string DriverInfo
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealSwitch.DriverInfo;
            }
        }

        public string DriverVersion
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealSwitch.DriverVersion;
            }
        }

        public short InterfaceVersion
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealSwitch.InterfaceVersion;
            }
        }

        public string Name
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealSwitch.Name;
            }
        }

        #region ISwitch Implementation

        /// <summary>
        /// Switch ids passed to the methods below are forwarded unchanged, and any range check is
        /// left to the underlying driver.
        /// </summary>
        public short MaxSwitch
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealSwitch.MaxSwitch;
            }
        }

        public string GetSwitchName(short id)
        {
            CheckRealDriverExists();
            return SharedResources.RealSwitch.GetSwitchName(id);
        }

        /// <summary>
        /// Renaming goes to the shared driver, so every client of this server sees the new name.
        /// </summary>
        public void SetSwitchName(short id, string name)
        {
            CheckRealDriverExists();
            SharedResources.RealSwitch.SetSwitchName(id, name);
        }

        public string GetSwitchDescription(short id)
        {
            CheckRealDriverExists();
            return SharedResources.RealSwitch.GetSwitchDescription(id);
        }

        public bool CanWrite(short id)
        {
            CheckRealDriverExists();
            return SharedResources.RealSwitch.CanWrite(id);
        }

        public bool GetSwitch(short id)
        {
            CheckRealDriverExists();
            return SharedResources.RealSwitch.GetSwitch(id);
        }

        /// <summary>
        /// Sets the state on the shared driver, which is visible to all clients.
        /// </summary>
        public void SetSwitch(short id, bool state)
        {
            CheckRealDriverExists();
            SharedResources.RealSwitch.SetSwitch(id, state);
        }

        public double MaxSwitchValue(short id)
        {
            CheckRealDriverExists();
            return SharedResources.RealSwitch.MaxSwitchValue(id);
        }

        public double MinSwitchValue(short id)
        {
            CheckRealDriverExists();
            return SharedResources.RealSwitch.MinSwitchValue(id);
        }

        public double SwitchStep(short id)
        {
            CheckRealDriverExists();
            return SharedResources.RealSwitch.SwitchStep(id);
        }

        public double GetSwitchValue(short id)
        {
            CheckRealDriverExists();
            return SharedResources.RealSwitch.GetSwitchValue(id);
        }

        /// <summary>
        /// The value is passed through as given, and any limits from MinSwitchValue, MaxSwitchValue
        /// and SwitchStep are applied only by the driver.
        /// </summary>
        public void SetSwitchValue(short id, double value)
        {
            CheckRealDriverExists();
            SharedResources.RealSwitch.SetSwitchValue(id, value);
        }

        #endregion
    }
}
