/*
 * Provides a second COM-visible filter wheel with its own CLSID and ProgId, forwarding every call
 * to a separately chosen driver through SharedResources.RealFilterWheel2. Its shared wrapper,
 * ProgId, hub and connected flag are distinct from those the FilterWheel1 class uses, so the two
 * wheels connect and dispose independently. CheckRealDriverExists runs before each forwarded call
 * and builds the wrapper from SharedResources.ProgIdFilterWheel2 when the slot is empty.
 * Connection state is counted in SharedResources.myFilterWheel2Hub. Dispose clears the shared
 * wrapper once no client is connected.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ASCOM;
using ASCOM.DeviceInterface;
using ASCOM.Utilities;
using ASCOM.DriverAccess;

namespace ASCOM.MeldaVo.FilterWheel2
{
    //
    // The Guid attribute sets the CLSID for ASCOM.MeldaVo.FilterWheel2
    // The ClassInterface/None attribute prevents an empty interface called
    // _MeldaVo.FilterWheel2 from being created and used as the [default] interface
    //

    /// <summary>
    /// ASCOM Filter Wheel 2 Driver for MeldaVo.
    /// </summary>
    [Guid("c2b586e2-3185-4c07-a19d-4d2e278a8178")]
    [ClassInterface(ClassInterfaceType.None)]
    [ServedClassName("MeldaVo Server 2")]
    [ProgId("ASCOM.MeldaVo 2.FilterWheel")]
    [ComVisible(true)]
    public class FilterWheel : ReferenceCountedObjectBase, IFilterWheelV2
    {

        /// <summary>
        /// Per-instance flag, read together with the shared slot, since another instance's Dispose
        /// can null RealFilterWheel2 without resetting it here.
        /// </summary>
        private bool realDriverExists;
        string uniqueDriverID;

        /// <summary>
        /// Builds the wrapper only when RealFilterWheel2 is null, so every instance of this class
        /// shares one driver object. An empty ProgIdFilterWheel2 throws ApplicationException, which
        /// reaches the caller of the member that ran the check.
        /// </summary>
        private void CheckRealDriverExists()
        {
            if (!realDriverExists || SharedResources.RealFilterWheel2 == null)
            {
                string driverProgID = SharedResources.ProgIdFilterWheel2;
                if (driverProgID == "")
                    throw new System.ApplicationException("No filter wheel driver has been selected yet.");

                if (SharedResources.RealFilterWheel2 == null)
                    SharedResources.RealFilterWheel2 = new ASCOM.DriverAccess.FilterWheel(driverProgID);
                realDriverExists = true;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FilterWheel"/> class.
        /// Must be public for COM registration.
        /// </summary>
        public FilterWheel()
        {
            Jalrobex.EventLogger.LogInfo("Creating FilterWheel object");
            Profile driverProfile = new Profile();
            driverProfile.DeviceType = "FilterWheel";
            driverProfile.Dispose();
        }

        public void SetupDialog()
        {

            DriverPicker.Form1 driverDialog = new DriverPicker.Form1();

            FormCollection formCol = Application.OpenForms;
            DialogResult showResult = DialogResult.None;

            // With a form open, ShowDialog runs through that form's Invoke so the dialog is
            // created on its thread; otherwise it runs on the calling thread.
            if (formCol.Count >= 1)
                showResult = (DialogResult)formCol[0].Invoke(new SetupDialogShower(driverDialog.ShowDialog));
            else
                showResult = driverDialog.ShowDialog();
            driverDialog.Dispose();

            if (showResult == DialogResult.OK)
            {
                Profile driverProfile = new Profile();
                driverProfile.DeviceType = "FilterWheel";
                driverProfile.Dispose();
            }
        }

        /// <summary>
        /// Each forwarding member begins with CheckRealDriverExists, so all of them throw until a
        /// ProgId for this second wheel is stored.
        /// </summary>
        public ArrayList SupportedActions
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealFilterWheel2.SupportedActions;
            }
        }

        public string Action(string actionName, string actionParameters)
        {
            CheckRealDriverExists();
            return SharedResources.RealFilterWheel2.Action(actionName, actionParameters);
        }

        public void CommandBlind(string command, bool raw)
        {
            CheckRealDriverExists();
            SharedResources.RealFilterWheel2.CommandBlind(command, raw);
        }

        public bool CommandBool(string command, bool raw)
        {
            CheckRealDriverExists();
            return SharedResources.RealFilterWheel2.CommandBool(command, raw);
        }

        public string CommandString(string command, bool raw)
        {
            CheckRealDriverExists();
            return SharedResources.RealFilterWheel2.CommandString(command, raw);
        }

        /// <summary>
        /// Matches Form.ShowDialog() so SetupDialog can pass it to Control.Invoke.
        /// </summary>
        private delegate DialogResult SetupDialogShower();

        /// <summary>
        /// Disconnects this client first, closes RealFilterWheel2 only if the hub then has no
        /// connected client, and removes the client from the hub in every case.
        /// </summary>
        public void Dispose()
        {
            // A client left connected is disconnected first, so the check below sees only the others.
            if (SharedResources.myFilterWheel2Hub.IsClientConnected(uniqueDriverID))
                Connected = false;
            if (!SharedResources.isAClientConnected(SharedResources.myFilterWheel2Hub)) // No clients connected so close down real hardware
            {
                try
                {
                    Jalrobex.EventLogger.LogInfo("Disposing of" + uniqueDriverID + " driver. Setting realDriverExists to false");
                    realDriverExists = false; // Ensure that the disconnect method knows that the hardware driver no longer exists and so doesn't attempte to close it down again
                    SharedResources.RealFilterWheel2.Dispose();
                }
                catch { } // This ensures that an error during disconnect doesn't prevent the handset from appearing to close
                // Cleared even after a failed Dispose, so the next CheckRealDriverExists on any
                // instance creates a new wrapper.
                SharedResources.RealFilterWheel2 = null;
            }
            SharedResources.myFilterWheel2Hub.RemoveClient(uniqueDriverID);
        }

        /// <summary>
        /// uniqueDriverID is derived from this class's ProgId attribute, ASCOM.MeldaVo
        /// 2.FilterWheel, so its hub keys differ from those of the first filter wheel class.
        /// </summary>
        public bool Connected
        {
            get
            {
                CheckRealDriverExists();
                if (uniqueDriverID == null) uniqueDriverID = SharedResources.myFilterWheel2Hub.GetUniqueDriverId(Marshal.GenerateProgIdForType(GetType()));
                return SharedResources.myFilterWheel2Hub.IsClientConnected(uniqueDriverID);
            }
            set
            {
                CheckRealDriverExists();
                if (uniqueDriverID == null) uniqueDriverID = SharedResources.myFilterWheel2Hub.GetUniqueDriverId(Marshal.GenerateProgIdForType(GetType()));
                Jalrobex.EventLogger.LogInfo("Setting" + uniqueDriverID + " Driver Connected state to " + value.ToString());
                // The hub is asked before this client is added and after it is removed, so
                // FilterWheel2Connected becomes true only when no other client is connected and
                // false only when the last one leaves.
                if (value)
                {
                    if (!SharedResources.myFilterWheel2Hub.aClientIsStillConnected)
                        SharedResources.FilterWheel2Connected = true;
                    SharedResources.myFilterWheel2Hub.ConnectClient(uniqueDriverID);
                }
                else
                {
                    SharedResources.myFilterWheel2Hub.DisconnectClient(uniqueDriverID);
                    if (!SharedResources.myFilterWheel2Hub.aClientIsStillConnected)
                        SharedResources.FilterWheel2Connected = false;
                }
            }
        }

        public string Description
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealFilterWheel2.Description;
            }
        }

        public string DriverInfo
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealFilterWheel2.DriverInfo;
            }
        }

        public string DriverVersion
        {
            get { CheckRealDriverExists(); return SharedResources.RealFilterWheel2.DriverVersion; }
        }

        public short InterfaceVersion
        {
            get { CheckRealDriverExists(); return SharedResources.RealFilterWheel2.InterfaceVersion; }
        }

        public string Name
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealFilterWheel2.Name;
            }
        }

        /// <summary>
        /// Returned exactly as the selected driver gives it; no length check against Names is made
        /// here.
        /// </summary>
        public int[] FocusOffsets
        {
            get
            {

                CheckRealDriverExists();
                return SharedResources.RealFilterWheel2.FocusOffsets;
            }
        }

        public string[] Names
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealFilterWheel2.Names;
            }
        }

        /// <summary>
        /// Reads and writes go to the selected driver; a new position is sent unchanged, with no
        /// range check here.
        /// </summary>
        public short Position
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealFilterWheel2.Position;

            }
            set
            {
                CheckRealDriverExists();
                SharedResources.RealFilterWheel2.Position = value;
            }
        }
    }
}
