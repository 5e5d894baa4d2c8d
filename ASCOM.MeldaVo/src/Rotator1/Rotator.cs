using ASCOM;
using ASCOM.Utilities;
using ASCOM.DeviceInterface;
using System;
using System.Collections;
using System.Runtime.InteropServices;

using System.Windows.Forms;
using DriverPicker;

namespace ASCOM.MeldaVo.Rotator1
{
    //
    // Define the interface for the driver
    [Guid("2ed4f7b5-f12e-46fa-a772-ef14a52628f4")]
    [ProgId("ASCOM.MeldaVo.Rotator")]
    [ServedClassName("MeldaVo Server")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class Rotator : ReferenceCountedObjectBase ,IRotatorV3
    {


        // flag for if the hardware driver has already been created
        private bool realDriverExists = false;
        /// <summary>
        /// Per-client key into the rotator hub. It stays null until Connected is first read or
        /// written, so Dispose can pass null to RemoveClient when Connected was never touched.
        /// </summary>
        string uniqueDriverID;

        #region Setup
        //
		// PUBLIC COM INTERFACE IRotatorV3 IMPLEMENTATION
        //

        // This method simply makes a new instance of the <Device>HardwareClass class
        private void CheckRealDriverExists()
        {
            // The flag is per COM object, but the hardware driver is shared through
            // SharedResources. So a second client object reuses the existing RealRotator instead
            // of creating another one.
            if (!realDriverExists || SharedResources.RealRotator == null)
            {
                // The ProgId is read on every check until creation succeeds, so a driver picked
                // later in the setup dialog takes effect for objects that had not yet reached the
                // hardware.
                string driverProgId = SharedResources.ProgIdRotator;
                // An empty ProgId means nothing has been chosen. The exception reaches the COM
                // caller, and realDriverExists stays false so the next call tries again.
                if (driverProgId == "")
                    throw new System.ApplicationException("No rotator driver has been selected yet.");

                // Only the first object to get here creates the driver. Later objects share it,
                // which is what lets several client programs use one hardware connection.
                if (SharedResources.RealRotator == null)
                    SharedResources.RealRotator = new DriverAccess.Rotator(driverProgId);

                // This is set only after creation succeeds. If the DriverAccess constructor
                // throws, the next call repeats the whole attempt.
                realDriverExists = true;
            }
        }

		/// <summary>
		/// Initializes a new instance of the <see cref="Rotator"/> class.
		/// Must be public to successfully register for COM.
		/// </summary>
        public Rotator()
        {
            // The Profile made below is local and is only given a device type; nothing else is
            // read or written through it here.
            Jalrobex.EventLogger.LogInfo("Creating rotator object");
            Profile driverProfile = new Profile();
            driverProfile.DeviceType = "Rotator";
            driverProfile.Dispose();
        }

        
		/// <summary>
		/// Launches a configuration dialog for the driver.  The call will not return
		/// until the user clicks OK or cancel manually.
		/// </summary>
        public void SetupDialog()
        {
            // The same picker form is used for every device type, so the dialog is not specific to
            // the rotator.
            Form1 driverDialog = new Form1();

            // When the server already has a window, the dialog is shown through that form's
            // Invoke. This runs ShowDialog on the thread that owns that form, not on the COM
            // calling thread.
            FormCollection fc = Application.OpenForms;
            DialogResult result = System.Windows.Forms.DialogResult.None;
            // If no form is open, there is no UI thread to marshal to, so the dialog is shown
            // modally on the calling thread.
            if (fc.Count >= 1)
            {
                // in order to change the UI values, you have to do some C# invoking magic to get it back in the main app
                result = (DialogResult)fc[0].Invoke(
                    new SetupDialogShower(driverDialog.ShowDialog)
                );
            }
            else
            {
                // This blocks the COM call until the user closes the dialog.
                result = driverDialog.ShowDialog();
            }
            driverDialog.Dispose();
            // On OK only a local Profile is created and given a device type. The selection itself
            // is read from SharedResources.ProgIdRotator the next time the driver is created.
            if (result == DialogResult.OK)
            {
                Profile driverProfile = new Profile();
                driverProfile.DeviceType = "Rotator";                
                driverProfile.Dispose();
            }
        }
        /// <summary>
        /// This has no parameters and returns a DialogResult so that it matches Form.ShowDialog()
        /// and Control.Invoke can call it and hand its result back.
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
            // Every pass-through first makes sure the shared driver exists, so any call can be the
            // one that creates it.
            CheckRealDriverExists();
            return SharedResources.RealRotator.Action(actionName, actionParameters);
        }

        /// <summary>
        /// </summary>
        /// <param name="command"></param>
        /// <param name="raw"></param>
        public void CommandBlind(string command, bool raw)
        {
            CheckRealDriverExists();
            SharedResources.RealRotator.CommandBlind(command, raw);
        }
        /// <summary>
        /// </summary>
        /// <param name="command"></param>
        /// <param name="raw"></param>
        /// <returns></returns>
        public bool CommandBool(string command, bool raw)
        {
            CheckRealDriverExists();
            return SharedResources.RealRotator.CommandBool(command, raw);
        }
        /// <summary>
        /// </summary>
        /// <param name="command"></param>
        /// <param name="raw"></param>
        /// <returns></returns>
        public string CommandString(string command, bool raw)
        {
            CheckRealDriverExists();
            return SharedResources.RealRotator.CommandString(command, raw);
        }
        /// <summary>
        /// disposes of the real driver if no client is still connected; the uniqueidentifier is removed. 
        /// </summary>
        public void Dispose()
        {
            // A client left connected is disconnected first, so the check below sees only the others.
            if (SharedResources.myRotatorHub.IsClientConnected(uniqueDriverID))
                Connected = false;
            // The shared driver is released only when no client of the rotator hub is connected.
            // Otherwise this object just drops its own entry from the hub.
            if (!SharedResources.isAClientConnected(SharedResources.myRotatorHub)) {
                // Any failure here is swallowed, including a RealRotator that is already null, so
                // Dispose never throws to the COM caller.
                try {
                    Jalrobex.EventLogger.LogInfo("Disposing of" + uniqueDriverID + " driver. Setting realDriverExists to false");
                    // The flag is cleared before the driver is released, so if release fails this
                    // object will check for and rebuild the driver on its next call.
                    this.realDriverExists = false;
                    SharedResources.RealRotator.Dispose();
                
                } catch { }
                // Setting this to null lets the next CheckRealDriverExists from any object
                // create a new driver.
                SharedResources.RealRotator = null;
            }
            // This runs whether or not the driver was released, so the hub always forgets this
            // client.
            SharedResources.myRotatorHub.RemoveClient(uniqueDriverID);
        }
        #endregion

        #region -- IRotatorV3 Methods --

        /// <summary>
        /// 
        /// </summary>
        /// <exception cref="ASCOM.DriverException">Must throw an exception if the call was not successful</exception>
        public void Halt()
        {
            // Halt, Move, MoveAbsolute and Sync are sent straight to the shared driver. Any client
            // can move the rotator while other clients are connected.
            CheckRealDriverExists();
            SharedResources.RealRotator.Halt();
        }


        /// <summary>
        /// 
        /// </summary>
        /// <param name="position"></param>
        /// <exception cref="ASCOM.DriverException">Must throw an exception if the call was not successful</exception>
        public void Move(float position)
        {
            CheckRealDriverExists();
            SharedResources.RealRotator.Move(position);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="position"></param>
        /// <exception cref="ASCOM.DriverException">Must throw an exception if the call was not successful</exception>
        public void MoveAbsolute(float position)
        {
            CheckRealDriverExists();
            SharedResources.RealRotator.MoveAbsolute(position);
        }


        /// <summary>
        /// 
        /// </summary>
        /// <param name="Position"></param>
        /// <exception cref="ASCOM.DriverException">Must throw an exception if the call was not successful</exception>
        public void Sync(float Position)
        {
            CheckRealDriverExists();
            SharedResources.RealRotator.Sync(Position);
        }

        #endregion

        #region -- New Code for Jalrobex --

        /// <summary>
        /// Not covered by the regions above, but it follows the same pattern: make sure the driver
        /// exists, then forward the call.
        /// </summary>
        public void MoveMechanical(float Position)
        {
            CheckRealDriverExists();
            SharedResources.RealRotator.MoveMechanical(Position);
        }

        #endregion

        #region -- IRotatorV3 Properties --
        
        /// <summary>
        /// returns true if the client states that its connected. 
        /// </summary>
        /// <exception cref="ASCOM.NotConnectedException">Successful completion of all functions, properties and methods that need hardware connection is dependent on Connected set to True.</exception>
        /// <exception cref="ASCOM.DriverException">.Connected is implemented as Boolean. There is no possibility of an unsuccessful read, other than those exceptions indicated above. If Connected = True, the ASCOM Client is connected to the device hardware. If Connected = False, the Client is not connected to the device and device must be polled for its current status.</exception>
        public bool Connected
        {
            // This reports this client's own state in the hub, not whether the hardware is
            // connected, so two clients can read different values.
            get
            {
                this.CheckRealDriverExists();
                // The ID is created lazily from this type's ProgId. From then on the same ID is
                // used for this object's lifetime.
                if (uniqueDriverID == null)
                {
                    uniqueDriverID = SharedResources.myRotatorHub.GetUniqueDriverId(Marshal.GenerateProgIdForType(this.GetType()));
                }
                return SharedResources.myRotatorHub.IsClientConnected(uniqueDriverID);
            }
            set
            {
                // Setting Connected can create the driver, so selecting a ProgId and then
                // connecting is enough to open the hardware.
                this.CheckRealDriverExists();
                if (uniqueDriverID == null)
                {
                    uniqueDriverID = SharedResources.myRotatorHub.GetUniqueDriverId(Marshal.GenerateProgIdForType(this.GetType()));
                }
                Jalrobex.EventLogger.LogInfo("Setting" + uniqueDriverID + " Driver Connected state to " + value.ToString());
                // The order matters. The shared flag is set before the hub registers this client,
                // so the first client to connect is the one that switches the hardware on.
                if (value)
                {
                    // This is true only when no client was connected yet. A second client
                    // connecting leaves RotatorConnected as it is.
                    if (!SharedResources.myRotatorHub.aClientIsStillConnected)
                    {
                        SharedResources.RotatorConnected = true;
                    }
                    SharedResources.myRotatorHub.ConnectClient(uniqueDriverID);
                }
                else
                {
                    // The client is removed first so the check below sees whether anyone else is
                    // still connected. The hardware is switched off only when the last client
                    // leaves.
                    SharedResources.myRotatorHub.DisconnectClient(uniqueDriverID);
                    if (!SharedResources.myRotatorHub.aClientIsStillConnected)
                    {
                        SharedResources.RotatorConnected = false;
                    }
                }
            }
        }

        #region -- unmodified --
        /// <summary>
        /// 
        /// </summary>
        /// <exception cref="ASCOM.DriverException">Must throw an exception if the call was not successful</exception>
        public string Description
        {
            // Identity and capability properties come from the wrapped driver, not from this
            // server.
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealRotator.Description;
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
                return SharedResources.RealRotator.DriverInfo;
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
                return SharedResources.RealRotator.DriverVersion;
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
                return SharedResources.RealRotator.InterfaceVersion;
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
                return SharedResources.RealRotator.Name;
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
                return SharedResources.RealRotator.SupportedActions;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <exception cref="ASCOM.DriverException">Must throw an exception if the call was not successful</exception>
        public bool CanReverse
        {
            get {
                CheckRealDriverExists();
                return SharedResources.RealRotator.CanReverse;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <exception cref="ASCOM.DriverException">Must throw an exception if the call was not successful</exception>
        public bool IsMoving
        {
            get {
                CheckRealDriverExists();
                return SharedResources.RealRotator.IsMoving;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <exception cref="ASCOM.DriverException">Must throw an exception if the call was not successful</exception>
        public float Position
        {
            get {
                CheckRealDriverExists();
                return SharedResources.RealRotator.Position;
            }
        }


        /// <summary>
        /// 
        /// </summary>
        /// <exception cref="ASCOM.NotConnectedException">Successful completion of all functions, properties and methods that need hardware connection is dependent on Connected set to True.</exception>
        /// <exception cref="ASCOM.DriverException">.Connected is implemented as Boolean. There is no possibility of an unsuccessful read, other than those exceptions indicated above. If Connected = True, the ASCOM Client is connected to the device hardware. If Connected = False, the Client is not connected to the device and device must be polled for its current status.</exception>
        public bool Reverse
        {
            // Reverse is shared hardware state, so a write by one client changes what every client
            // reads.
            get {
                CheckRealDriverExists();
                return SharedResources.RealRotator.Reverse;
            }
            set {
                CheckRealDriverExists();
                SharedResources.RealRotator.Reverse = value;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <exception cref="ASCOM.DriverException">Must throw an exception if the call was not successful</exception>
        public float StepSize
        {
            get {
                CheckRealDriverExists();
                return SharedResources.RealRotator.StepSize;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <exception cref="ASCOM.DriverException">Must throw an exception if the call was not successful</exception>
        public float TargetPosition
        {
            get {
                CheckRealDriverExists();
                return SharedResources.RealRotator.TargetPosition;
            }
        }

        #endregion

        /// <summary>
        /// 
        /// </summary>
        /// <exception cref="ASCOM.DriverException">Must throw an exception if the call was not successful</exception>
        public float MechanicalPosition
        {
            get {
                CheckRealDriverExists();
                return SharedResources.RealRotator.MechanicalPosition;
            }
        }

        #endregion

    }
}
