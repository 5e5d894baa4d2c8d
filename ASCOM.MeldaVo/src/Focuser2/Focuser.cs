using ASCOM;
using ASCOM.Utilities;
using ASCOM.DeviceInterface;
using System;
using System.Collections;
using System.Runtime.InteropServices;

using System.Windows.Forms;
using DriverPicker;


namespace ASCOM.MeldaVo.Focuser2
{
    //
    // Define the interface for the driver
    [Guid("51fcef9f-f5fe-4a27-ad15-c60ac232874a")]
    [ProgId("ASCOM.MeldaVo 2.Focuser")]
    [ServedClassName("MeldaVo Server 2")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class Focuser : ReferenceCountedObjectBase, IFocuserV3
    {

        // flag for if the hardware driver has already been created
        private bool realDriverExists = false;
        /// <summary>
        /// Per-client key into the Focuser2 hub. It stays null until Connected or Link is first
        /// used, so Dispose can pass null to RemoveClient.
        /// </summary>
        string uniqueDriverID;

        #region Setup
        //
		// PUBLIC COM INTERFACE IFocuserV3 IMPLEMENTATION
        //

        // This method simply makes a new instance of the <Device>HardwareClass class
        private void CheckRealDriverExists()
        {
            // The flag is per COM object, while RealFocuser2 is shared by all clients of this
            // second focuser.
            if (!realDriverExists || SharedResources.RealFocuser2 == null)
            {
                // This reads ProgIdFocuser2, which keeps this focuser separate from the first one
                // even though the class names match.
                string driverProgId = SharedResources.ProgIdFocuser2;
                // An empty ProgId means nothing has been selected. The throw leaves the flag false
                // so the next call retries.
                if (driverProgId == "")
                    throw new System.ApplicationException("No Focuser driver has been selected yet.");

                // Only the first object creates RealFocuser2; later objects share it.
                if (SharedResources.RealFocuser2 == null)
                    SharedResources.RealFocuser2 = new DriverAccess.Focuser(driverProgId);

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
            // The log text is the same as Focuser1's, so the two focusers cannot be told apart in
            // the log.
            Jalrobex.EventLogger.LogInfo("Creating Focuser object");
            Profile driverProfile = new Profile();
            driverProfile.DeviceType = "Focuser";
            driverProfile.Dispose();
        }

        
		/// <summary>
		/// Launches a configuration dialog for the driver.  The call will not return
		/// until the user clicks OK or cancel manually.
		/// </summary>
        public void SetupDialog()
        {
            // The same picker form is used for every device type.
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
            // On OK only a local Profile is created. ProgIdFocuser2 is read when the driver is
            // next created.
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
            return SharedResources.RealFocuser2.Action(actionName, actionParameters);
        }

        /// <summary>
        /// </summary>
        /// <param name="command"></param>
        /// <param name="raw"></param>
        public void CommandBlind(string command, bool raw)
        {
            CheckRealDriverExists();
            SharedResources.RealFocuser2.CommandBlind(command, raw);
        }
        /// <summary>
        /// </summary>
        /// <param name="command"></param>
        /// <param name="raw"></param>
        /// <returns></returns>
        public bool CommandBool(string command, bool raw)
        {
            CheckRealDriverExists();
            return SharedResources.RealFocuser2.CommandBool(command, raw);
        }
        /// <summary>
        /// </summary>
        /// <param name="command"></param>
        /// <param name="raw"></param>
        /// <returns></returns>
        public string CommandString(string command, bool raw)
        {
            CheckRealDriverExists();
            return SharedResources.RealFocuser2.CommandString(command, raw);
        }
        /// <summary>
        /// disposes of the real driver if no client is still connected; the uniqueidentifier is removed. 
        /// </summary>
        public void Dispose()
        {
            // A client left connected is disconnected first, so the check below sees only the others.
            if (SharedResources.myFocuser2Hub.IsClientConnected(uniqueDriverID))
                Connected = false;
            // The driver is released only when the Focuser2 hub has no connected client. The hub
            // entry is always removed below.
            if (!SharedResources.isAClientConnected(SharedResources.myFocuser2Hub))
            {
                // Any failure is swallowed so Dispose does not throw to the COM caller.
                try
                {
                    Jalrobex.EventLogger.LogInfo("Disposing of" + uniqueDriverID + " driver. Setting realDriverExists to false");
                    // The flag is cleared first, so a failed release still leads to a recheck on
                    // the next call.
                    this.realDriverExists = false;
                    SharedResources.RealFocuser2.Dispose();

                }
                catch { }
                // Setting this to null lets the next caller create a fresh driver.
                SharedResources.RealFocuser2 = null;
            }
            // This runs in every case, so the hub stops tracking this client.
            SharedResources.myFocuser2Hub.RemoveClient(uniqueDriverID);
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
                    // The ID comes from this type's ProgId and is reused for the object's
                    // lifetime.
                    uniqueDriverID = SharedResources.myFocuser2Hub.GetUniqueDriverId(Marshal.GenerateProgIdForType(this.GetType()));
                }
                return SharedResources.myFocuser2Hub.IsClientConnected(uniqueDriverID);
            }
            set
            {
                // Setting Connected can create the driver as a side effect.
                this.CheckRealDriverExists();
                if (uniqueDriverID == null)
                {
                    uniqueDriverID = SharedResources.myFocuser2Hub.GetUniqueDriverId(Marshal.GenerateProgIdForType(this.GetType()));
                }
                Jalrobex.EventLogger.LogInfo("Setting" + uniqueDriverID + " Driver Connected state to " + value.ToString());
                if (value)
                {
                    // if not connected and this command is for connection set RealDriverConnected to true
                    if (!SharedResources.myFocuser2Hub.aClientIsStillConnected)
                    {
                        // Only the first connecting client sets this, and it does so before being
                        // registered in the hub.
                        SharedResources.Focuser2Connected = true;
                    }
                    SharedResources.myFocuser2Hub.ConnectClient(uniqueDriverID);
                }
                else
                {
                    // The client is removed before the check, so the hardware is switched off only
                    // when the last client leaves.
                    SharedResources.myFocuser2Hub.DisconnectClient(uniqueDriverID);

                    // the value is false this is a command to disconnect
                    if (SharedResources.myFocuser2Hub.aClientIsStillConnected == false)
                    {
                        SharedResources.Focuser2Connected = false;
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
                return SharedResources.RealFocuser2.Description;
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
                return SharedResources.RealFocuser2.DriverInfo;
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
                return SharedResources.RealFocuser2.DriverVersion;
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
                return SharedResources.RealFocuser2.InterfaceVersion;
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
                return SharedResources.RealFocuser2.Name;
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
                return SharedResources.RealFocuser2.SupportedActions;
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
                return SharedResources.RealFocuser2.Absolute;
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
            SharedResources.RealFocuser2.Halt();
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
                return SharedResources.RealFocuser2.IsMoving;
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
                return SharedResources.RealFocuser2.MaxIncrement;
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
                return SharedResources.RealFocuser2.MaxStep;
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
            SharedResources.RealFocuser2.Move(Position);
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
                return SharedResources.RealFocuser2.Position;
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
                return SharedResources.RealFocuser2.StepSize;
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
                return SharedResources.RealFocuser2.TempComp;
            }
            // TempComp is shared hardware state; a write by one client changes it for all.
            set
            {
                CheckRealDriverExists();
                SharedResources.RealFocuser2.TempComp = value;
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
                return SharedResources.RealFocuser2.TempCompAvailable;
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
                return SharedResources.RealFocuser2.Temperature;
            }
        }
        #endregion     
    }
}
