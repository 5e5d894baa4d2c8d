using ASCOM;
using ASCOM.Utilities;
using ASCOM.DeviceInterface;
using System;
using System.Collections;
using System.Runtime.InteropServices;

using System.Windows.Forms;
using DriverPicker;

namespace ASCOM.MeldaVo.ObservingConditions
{
    //
    // Define the interface for the driver
    [Guid("d50f5f17-5352-4daa-a4c7-93339e5cc162")]
    [ProgId("ASCOM.MeldaVo.ObservingConditions")]
    [ServedClassName("MeldaVo Server")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class ObservingConditions : ReferenceCountedObjectBase ,IObservingConditions
    {

        // flag for if the hardware driver has already been created
        private bool realDriverExists = false;
        /// <summary>
        /// Per-client key into the observing-conditions hub. It stays null until Connected is first
        /// used, so Dispose can pass null to RemoveClient.
        /// </summary>
        string uniqueDriverID;
        #region Setup
        //
		// PUBLIC COM INTERFACE IObservingConditions IMPLEMENTATION
        //

        // This method simply makes a new instance of the <Device>HardwareClass class
        private void CheckRealDriverExists()
        {
            // The flag is per COM object, while the driver in SharedResources is shared by all
            // clients of this device.
            if (!realDriverExists || SharedResources.RealObservingConditions == null)
            {
                // The ProgId is read on each attempt until creation succeeds, so a selection made
                // later in the dialog is used.
                string driverProgId = SharedResources.ProgIdObservingConditions;
                // An empty ProgId means no selection yet. The throw leaves the flag false so a
                // later call retries.
                if (driverProgId == "")
                    throw new System.ApplicationException("No Observing Conditions driver has been selected yet.");

                // Only the first object creates the shared driver; later objects reuse it.
                if (SharedResources.RealObservingConditions == null)
                    SharedResources.RealObservingConditions = new DriverAccess.ObservingConditions(driverProgId);

                // This is set only after creation succeeds, so a failed DriverAccess constructor
                // is retried on the next call.
                realDriverExists = true;
            }
        }

		/// <summary>
		/// Initializes a new instance of the <see cref="ObservingConditions"/> class.
		/// Must be public to successfully register for COM.
		/// </summary>
        public ObservingConditions()
        {
            // The Profile here is local and is only given a device type.
            Jalrobex.EventLogger.LogInfo("Creating ObservingConditions object");
            Profile driverProfile = new Profile();
            driverProfile.DeviceType = "ObservingConditions";
            driverProfile.Dispose();
        }

        
		/// <summary>
		/// Launches a configuration dialog for the driver.  The call will not return
		/// until the user clicks OK or cancel manually.
		/// </summary>
        public void SetupDialog()
        {
            // The same picker form is used for all device types.
            Form1 driverDialog = new Form1();

            // When the server has a form open, Invoke runs ShowDialog on that form's owning thread
            // instead of the COM calling thread.
            FormCollection fc = Application.OpenForms;
            DialogResult result = DialogResult.None;
            // With no open form, the dialog is shown modally on the calling thread.
            if (fc.Count >= 1)
            {
                // in order to change the UI values, you have to do some C# invoking magic to get it back in the main app
                result = (DialogResult)fc[0].Invoke(
                        new SetupDialogShower(driverDialog.ShowDialog)
                )
                ;
            }
            else
            {
                result = driverDialog.ShowDialog()
                ;
            }
            driverDialog.Dispose();
            // On OK only a local Profile is created. The choice is read from
            // SharedResources.ProgIdObservingConditions when the driver is next created.
            if (result == DialogResult.OK)
            {
                Profile driverProfile = new Profile();
                driverProfile.DeviceType = "ObservingConditions";
                driverProfile.Dispose();
            }
        }
        #region -- delegates --
        /// <summary>
        /// This matches Form.ShowDialog() so Control.Invoke can call it and return its
        /// DialogResult.
        /// </summary>
        private delegate System.Windows.Forms.DialogResult SetupDialogShower();
        #endregion
        #endregion
        #region -- Untested Functions
        /// <summary>
        /// </summary>
        /// <exception cref="ASCOM.DriverException">Must throw an exception if the call was not successful</exception>
        public ArrayList SupportedActions
        {
            // This ensures the driver exists before forwarding, like the other pass-throughs in
            // this region.
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealObservingConditions.SupportedActions;
            }

        }
        /// <summary>
        /// </summary>
        /// <param name="actionName"></param>
        /// <param name="actionParameters"></param>
        /// <returns></returns>
        public string Action(string actionName, string actionParameters)
        {
            CheckRealDriverExists();
            
            return SharedResources.RealObservingConditions.Action(actionName, actionParameters);
        }

        /// <summary>
        /// </summary>
        /// <param name="command"></param>
        /// <param name="raw"></param>
        public void CommandBlind(string command, bool raw)
        {
            CheckRealDriverExists();
            SharedResources.RealObservingConditions.CommandBlind(command, raw);
        }
        /// <summary>
        /// </summary>
        /// <param name="command"></param>
        /// <param name="raw"></param>
        /// <returns></returns>
        public bool CommandBool(string command, bool raw)
        {
            CheckRealDriverExists();
            return SharedResources.RealObservingConditions.CommandBool(command, raw);
        }
        /// <summary>
        /// </summary>
        /// <param name="command"></param>
        /// <param name="raw"></param>
        /// <returns></returns>
        public string CommandString(string command, bool raw)
        {
            CheckRealDriverExists();
            return SharedResources.RealObservingConditions.CommandString(command, raw);
        }
        /// <summary>
        /// disposes of the real driver if no client is still connected; the uniqueidentifier is removed. 
        /// </summary>
        public void Dispose()
        {
            // A client left connected is disconnected first, so the check below sees only the others.
            if (SharedResources.myObservingConditionsHub.IsClientConnected(uniqueDriverID))
                Connected = false;
            // The shared driver is released only when the hub reports no connected client. This
            // object's own hub entry is always removed below.
            if (!SharedResources.isAClientConnected(SharedResources.myObservingConditionsHub))
            {
                // Failures are swallowed, including a driver that is already null, so Dispose does
                // not throw.
                try
                {
                    Jalrobex.EventLogger.LogInfo("Disposing of" + uniqueDriverID + " driver. Setting realDriverExists to false");
                    // The flag is cleared first, so a failed release still makes the next call
                    // here recheck the shared driver.
                    this.realDriverExists = false;
                    SharedResources.RealObservingConditions.Dispose();

                }
                catch { }
                // Setting this to null lets any object create a fresh driver on its next call.
                SharedResources.RealObservingConditions = null;
            }
            // This runs in every case, so the hub no longer tracks this client.
            SharedResources.myObservingConditionsHub.RemoveClient(uniqueDriverID);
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
            // This returns this client's state in the hub, not the hardware state, so clients can
            // see different values.
            get
            {
                this.CheckRealDriverExists();
                if (uniqueDriverID == null)
                {
                    // The ID comes from this type's ProgId and is reused once created.
                    uniqueDriverID = SharedResources.myObservingConditionsHub.GetUniqueDriverId(Marshal.GenerateProgIdForType(this.GetType()));
                }
                return SharedResources.myObservingConditionsHub.IsClientConnected(uniqueDriverID);
            }
            set {
                // Setting Connected can create the driver as a side effect.
                this.CheckRealDriverExists();
                if (uniqueDriverID == null)
                {
                    uniqueDriverID = SharedResources.myObservingConditionsHub.GetUniqueDriverId(Marshal.GenerateProgIdForType(this.GetType()));
                }
                Jalrobex.EventLogger.LogInfo("Setting" + uniqueDriverID + " Driver Connected state to " + value.ToString());
                if (value)
                {
                    // if not connected and this command is for connection set RealDriverConnected to true
                    if (!SharedResources.myObservingConditionsHub.aClientIsStillConnected)
                    {
                        // The shared flag is set only for the first connecting client, and before
                        // it is registered in the hub.
                        SharedResources.ObservingConditionsConnected = true;
                    }
                    SharedResources.myObservingConditionsHub.ConnectClient(uniqueDriverID);
                }
                else
                {
                    // The client leaves the hub first, so the check below counts only the others.
                    // The hardware is switched off when the last one goes.
                    SharedResources.myObservingConditionsHub.DisconnectClient(uniqueDriverID);

                    // the value is false this is a command to disconnect
                    if (SharedResources.myObservingConditionsHub.aClientIsStillConnected == false)
                    {
                        SharedResources.ObservingConditionsConnected = false;
                    }

                }
            }
        }
        #endregion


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
                return SharedResources.RealObservingConditions.Description;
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
                return SharedResources.RealObservingConditions.DriverInfo;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <exception cref="ASCOM.DriverException">Must throw an exception if the call was not successful</exception>
        public string DriverVersion
        {
            get {
                CheckRealDriverExists();
                return SharedResources.RealObservingConditions.DriverVersion;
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
                return SharedResources.RealObservingConditions.InterfaceVersion;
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
                return SharedResources.RealObservingConditions.Name;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <exception cref="ASCOM.DriverException">Must throw an exception if the call was not successful</exception>
        public double AveragePeriod
        {
 	        get {
                CheckRealDriverExists();
                return SharedResources.RealObservingConditions.AveragePeriod;
            }
            set {
                // The averaging period is set on the shared driver, so it applies to every client.
                CheckRealDriverExists();
                SharedResources.RealObservingConditions.AveragePeriod = value;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <exception cref="ASCOM.DriverException">Must throw an exception if the call was not successful</exception>
        public double CloudCover
        {
            get {
                CheckRealDriverExists();
                return SharedResources.RealObservingConditions.CloudCover;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <exception cref="ASCOM.DriverException">Must throw an exception if the call was not successful</exception>
        public double DewPoint
        {
            get {
                CheckRealDriverExists();
                return SharedResources.RealObservingConditions.DewPoint;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <exception cref="ASCOM.DriverException">Must throw an exception if the call was not successful</exception>
        public double Humidity
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealObservingConditions.Humidity;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <exception cref="ASCOM.DriverException">Must throw an exception if the call was not successful</exception>
        public double Pressure
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealObservingConditions.Pressure;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <exception cref="ASCOM.DriverException">Must throw an exception if the call was not successful</exception>
        public double RainRate
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealObservingConditions.RainRate;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <exception cref="ASCOM.DriverException">Must throw an exception if the call was not successful</exception>
        public void Refresh()
        {
            CheckRealDriverExists();
            SharedResources.RealObservingConditions.Refresh();
        }
        /// <summary>
        /// 
        /// </summary>
        /// <exception cref="ASCOM.DriverException">Must throw an exception if the call was not successful</exception>
        public string SensorDescription(string PropertyName)
        {
            // The property name is passed through unchanged. Checking it is left to the wrapped
            // driver.
            CheckRealDriverExists();
            return SharedResources.RealObservingConditions.SensorDescription(PropertyName);

        }
        /// <summary>
        /// 
        /// </summary>
        /// <exception cref="ASCOM.DriverException">Must throw an exception if the call was not successful</exception>
        public double SkyBrightness
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealObservingConditions.SkyBrightness;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <exception cref="ASCOM.DriverException">Must throw an exception if the call was not successful</exception>
        public double SkyQuality
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealObservingConditions.SkyQuality;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <exception cref="ASCOM.DriverException">Must throw an exception if the call was not successful</exception>
        public double StarFWHM
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealObservingConditions.StarFWHM;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <exception cref="ASCOM.DriverException">Must throw an exception if the call was not successful</exception>
        public double SkyTemperature
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealObservingConditions.SkyTemperature;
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
                return SharedResources.RealObservingConditions.Temperature;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <exception cref="ASCOM.DriverException">Must throw an exception if the call was not successful</exception>
        public double TimeSinceLastUpdate(string PropertyName)
        {
            // The property name is passed through unchanged, as in SensorDescription.
            CheckRealDriverExists();
            return SharedResources.RealObservingConditions.TimeSinceLastUpdate(PropertyName);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <exception cref="ASCOM.DriverException">Must throw an exception if the call was not successful</exception>
        public double WindDirection
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealObservingConditions.WindDirection;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <exception cref="ASCOM.DriverException">Must throw an exception if the call was not successful</exception>
        public double WindGust
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealObservingConditions.WindGust;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <exception cref="ASCOM.DriverException">Must throw an exception if the call was not successful</exception>
        public double WindSpeed
        {
            get {
                CheckRealDriverExists();
                return SharedResources.RealObservingConditions.WindSpeed;
            }
        }
    }
}
