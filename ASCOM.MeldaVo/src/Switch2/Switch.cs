/*
 * Exposes a COM-visible ISwitchV2 object that forwards switch calls to one shared
 * ASCOM.DriverAccess.Switch held in SharedResources.RealSwitch2. Apart from SetupDialog, each
 * member first calls CheckRealDriverExists, which builds that driver on demand from the ProgId in
 * SharedResources.ProgIdSwitch2. Several instances can share the driver; each one registers under
 * its own ID with SharedResources.mySwitch2Hub, and Connected reads and writes that hub rather
 * than the driver. Dispose releases the shared driver only when isAClientConnected reports that no
 * hub client is left connected.
 */
using System;
using System.Collections;
using ASCOM.DeviceInterface;

namespace ASCOM.MeldaVo.Switch2
{
    using System.Diagnostics;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    /// <summary>
    /// ASCOM Switch Server
    /// </summary>
    [Guid("61d4764b-ad39-4293-9a7e-76d4ec89c28b")]
    [ServedClassName("MeldaVo Server 2")]
    [ProgId("ASCOM.MeldaVo 2.Switch")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]    
    public class Switch : ReferenceCountedObjectBase, ASCOM.DeviceInterface.ISwitchV2
    {

        /// <summary>
        /// Per-instance flag. The driver itself lives in SharedResources, so another instance may
        /// already have created it while this flag is still false.
        /// </summary>
        bool realDriverExists = false;
        /// <summary>
        /// This instance's hub ID. It stays null until Connected is first read or written, and
        /// Dispose passes it to the hub as it stands.
        /// </summary>
        string uniqueDriverID;

        /// <summary>
        /// Runs before every forwarded call. It does work when this instance has not checked yet,
        /// or when another instance's Dispose has nulled the shared driver, so a driver released
        /// elsewhere is rebuilt on this instance's next call.
        /// </summary>
        private void CheckRealDriverExists()
        {
            if (realDriverExists == false || SharedResources.RealSwitch2 == null)
            {
                Jalrobex.EventLogger.LogInfo("Server switch driver doesn't exist. Creating it now...");
                String driver = SharedResources.ProgIdSwitch2;
                // An empty ProgId makes every forwarding member throw ApplicationException until a
                // driver has been picked.
                if (driver == "") // No driver has been chosen yet
                {
                    throw new System.ApplicationException("No switch driver has been selected yet.");
                }

                // Reuses a driver that another instance already created instead of opening a
                // second one.
                if (SharedResources.RealSwitch2 == null)
                {
                    SharedResources.RealSwitch2 = (ASCOM.DriverAccess.Switch)new ASCOM.DriverAccess.Switch(driver);
                }
                realDriverExists = true;
            }
        }

        /// <summary>
        /// Logs the creation. The Profile is given the Switch device type and disposed before the
        /// constructor returns.
        /// </summary>
        public Switch() //Constructor
        {
            Jalrobex.EventLogger.LogInfo("Creating switch object");
            var profile = new ASCOM.Utilities.Profile();
            profile.DeviceType = "Switch";
            profile.Dispose();
        }

        /// <summary>
        /// Has the same shape as the parameterless Form.ShowDialog, so that call can be handed to
        /// Control.Invoke.
        /// </summary>
        delegate DialogResult SetupDialogShower();

        // ==================== INTERFACE METHODS AND PROPERTIES FROM HERE ON

        #region ASCOM Switch Members
        public void SetupDialog()
        {

            var selector = new DriverPicker.Form1();

            FormCollection collection = Application.OpenForms;
            var result = DialogResult.None;

            // When a form is already open, ShowDialog runs through that form's Invoke, which
            // executes it on the thread owning the form's handle and blocks until it returns.
            // Invoke returns an object, hence the cast. When no form is open, the dialog runs on
            // the calling thread.
            if (collection.Count >= 1)
            {
                result = (DialogResult)collection[0].Invoke(new SetupDialogShower(selector.ShowDialog));
            }

            else
            {
                result = selector.ShowDialog();
            }
            // The picker is disposed on both paths, after its result has been captured.
            selector.Dispose();

            if (result == DialogResult.OK)
            {
                var profile = new ASCOM.Utilities.Profile();
                profile.DeviceType = "Switch";
                profile.Dispose();
            }
        }

        #region Common properties and methods.
        // Properties
        public ArrayList SupportedActions
        {
            get
            {
                // Like each member below except Connected, this ensures the shared driver first,
                // so it throws ApplicationException when no ProgId is set, and then returns the
                // driver's answer unchanged.
                CheckRealDriverExists();
                return SharedResources.RealSwitch2.SupportedActions;
            }
        }


        // Methods
        public string Action(string actionName, string actionParameters)
        {
            CheckRealDriverExists();
            return SharedResources.RealSwitch2.Action(actionName, actionParameters);
        }

        public void CommandBlind(string command, bool raw)
        {
            CheckRealDriverExists();
            SharedResources.RealSwitch2.CommandBlind(command, raw);
        }

        public bool CommandBool(string command, bool raw)
        {
            CheckRealDriverExists();
            return SharedResources.RealSwitch2.CommandBool(command, raw);
        }

        public string CommandString(string command, bool raw)
        {
            CheckRealDriverExists();
            return SharedResources.RealSwitch2.CommandString(command, raw);
        }

        public void Dispose()
        {
            // A client left connected is disconnected first, so the check below sees only the others.
            if (SharedResources.mySwitch2Hub.IsClientConnected(uniqueDriverID))
                Connected = false;
            // Runs after this instance's own disconnect. Example: clients A and B are connected
            // and A disposes; B is still connected, so the driver survives. When B later disposes,
            // nothing is connected and the driver is released.
            if (!SharedResources.isAClientConnected(SharedResources.mySwitch2Hub))
            {
                try
                {
                    // Any exception from the driver's Dispose is swallowed. The reference is
                    // nulled either way, so the next CheckRealDriverExists builds a fresh driver.
                    Jalrobex.EventLogger.LogInfo("Disposing of" + uniqueDriverID + " driver. Setting realDriverExists to false");
                    realDriverExists = false; //This will force the DLL to check the profile store and recreate a new driver if necessary.
                    SharedResources.RealSwitch2.Dispose();
                }
                catch { }
                SharedResources.RealSwitch2 = null;
            }
            // Removal happens whether or not the driver was released.
            SharedResources.mySwitch2Hub.RemoveClient(uniqueDriverID); // Stop tracking this instance

        }

        // Properties from the Device
        public bool Connected
        {
            get
            {
                // The answer comes from the hub's record for this instance, not from the real
                // driver. The check still makes the getter throw when no driver is selected.
                CheckRealDriverExists();

                // The ID is requested once, using the ProgId that Marshal.GenerateProgIdForType
                // gives for this class, and it is cached for later calls and for Dispose.
                if (uniqueDriverID == null)
                {
                    uniqueDriverID = SharedResources.mySwitch2Hub.GetUniqueDriverId(Marshal.GenerateProgIdForType(this.GetType()));
                }

                return SharedResources.mySwitch2Hub.IsClientConnected(uniqueDriverID);
            }
            set
            {
                CheckRealDriverExists();
                if (uniqueDriverID == null)
                {
                    uniqueDriverID = SharedResources.mySwitch2Hub.GetUniqueDriverId(Marshal.GenerateProgIdForType(this.GetType()));
                }

                Jalrobex.EventLogger.LogInfo("Setting" + uniqueDriverID + " Driver Connected state to " + value.ToString());
                // The aClientIsStillConnected test runs before this client registers, so it sees
                // only other clients. Example: A connects with nobody else, so Switch2Connected
                // becomes true; B connects while A is still counted, so the flag is left alone; A
                // disconnects, B remains, and the flag stays true; B disconnects, nobody remains,
                // and the flag becomes false.
                if (value)
                {
                    if (!SharedResources.mySwitch2Hub.aClientIsStillConnected)
                    {
                        SharedResources.Switch2Connected = true;
                    }
                    SharedResources.mySwitch2Hub.ConnectClient(uniqueDriverID);
                }
                else
                {
                    // This client deregisters first, so the check that follows leaves it out.
                    SharedResources.mySwitch2Hub.DisconnectClient(uniqueDriverID);
                    if (!SharedResources.mySwitch2Hub.aClientIsStillConnected)
                    {
                        SharedResources.Switch2Connected = false;
                    }
                }
            }
        }
        public string Description
        {
            get { CheckRealDriverExists(); return SharedResources.RealSwitch2.Description; }
        }
        public string DriverInfo
        {
            get { CheckRealDriverExists(); return SharedResources.RealSwitch2.DriverInfo; }
        }
        public string DriverVersion
        {
            get { CheckRealDriverExists(); return SharedResources.RealSwitch2.DriverVersion; }
        }
        public short InterfaceVersion
        {
            get { CheckRealDriverExists(); return SharedResources.RealSwitch2.InterfaceVersion; }
        }
        public string Name
        {
            get { CheckRealDriverExists(); return SharedResources.RealSwitch2.Name; }
        }

        #endregion
        /// <summary>
        /// The switch-specific members below pass id, name, state and value through unchanged; no
        /// range check on id is done here.
        /// </summary>
        public short MaxSwitch
        {
            get { CheckRealDriverExists(); return SharedResources.RealSwitch2.MaxSwitch; }
        }

        public string GetSwitchName(short id)
        {
            CheckRealDriverExists(); return SharedResources.RealSwitch2.GetSwitchName(id);
        }

        public void SetSwitchName(short id, string name)
        {
            CheckRealDriverExists(); SharedResources.RealSwitch2.SetSwitchName(id, name);
        }

        public string GetSwitchDescription(short id)
        {
            CheckRealDriverExists(); return SharedResources.RealSwitch2.GetSwitchDescription(id);
        }

        public bool CanWrite(short id)
        {
            CheckRealDriverExists(); return SharedResources.RealSwitch2.CanWrite(id);
        }

        public bool GetSwitch(short id)
        {
            CheckRealDriverExists(); return SharedResources.RealSwitch2.GetSwitch(id);
        }

        public void SetSwitch(short id, bool state)
        {
            CheckRealDriverExists(); SharedResources.RealSwitch2.SetSwitch(id, state);
            return;
        }

        public double MaxSwitchValue(short id)
        {
            CheckRealDriverExists(); return SharedResources.RealSwitch2.MaxSwitchValue(id);
        }

        public double MinSwitchValue(short id)
        {
            CheckRealDriverExists(); return SharedResources.RealSwitch2.MinSwitchValue(id);
        }

        public double SwitchStep(short id)
        {
            CheckRealDriverExists(); return SharedResources.RealSwitch2.SwitchStep(id);
        }

        public double GetSwitchValue(short id)
        {
            CheckRealDriverExists(); return SharedResources.RealSwitch2.GetSwitchValue(id);
        }

        public void SetSwitchValue(short id, double value)
        {
            CheckRealDriverExists(); SharedResources.RealSwitch2.SetSwitchValue(id, value);
        }
        #endregion
    }
}
