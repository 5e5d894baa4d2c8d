/*
 * Serves a COM camera object that forwards each ICameraV3 call to one ASCOM DriverAccess camera
 * shared through SharedResources.RealCamera2. CheckRealDriverExists creates that shared driver
 * lazily from ProgIdCamera2, and most members call it before forwarding. Connection state is kept
 * per instance in myCamera2Hub, keyed by a uniqueDriverID the hub hands out on the first Connected
 * access. Camera2Connected follows the first connect and the last disconnect. Dispose disconnects
 * this instance, releases the shared driver only when the hub has no connected client left, and
 * then removes the instance from the hub. SetupDialog shows the driver picker form, marshalled
 * onto the thread of an already open form when there is one.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Windows.Forms;
using ASCOM;
using ASCOM.DeviceInterface;
using ASCOM.Utilities;
using ASCOM.DriverAccess;
using Jalrobex;


#region MeldaVo Camera2 driver for TheCamera

namespace ASCOM.MeldaVo.Camera2
{
    /// <summary>
    /// Second served camera, identical to Camera1 but bound to RealCamera2, ProgIdCamera2,
    /// myCamera2Hub and Camera2Connected. The two cameras share no driver or connection state, so a
    /// change made to one class has to be repeated in the other.
    /// </summary>
    [Guid("6b80216d-d780-4492-b4fb-c74121f59b9e")]
    [ServedClassName("MeldaVo Server 2")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("ASCOM.MeldaVo 2.Camera")]
    [ComVisible(true)]
    public class Camera : ReferenceCountedObjectBase, ICameraV3
    {
        /// <summary>
        /// Per-instance flag set by CheckRealDriverExists once the shared driver is known to exist,
        /// and cleared by Dispose. It is not enough on its own: the check also tests RealCamera2
        /// for null, because another instance's Dispose can null the shared driver while this flag
        /// is still true.
        /// </summary>
        private bool realDriverExists = false;
        /// <summary>
        /// Key for this instance in myCamera2Hub. It stays null until Connected is first read or
        /// written, so Dispose passes it to the hub as-is if Connected was never touched.
        /// </summary>
        private string uniqueDriverID;

        public Camera()
        {
            Jalrobex.EventLogger.LogInfo("Creating Camera object");
            ASCOM.Utilities.Profile profile = new ASCOM.Utilities.Profile();
            profile.DeviceType = "Camera";
            profile.Dispose();
        }

        //
        // PUBLIC COM INTERFACE ICameraV3 IMPLEMENTATION
        // 

        #region Common members

        public void SetupDialog()
        {
            // The form is created before the branch so both paths show the same instance, and it
            // is disposed after whichever path ran.
            DriverPicker.Form1 DriverPickerForm1 = new DriverPicker.Form1();
            FormCollection FormsOpen = Application.OpenForms;
            DialogResult dialogResult = DialogResult.None;
            // Application.OpenForms lists the open forms of this process; when there is one, its
            // thread owns a message loop the dialog can run on.
            if (FormsOpen.Count >= 1)
                // If there are already Forms open in the application, show the dialog on the thread that owns them
                dialogResult = (DialogResult)FormsOpen[0].Invoke((SetupDialogShower)delegate
                {
                    // Control.Invoke runs this delegate synchronously on the owning form's thread
                    // and returns its result as object, which is then cast back to DialogResult.
                    return DriverPickerForm1.ShowDialog();
                });
            else
                // No other Form is open, so show the dialog directly
                dialogResult = DriverPickerForm1.ShowDialog();
            // Disposal happens only after ShowDialog has returned, so the form is not released
            // while it is still modal.
            DriverPickerForm1.Dispose();
            if (dialogResult == DialogResult.OK)
            {
                ASCOM.Utilities.Profile profile = new ASCOM.Utilities.Profile();
                profile.DeviceType = "Camera";
                profile.Dispose();
            }
        }

        public ArrayList SupportedActions
        {
            get
            {
                // Each pass-through calls the check first, so when no driver is selected the
                // client gets an ApplicationException instead of a null reference from
                // RealCamera2.
                CheckRealDriverExists();
                return SharedResources.RealCamera2.SupportedActions;
            }
        }

        public string Action(string actionName, string actionParameters)
        {
            // Action name and parameters go to the real driver unchanged; supported names come
            // from its SupportedActions, not from this class.
            CheckRealDriverExists();
            return SharedResources.RealCamera2.Action(actionName, actionParameters);
        }

        public void CommandBlind(string command, bool raw)
        {
            // The command string and raw flag are forwarded as-is; any exception from the real
            // driver propagates to the COM client.
            CheckRealDriverExists();
            SharedResources.RealCamera2.CommandBlind(command, raw);
        }

        public bool CommandBool(string command, bool raw)
        {
            CheckRealDriverExists();
            return SharedResources.RealCamera2.CommandBool(command, raw);
        }

        public string CommandString(string command, bool raw)
        {
            CheckRealDriverExists();
            return SharedResources.RealCamera2.CommandString(command, raw);
        }

        /// <summary>
        /// Same rule as Camera1: the second real driver is released only once myCamera2Hub reports
        /// no connected client, and this instance is always removed from that hub.
        /// </summary>
        public void Dispose()
        {
            // A client left connected is disconnected first, so the check below sees only the others.
            if (SharedResources.myCamera2Hub.IsClientConnected(uniqueDriverID))
                Connected = false;
            // This runs after this instance's own disconnect, so only other clients can keep the
            // shared driver alive. For example, with two connected clients, disposing one leaves
            // RealCamera2 in place for the other.
            if (!SharedResources.isAClientConnected(SharedResources.myCamera2Hub)) // Only dispose of the driver if all other driver in the Server are disconnected
            {
                // The try covers only the flag and the real driver's Dispose, so a failing Dispose
                // still lets the shared reference be nulled and the hub entry be removed.
                try
                {

                    Jalrobex.EventLogger.LogInfo("Disposing of" + uniqueDriverID + " driver. Setting realDriverExists to false");
                    // The flag is cleared before the real Dispose, so it is false even if that
                    // call throws.
                    realDriverExists = false;
                    SharedResources.RealCamera2.Dispose();
                }
                catch { }
                // Nulling the shared reference makes the next CheckRealDriverExists call in any
                // Camera2 instance build a fresh driver from ProgIdCamera2.
                SharedResources.RealCamera2 = null;
            }
            // This runs whether or not the shared driver was released, so a disposed instance
            // never stays listed in the hub.
            SharedResources.myCamera2Hub.RemoveClient(uniqueDriverID);  // Ensure the driver is not still listed as a connected client 
        }


        /// <summary>
        /// Connection bookkeeping is kept in myCamera2Hub. Camera2Connected is set on the first
        /// connect and cleared on the last disconnect.
        /// </summary>
        public bool Connected
        {
            #region Connected Set/Get
            get
            {
                // The getter requires a selected driver even though the result below comes only
                // from the hub.
                CheckRealDriverExists();
                if (this.uniqueDriverID == null)
                {
                    // The hub builds the ID from this type's ProgId, which
                    // Marshal.GenerateProgIdForType takes from the ProgId attribute
                    // ("ASCOM.MeldaVo 2.Camera"). The ID is fetched once and reused by every later
                    // get, set and Dispose.
                    uniqueDriverID = SharedResources.myCamera2Hub.GetUniqueDriverId(Marshal.GenerateProgIdForType(this.GetType()));  // Get a unique ID for this driver
                }
                // The value comes from the hub's bookkeeping for this ID, not from the real
                // driver's Connected state.
                return SharedResources.myCamera2Hub.IsClientConnected(this.uniqueDriverID); // Return the connected state of this driver
            }
            set // Value received from client
            {
                CheckRealDriverExists();
                if (this.uniqueDriverID == null)
                {
                    // Same lazy ID assignment as the getter, so a client that sets Connected
                    // without reading it first still gets a key.
                    uniqueDriverID = SharedResources.myCamera2Hub.GetUniqueDriverId(Marshal.GenerateProgIdForType(this.GetType()));  // Get a unique ID for this driver
                }
                Jalrobex.EventLogger.LogInfo("Setting" + uniqueDriverID + " Driver Connected state to " + value.ToString());
                if (value) // Connect to the device if requested and set a message in the driver that this device is connected
                {
                    // The test runs before ConnectClient so the flag is raised only by the first
                    // client. For example, with no clients registered aClientIsStillConnected is
                    // false, so Camera2Connected becomes true and this client is then added; a
                    // second client finds a connected client and leaves the flag alone.
                    if (!SharedResources.myCamera2Hub.aClientIsStillConnected)
                    {
                        SharedResources.Camera2Connected = true;
                    }
                    // Registering after the flag check keeps this client from counting itself as
                    // an earlier connection.
                    SharedResources.myCamera2Hub.ConnectClient(this.uniqueDriverID);
                }
                else   // Disconnect from the device if requested and set a message in the driver that this device is NOT connected
                {
                    // The disconnect comes before the test so the flag drops only when the last
                    // client leaves. For example, with two clients the first disconnect still
                    // leaves one connected and the flag stays true; the second disconnect clears
                    // it.
                    SharedResources.myCamera2Hub.DisconnectClient(this.uniqueDriverID);
                    if (!SharedResources.myCamera2Hub.aClientIsStillConnected)
                    {
                        SharedResources.Camera2Connected = false;
                    }
                }
            }
            #endregion
        }

        public string Description
        {
            get
            {
                CheckRealDriverExists();
                // Descriptive and version strings are those of the real driver, not of this
                // server.
                return SharedResources.RealCamera2.Description;
            }
        }

        public string DriverInfo
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.DriverInfo;
            }
        }

        public string DriverVersion
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.DriverVersion;
            }
        }

        public short InterfaceVersion
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.InterfaceVersion;
            }
        }

        public string Name
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.Name;
            }
        }
        #endregion
        #region  Specific members 

        /// <summary>
        /// Lazily creates or reuses RealCamera2 from ProgIdCamera2 and throws while no driver has
        /// been chosen for this second camera.
        /// </summary>
        private void CheckRealDriverExists()
        {
            // Both conditions are needed: a new instance starts with the flag false, and an
            // instance whose flag is true can still find RealCamera2 nulled by another instance's
            // Dispose.
            if (realDriverExists == false || SharedResources.RealCamera2 == null)
            {
                string driver = SharedResources.ProgIdCamera2;
                // An empty ProgIdCamera2 stands for no driver picked yet; the throw leaves
                // realDriverExists false, so the next call checks again.
                if (driver == "")
                    throw new ApplicationException("No Camera driver has been selected yet.");
                // An existing shared driver is reused rather than replaced, so all Camera2
                // instances talk to one DriverAccess object and keep its state.
                if (SharedResources.RealCamera2 == null)
                    SharedResources.RealCamera2 = new ASCOM.DriverAccess.Camera(driver);
                // The flag is set after creation succeeds; if the DriverAccess constructor throws,
                // it stays false and the next call retries.
                realDriverExists = true;
            }
        }

        public void AbortExposure()
        {
            CheckRealDriverExists();
            // Abort is forwarded even when CanAbortExposure is false; the real driver decides how
            // to respond.
            SharedResources.RealCamera2.AbortExposure();
        }

        public short BayerOffsetX
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.BayerOffsetX;
            }
        }

        public short BayerOffsetY
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.BayerOffsetY;
            }
        }

        public short BinX
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.BinX;
            }
            set
            {
                CheckRealDriverExists();
                // Bin values are forwarded unchanged; range checks against MaxBinX, and
                // CanAsymmetricBin for differing X and Y, are left to the real driver.
                SharedResources.RealCamera2.BinX = value;
            }
        }

        public short BinY
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.BinY;
            }
            set
            {
                CheckRealDriverExists();
                SharedResources.RealCamera2.BinY = value;
            }
        }

        public double CCDTemperature
        {
            get
            {
                CheckRealDriverExists();
                // Temperature readings are fetched from the real driver on every call, with no
                // caching here.
                return SharedResources.RealCamera2.CCDTemperature;
            }
        }

        public CameraStates CameraState
        {
            get
            {
                CheckRealDriverExists();
                // The state is read live from the real driver, so clients polling for exposure
                // progress see its current value.
                return SharedResources.RealCamera2.CameraState;
            }
        }

        public int CameraXSize
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.CameraXSize;
            }
        }

        public int CameraYSize
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.CameraYSize;
            }
        }

        public bool CanAbortExposure
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.CanAbortExposure;
            }
        }

        public bool CanAsymmetricBin
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.CanAsymmetricBin;
            }
        }

        public bool CanFastReadout
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.CanFastReadout;
            }
        }

        public bool CanGetCoolerPower
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.CanGetCoolerPower;
            }
        }

        public bool CanPulseGuide
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.CanPulseGuide;
            }
        }

        public bool CanSetCCDTemperature
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.CanSetCCDTemperature;
            }
        }

        public bool CanStopExposure
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.CanStopExposure;
            }
        }

        public bool CoolerOn
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.CoolerOn;
            }
            set
            {
                CheckRealDriverExists();
                // Cooler settings go straight to the shared driver, so every client served by this
                // class sees the change.
                SharedResources.RealCamera2.CoolerOn = value;
            }
        }

        public double CoolerPower
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.CoolerPower;
            }
        }

        public double ElectronsPerADU
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.ElectronsPerADU;
            }
        }

        public double ExposureMax
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.ExposureMax;
            }
        }

        public double ExposureMin
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.ExposureMin;
            }
        }

        public double ExposureResolution
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.ExposureResolution;
            }
        }

        public bool FastReadout
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.FastReadout;
            }
            set
            {
                CheckRealDriverExists();
                // FastReadout is forwarded regardless of CanFastReadout; the real driver handles
                // the unsupported case.
                SharedResources.RealCamera2.FastReadout = value;
            }
        }

        public double FullWellCapacity
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.FullWellCapacity;
            }
        }

        public short Gain
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.Gain;
            }
            set
            {
                CheckRealDriverExists();
                // Gain is forwarded without a check against GainMin, GainMax or Gains; validation
                // is up to the real driver.
                SharedResources.RealCamera2.Gain = value;
            }
        }

        public short GainMax
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.GainMax;
            }
        }

        public short GainMin
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.GainMin;
            }
        }

        public ArrayList Gains
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.Gains;
            }
        }

        public bool HasShutter
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.HasShutter;
            }
        }

        public double HeatSinkTemperature
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.HeatSinkTemperature;
            }
        }

        public object ImageArray
        {
            get
            {
                CheckRealDriverExists();
                // The image object is whatever the real driver returns, passed through without
                // copying or conversion here.
                return SharedResources.RealCamera2.ImageArray;
            }
        }

        public object ImageArrayVariant
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.ImageArrayVariant;
            }
        }

        public bool ImageReady
        {
            get
            {
                CheckRealDriverExists();
                // Clients usually poll this after StartExposure before reading ImageArray; the
                // value comes live from the real driver.
                return SharedResources.RealCamera2.ImageReady;
            }
        }

        public bool IsPulseGuiding
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.IsPulseGuiding;
            }
        }

        public double LastExposureDuration
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.LastExposureDuration;
            }
        }

        public string LastExposureStartTime
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.LastExposureStartTime;
            }
        }

        public int MaxADU
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.MaxADU;
            }
        }

        public short MaxBinX
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.MaxBinX;
            }
        }

        public short MaxBinY
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.MaxBinY;
            }
        }

        public int NumX
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.NumX;
            }
            set
            {
                CheckRealDriverExists();
                // Subframe size is forwarded unchanged; whether NumX and StartX fit within
                // CameraXSize at the current binning is checked by the real driver, if at all.
                SharedResources.RealCamera2.NumX = value;
            }
        }

        public int NumY
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.NumY;
            }
            set
            {
                CheckRealDriverExists();
                SharedResources.RealCamera2.NumY = value;
            }
        }

        public short PercentCompleted
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.PercentCompleted;
            }
        }

        public double PixelSizeX
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.PixelSizeX;
            }
        }

        public double PixelSizeY
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.PixelSizeY;
            }
        }

        public void PulseGuide(GuideDirections Direction, int Duration)
        {
            CheckRealDriverExists();
            // Direction and duration in milliseconds go straight to the real driver; this class
            // keeps no guiding state, so IsPulseGuiding also reads through.
            SharedResources.RealCamera2.PulseGuide(Direction, Duration);
        }

        public short ReadoutMode
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.ReadoutMode;
            }
            set
            {
                CheckRealDriverExists();
                // ReadoutMode is an index into ReadoutModes as reported by the real driver; no
                // bounds check is made here.
                SharedResources.RealCamera2.ReadoutMode = value;
            }
        }

        public ArrayList ReadoutModes
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.ReadoutModes;
            }
        }

        public string SensorName
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.SensorName;
            }
        }

        public SensorType SensorType
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.SensorType;
            }
        }

        public double SetCCDTemperature
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.SetCCDTemperature;
            }
            set
            {
                CheckRealDriverExists();
                // The setpoint is forwarded unchanged; CanSetCCDTemperature is not consulted
                // first.
                SharedResources.RealCamera2.SetCCDTemperature = value;
            }
        }

        public void StartExposure(double Duration, bool Light)
        {
            CheckRealDriverExists();
            // The exposure starts on the shared driver, so every Camera2 client sees the same
            // ImageReady, CameraState and ImageArray afterwards.
            SharedResources.RealCamera2.StartExposure(Duration, Light);
        }

        public int StartX
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.StartX;
            }
            set
            {
                CheckRealDriverExists();
                // Subframe origin is forwarded like NumX and NumY, in binned pixels as the real
                // driver interprets them.
                SharedResources.RealCamera2.StartX = value;
            }
        }

        public int StartY
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.StartY;
            }
            set
            {
                CheckRealDriverExists();
                SharedResources.RealCamera2.StartY = value;
            }
        }

        public void StopExposure()
        {
            CheckRealDriverExists();
            // Stop is forwarded without checking CanStopExposure; the real driver decides how to
            // respond.
            SharedResources.RealCamera2.StopExposure();
        }
        public int Offset
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.Offset;
            }
            set
            {
                CheckRealDriverExists();
                // Offset is forwarded unchanged; OffsetMin, OffsetMax and Offsets below also come
                // from the real driver.
                SharedResources.RealCamera2.Offset = value;
            }
        }

        public int OffsetMax
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.OffsetMax;
            }
        }

        public int OffsetMin
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.OffsetMin;
            }
        }

        public ArrayList Offsets
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.Offsets;
            }
        }

        public double SubExposureDuration
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera2.SubExposureDuration;
            }
            set
            {
                CheckRealDriverExists();
                // The sub-exposure duration goes straight to the real driver, which decides
                // whether the value is accepted.
                SharedResources.RealCamera2.SubExposureDuration = value;
            }
        }
        #endregion

        /// <summary>
        /// Control.Invoke takes a Delegate, so this typed delegate lets SetupDialog cast its
        /// anonymous method and get the dialog result back from the owning thread.
        /// </summary>
        private delegate DialogResult SetupDialogShower();

    }
}
#endregion
