using ASCOM;
using ASCOM.Utilities;
using ASCOM.DeviceInterface;
using System;
using System.Collections;
using System.Runtime.InteropServices;

using System.Windows.Forms;
using DriverPicker;


namespace ASCOM.MeldaVo.Focuser1
{
    //
    // Define the interface for the driver
    [Guid("50fcef9f-f5fe-4a27-ad15-c60ac232874a")]
    [ProgId("ASCOM.MeldaVo.Focuser")]
    [ServedClassName("MeldaVo Server")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class Focuser : ReferenceCountedObjectBase,IFocuserV3
    {

        // flag for if the hardware driver has already been created
        private bool realDriverExists = false;
        /// <summary>
        /// Per-client key into the focuser hub. It stays null until Connected or Link is used, so
        /// Dispose can pass null to RemoveClient.
        /// </summary>
        string uniqueDriverID;

        #region Setup
        //
		// PUBLIC COM INTERFACE IFocuserV3 IMPLEMENTATION
        //

        // This method simply makes a new instance of the <Device>HardwareClass class
        private void CheckRealDriverExists()
        {
            // The flag is per COM object, while RealFocuser is shared by all clients of this
            // focuser.
            if (!realDriverExists || SharedResources.RealFocuser == null)
            {
                // This reads ProgIdFocuser; the second focuser uses its own ProgId and driver.
                string driverProgId = SharedResources.ProgIdFocuser;
                // An empty ProgId means nothing has been selected. The throw leaves the flag false
                // so a later call retries.
                if (driverProgId == "")
                    throw new System.ApplicationException("No Focuser driver has been selected yet.");

                // Only the first object creates RealFocuser; later objects share it.
                if (SharedResources.RealFocuser == null)
                    SharedResources.RealFocuser = new DriverAccess.Focuser(driverProgId);

                // This is set only after creation succeeds, so a failed constructor is retried.
                realDriverExists = true;
            }
        }

		/// <summary>
		/// Initializes a new instance of the <see cref="Focuser"/> class.
		/// Must be public to successfully register for COM.
		/// </summary>
        public Focuser()
        {
            // Unlike the other device classes, this constructor creates no Profile.
            Jalrobex.EventLogger.LogInfo("Creating Focuser object");
        }

        
		/// <summary>
		/// Launches a configuration dialog for the driver.  The call will not return
		/// until the user clicks OK or cancel manually.
		/// </summary>
        public void SetupDialog()
        {
            // The same picker form is used for all device types.
            Form1 driverDialog = new Form1();

            // When the server has a form open, Invoke runs ShowDialog on that form's thread, not
            // the COM calling thread.
            FormCollection fc = Application.OpenForms;
            DialogResult result = System.Windows.Forms.DialogResult.None;
            // With no open form, the dialog is shown modally on the calling thread.
            if (fc.Count >= 1)
            {
                // in order to change the UI values, you have to do some C# invoking magic to get it back in the main app
                result = (DialogResult)fc[0].Invoke(
                    new Focuser.SetupDialogShower(driverDialog.ShowDialog)
                    );
            }
            else
            {
                result = driverDialog.ShowDialog()
                    ;
            }
            driverDialog.Dispose();
            // On OK only a local Profile is created. ProgIdFocuser is read when the driver is next
            // created.
            if (result == DialogResult.OK)
            {
                Profile driverProfile = new Profile();
                driverProfile.DeviceType = "Focuser";
                driverProfile.Dispose();
            }
        }
        /// <summary>
        /// This matches Form.ShowDialog() so Control.Invoke can call it and return its result.
        /// </summary>
        private delegate System.Windows.Forms.DialogResult SetupDialogShower();

        #endregion

        #region -- Untested Functions
        /// <summary>
        /// </summary>
        /// <param name="actionName"></param>
        /// <param name="actionParameters"></param>
        /// <returns></returns>
        public string Action(string actionName, string actionParameters)
        {
            // Every pass-through ensures the shared driver exists first.
            CheckRealDriverExists();
            return SharedResources.RealFocuser.Action(actionName, actionParameters);
        }

        /// <summary>
        /// </summary>
        /// <param name="command"></param>
        /// <param name="raw"></param>
        public void CommandBlind(string command, bool raw)
        {
            CheckRealDriverExists();
            SharedResources.RealFocuser.CommandBlind(command, raw);
        }
        /// <summary>
        /// </summary>
        /// <param name="command"></param>
        /// <param name="raw"></param>
        /// <returns></returns>
        public bool CommandBool(string command, bool raw)
        {
            CheckRealDriverExists();
            return SharedResources.RealFocuser.CommandBool(command, raw);
        }
        /// <summary>
        /// </summary>
        /// <param name="command"></param>
        /// <param name="raw"></param>
        /// <returns></returns>
        public string CommandString(string command, bool raw)
        {
            CheckRealDriverExists();
            return SharedResources.RealFocuser.CommandString(command, raw);
        }
        /// <summary>
        /// disposes of the real driver if no client is still connected; the uniqueidentifier is removed. 
        /// </summary>
        public void Dispose()
        {
            // A client left connected is disconnected first, so the check below sees only the others.
            if (SharedResources.myFocuserHub.IsClientConnected(uniqueDriverID))
                Connected = false;
            // The driver is released only when the focuser hub has no connected client. The hub
            // entry is always removed below.
            if (!SharedResources.isAClientConnected(SharedResources.myFocuserHub))
            {
                // Any failure is swallowed so Dispose does not throw.
                try
                {
                    // Unlike the other classes, this log line leaves out the client ID.
                    Jalrobex.EventLogger.LogInfo("Disposing of focuser driver. Setting focuser realDriverExists to false");
                    // The flag is cleared first, so a failed release still leads to a recheck on
                    // the next call.
                    this.realDriverExists = false;
                    SharedResources.RealFocuser.Dispose();

                }
                catch { }
                // Setting this to null lets the next caller create a fresh driver.
                SharedResources.RealFocuser = null;
            }
            // This runs in every case, so the hub stops tracking this client.
            SharedResources.myFocuserHub.RemoveClient(uniqueDriverID);
        }
        #endregion
        #region -- Connected Bit --
        /// <summary>
        /// returns true if the client states that its connected. 
        /// </summary>
        /// <exception cref="ASCOM.NotConnectedException">Successful completion of all functions, properties and methods that need hardware connection is dependent on Connected set to True.</exception>
        /// <exception cref="ASCOM.DriverException">.Connected is implemented as Boolean. There is no possibility of an unsuccessful read, other than those exceptions indicated above. If Connected = True, the ASCOM Client is connected to the device hardware. If Connected = False, the Client is not connected to the device and device must be polled for its current status.</exception>
        public bool Connected
        {
            // This reports this client's state in the hub, not the hardware state.
            get
            {
                this.CheckRealDriverExists();
                if (uniqueDriverID == null)
                {
                    // The ID comes from this type's ProgId and is reused once created.
                    uniqueDriverID = SharedResources.myFocuserHub.GetUniqueDriverId(Marshal.GenerateProgIdForType(this.GetType()));
                }
                return SharedResources.myFocuserHub.IsClientConnected(uniqueDriverID);
            }
            set
            {
                // Setting Connected can create the driver as a side effect.
                this.CheckRealDriverExists();
                if (uniqueDriverID == null)
                {
                    uniqueDriverID = SharedResources.myFocuserHub.GetUniqueDriverId(Marshal.GenerateProgIdForType(this.GetType()));
                }
                Jalrobex.EventLogger.LogInfo("Setting" + uniqueDriverID + " Driver Connected state to " + value.ToString());
                if (value)
                {
                    // if not connected and this command is for connection set RealDriverConnected to true
                    if (!SharedResources.myFocuserHub.aClientIsStillConnected)
                    {
                        // Only the first connecting client sets this, and it does so before being
                        // registered in the hub.
                        SharedResources.FocuserConnected = true;
                    }
                    SharedResources.myFocuserHub.ConnectClient(uniqueDriverID);
                }
                else
                {
                    // The client is removed before the check, so the hardware is switched off only
                    // when the last client leaves.
                    SharedResources.myFocuserHub.DisconnectClient(uniqueDriverID);

                    // the value is false this is a command to disconnect
                    if (SharedResources.myFocuserHub.aClientIsStillConnected==false)
                    {
                        SharedResources.FocuserConnected = false;
                    }

                }
            }
        }
        #endregion
        #region -- unmodified --
        /// <summary>
        /// 
        /// </summary>
        /// <exception cref="ASCOM.DriverException">Must throw an exception if the call was not successful</exception>
        public string Description
        {
            // Identity properties come from the wrapped driver.
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealFocuser.Description;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <exception cref="ASCOM.DriverException">Must throw an exception if the call was not successful</exception>
        public string DriverInfo
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealFocuser.DriverInfo;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <exception cref="ASCOM.DriverException">Must throw an exception if the call was not successful</exception>
        public string DriverVersion
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealFocuser.DriverVersion;
            }

        }
        /// <summary>
        /// 
        /// </summary>
        /// <exception cref="ASCOM.DriverException">Must throw an exception if the call was not successful</exception>
        public short InterfaceVersion
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealFocuser.InterfaceVersion;
            }

        }
        /// <summary>
        /// 
        /// </summary>
        /// <exception cref="ASCOM.DriverException">Must throw an exception if the call was not successful</exception>
        public string Name
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealFocuser.Name;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <exception cref="ASCOM.DriverException">Must throw an exception if the call was not successful</exception>
        public ArrayList SupportedActions
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealFocuser.SupportedActions;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <exception cref="ASCOM.DriverException">Must throw an exception if the call was not successful</exception>
        public bool Absolute
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealFocuser.Absolute;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <exception cref="ASCOM.DriverException">Must throw an exception if the call was not successful</exception>
        public void Halt()
        {
            // Halt and Move go to the shared hardware, so any client can stop or move the focuser.
            CheckRealDriverExists();
            SharedResources.RealFocuser.Halt();
        }
        /// <summary>
        /// 
        /// </summary>
        /// <exception cref="ASCOM.DriverException">Must throw an exception if the call was not successful</exception>
        public bool IsMoving
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealFocuser.IsMoving;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <exception cref="ASCOM.DriverException">Must throw an exception if the call was not successful</exception>
        public bool Link
        {
            // Link is another name for Connected and follows the same per-client rules.
            get
            {
                CheckRealDriverExists();
                return this.Connected;
            }
            set
            {
                CheckRealDriverExists();
                this.Connected = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <exception cref="ASCOM.DriverException">Must throw an exception if the call was not successful</exception>
        public int MaxIncrement
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealFocuser.MaxIncrement;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <exception cref="ASCOM.DriverException">Must throw an exception if the call was not successful</exception>
        public int MaxStep
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealFocuser.MaxStep;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="Position"></param>
        /// <exception cref="ASCOM.DriverException">Must throw an exception if the call was not successful</exception>
        public void Move(int Position)
        {
            CheckRealDriverExists();
            SharedResources.RealFocuser.Move(Position);
        }
        /// <summary>
        /// 
        /// </summary>
        /// <exception cref="ASCOM.DriverException">Must throw an exception if the call was not successful</exception>
        public int Position
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealFocuser.Position;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <exception cref="ASCOM.DriverException">Must throw an exception if the call was not successful</exception>
        public double StepSize
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealFocuser.StepSize;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <exception cref="ASCOM.DriverException">Must throw an exception if the call was not successful</exception>
        public bool TempComp
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealFocuser.TempComp;
            }
            // TempComp is shared hardware state; a write by one client changes it for all.
            set
            {
                CheckRealDriverExists();
                SharedResources.RealFocuser.TempComp = value;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <exception cref="ASCOM.DriverException">Must throw an exception if the call was not successful</exception>
        public bool TempCompAvailable
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealFocuser.TempCompAvailable;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <exception cref="ASCOM.DriverException">Must throw an exception if the call was not successful</exception>
        public double Temperature
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealFocuser.Temperature;
            }
        }
        #endregion     
    }
}
