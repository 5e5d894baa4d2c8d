using System;
using System.Collections;
using System.Runtime.InteropServices;

using ASCOM;
using ASCOM.DeviceInterface;

namespace ASCOM.MeldaVo
{
    //
    // Your driver's DeviceID is ASCOM.MeldaVo.SafetyMonitor
    //
    // The Guid attribute sets the CLSID for ASCOM.MeldaVo.SafetyMonitor
    // The ClassInterface/None attribute prevents an empty interface called
    // _MeldaVoSafetyMonitor from being created and used as the [default] interface
    //
    [ServedClassName("MeldaVo Server")]
    [Guid("3040900c-416f-4509-882a-6939b9d9f319")]
    [ComVisible(true)]
    [ProgId("ASCOM.MeldaVo.SafetyMonitor")]
    [ClassInterface(ClassInterfaceType.None)]
    public class SafetyMonitor : ReferenceCountedObjectBase, ISafetyMonitor
    {
        bool realDriverExists = false;
        private delegate System.Windows.Forms.DialogResult SetupDialogShower();

        private void CheckRealDriverExists()
        {
            // The real driver is created once per hub object and then reused, until Dispose clears
            // the flag. While no driver has been picked, every forwarded member throws instead of
            // returning a default value.
            if (!realDriverExists || SharedResources.RealSafetyMonitor == null)
            {
                string progId = SharedResources.ProgIdSafetyMonitor;
                // An empty ProgId means no driver has been picked in the dialog yet.
                if (progId == "")
                {
                    throw new System.ApplicationException("No Safety Monitor driver has been selected yet.");
                }
                // The driver is kept in SharedResources, not in this object, so the field is
                // shared by all hub objects; a hub object creates it only when no other has.
                if (SharedResources.RealSafetyMonitor == null)
                    SharedResources.RealSafetyMonitor = new ASCOM.DriverAccess.SafetyMonitor(progId);
                realDriverExists = true;
            }
        }

        public SafetyMonitor()
        {
            Jalrobex.EventLogger.LogInfo("Creating Safety Monitor object");
            // The profile is created and its DeviceType set, but it is not used after that.
            ASCOM.Utilities.Profile profile = new ASCOM.Utilities.Profile();
            profile.DeviceType = "SafetyMonitor";
            profile.Dispose();
        }

        //
        // PUBLIC COM INTERFACE ISafetyMonitor IMPLEMENTATION
        //

        #region Common properties and methods.

        /// <summary>
        /// Displays the driver picker dialog, on the thread of the first open form if there is one.
        /// </summary>
        public void SetupDialog()
        {
            DriverPicker.Form1 mydlg = new DriverPicker.Form1();
            System.Windows.Forms.FormCollection fc = System.Windows.Forms.Application.OpenForms;
            System.Windows.Forms.DialogResult result = System.Windows.Forms.DialogResult.None;
            // With no open forms there is no UI thread to marshal to, so the dialog runs on the
            // calling thread.
            if (fc.Count >= 1)
            {
                // Runs ShowDialog on the thread that owns the first open form, so the dialog is
                // created on the UI thread that already exists; the boxed DialogResult that Invoke
                // returns is unboxed here.
                result = (System.Windows.Forms.DialogResult)fc[0].Invoke(new SetupDialogShower(mydlg.ShowDialog));
            }
            else
            {
                result = mydlg.ShowDialog();
            }
            mydlg.Dispose();
            // Nothing is stored on OK: the profile is created and its DeviceType set, and no value
            // is written.
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                ASCOM.Utilities.Profile profile = new ASCOM.Utilities.Profile();
                profile.DeviceType = "SafetyMonitor";
                profile.Dispose();
            }
        }

        public ArrayList SupportedActions
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealSafetyMonitor.SupportedActions;
            }
        }

        public String Action(string actionName, string actionParameters)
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

        public void Dispose()
        {
            try
            {
                Jalrobex.EventLogger.LogInfo("Disposing of SafetyMonitor driver. Setting SafetyMonitor realDriverExists to false");
                // The flag is cleared first, so the next call creates a new driver even if
                // disposing the old one throws.
                realDriverExists = false;
                SharedResources.RealSafetyMonitor.Dispose();
            }
            catch { }
            SharedResources.RealSafetyMonitor = null;
        }

        /// <summary>
        /// Set True to connect, False to disconnect.
        /// Reading the property returns the connected state kept by this hub.
        /// </summary>
        /// <value><c>true</c> if connected; otherwise, <c>false</c>.</value>
        public bool Connected
        {
            // Reads the state through SharedResources, which asks the real driver.
            get
            {
                CheckRealDriverExists();
                return SharedResources.SafetyMonitorConnected;
            }
            // SharedResources passes Connected to the real driver for the first true and the last
            // false. The call still fails if no driver has been picked.
            set
            {
                Jalrobex.EventLogger.LogInfo("Setting SafetyMonitor Driver Connected state to " + value.ToString());
                CheckRealDriverExists();
                SharedResources.SafetyMonitorConnected = value;
            }
        }

        /// <summary>
        /// Returns a description of the device, such as manufacturer and model number. Any ASCII characters may be used.
        /// </summary>
        /// <value>The description.</value>
        public string Description
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealSafetyMonitor.Description;
            }
        }

        /// <summary>
        /// Returns a description of the driver. Any ASCII characters may be used.
        /// </summary>
        /// <value>The device info.</value>
        public string DriverInfo
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealSafetyMonitor.DriverInfo;
            }
        }

        /// <summary>
        /// Returns a string containing only the major and minor version of the driver.
        /// </summary>
        /// <value>The driver version.</value>
        public string DriverVersion
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealSafetyMonitor.DriverVersion;
            }
        }

        /// <summary>
        /// Returns the interface version of the selected driver.
        /// </summary>
        /// <value>The interface version.</value>
        public Int16 InterfaceVersion
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealSafetyMonitor.InterfaceVersion;
            }
        }

        /// <summary>
        /// The short name of the driver, for display purposes
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealSafetyMonitor.Name;
            }
        }
        #endregion

        #region ISafetyMonitor Implementation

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
