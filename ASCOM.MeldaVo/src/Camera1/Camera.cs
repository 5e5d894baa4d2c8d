/*
 * Exposes a COM-registered ICameraV3 camera that passes most calls on to a second ASCOM camera
 * driver, whose ProgId is read from SharedResources.ProgIdCamera. That second driver is held in
 * the static SharedResources.RealCamera and created lazily by CheckRealDriverExists, which nearly
 * every member calls first. As a result, all Camera objects in the process share one underlying
 * driver and see each other's settings. Connection is tracked per object: each instance gets an id
 * from SharedResources.myCameraHub and registers or unregisters it there, and the shared
 * CameraConnected flag follows the hub's aClientIsStillConnected state. Dispose disconnects this
 * object and releases the shared driver only when the hub reports no connected client. A ProgId
 * must be stored before any forwarded member is used, or those members throw ApplicationException.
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


#region MeldaVo Camera driver for TheCamera

namespace ASCOM.MeldaVo.Camera1
{
    /// <summary>
    /// The Guid and ProgId are the COM identity that clients use to create this class.
    /// ClassInterfaceType.None means no automatic class interface is generated, so COM callers
    /// reach the object only through the interfaces it implements, such as ICameraV3.
    /// </summary>
    [Guid("6b80216d-d780-4491-a4fb-c74121f59b9e")]
    [ServedClassName("MeldaVo Server")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("ASCOM.MeldaVo.Camera")]
    [ComVisible(true)]
    public class Camera : ReferenceCountedObjectBase, ICameraV3
        {
        /// <summary>
        /// Per-instance flag meaning CheckRealDriverExists has already run for this object. It is
        /// reset only in Dispose, so a second object may still see true after the shared driver has
        /// been set to null by another instance; CheckRealDriverExists then creates it again.
        /// </summary>
        private bool realDriverExists = false;
        /// <summary>
        /// Id assigned by myCameraHub the first time Connected is read or written; it stays null
        /// before that. Connected, Dispose and the hub calls all key this object's connection state
        /// on it.
        /// </summary>
        private string uniqueDriverID;

        /// <summary>
        /// Only logs and touches a Profile. The real driver is not created here but by the first
        /// member that calls CheckRealDriverExists, so constructing the object succeeds even before
        /// any driver has been selected.
        /// </summary>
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
            DriverPicker.Form1 DriverPickerForm1 = new DriverPicker.Form1();
            FormCollection FormsOpen = Application.OpenForms;
            DialogResult dialogResult = DialogResult.None;
            // Control.Invoke runs the delegate on the thread that created FormsOpen[0] and blocks
            // until it returns, so the modal dialog is shown from that UI thread. Invoke yields
            // object, hence the cast back to DialogResult. The anonymous method is cast to
            // SetupDialogShower because Invoke takes an untyped Delegate.
            if (FormsOpen.Count >= 1)
                // If there are already Forms open in the application, show the dialog on the thread that owns them
                dialogResult = (DialogResult)FormsOpen[0].Invoke((SetupDialogShower)delegate
                {
                    return DriverPickerForm1.ShowDialog();
                });
            else
                // No other Form is open, so show the dialog directly
                dialogResult = DriverPickerForm1.ShowDialog();
            // Disposing the form before the result is examined is fine, since only the saved
            // DialogResult is used afterwards.
            DriverPickerForm1.Dispose();
            if (dialogResult == DialogResult.OK)
            {
                ASCOM.Utilities.Profile profile = new ASCOM.Utilities.Profile();
                profile.DeviceType = "Focuser";
                profile.Dispose();
            }
        }

        /// <summary>
        /// Like every forwarding member below, this first ensures the shared driver exists, so it
        /// can throw ApplicationException when no ProgId is stored. Anything the real driver throws
        /// reaches the caller unchanged, because nothing here catches it.
        /// </summary>
        public ArrayList SupportedActions
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.SupportedActions;
            }
        }

        /// <summary>
        /// Action names and parameters are passed through as given. Which actions exist is decided
        /// by the real driver, as reported by SupportedActions.
        /// </summary>
        public string Action(string actionName, string actionParameters)
        {
            CheckRealDriverExists();
            return SharedResources.RealCamera.Action(actionName, actionParameters);
        }

        /// <summary>
        /// The Command methods hand the string and the raw flag untouched to the real driver; how
        /// raw is interpreted is left to that driver.
        /// </summary>
        public void CommandBlind(string command, bool raw)
        {
            CheckRealDriverExists();
            SharedResources.RealCamera.CommandBlind(command, raw);
        }

        public bool CommandBool(string command, bool raw)
        {
            CheckRealDriverExists();
            return SharedResources.RealCamera.CommandBool(command, raw);
        }

        public string CommandString(string command, bool raw)
        {
            CheckRealDriverExists();
            return SharedResources.RealCamera.CommandString(command, raw);
        }

        /// <summary>
        /// Clearing the shared driver here does not strand other objects. Their next forwarded call
        /// finds RealCamera null and builds a fresh instance through CheckRealDriverExists.
        /// </summary>
        public void Dispose()
        {
            // A client left connected is disconnected first, so the check below sees only the others.
            if (SharedResources.myCameraHub.IsClientConnected(uniqueDriverID))
                Connected = false;
            if (!SharedResources.isAClientConnected(SharedResources.myCameraHub)) // Only dispose of the driver if all other driver in the Server are disconnected
            {
                // Any exception from disposing the real driver is swallowed, so RealCamera is
                // still set to null below and the hub entry is still removed.
                try
                {

                    Jalrobex.EventLogger.LogInfo("Disposing of" + uniqueDriverID + " driver. Setting realDriverExists to false");
                    realDriverExists = false;
                    SharedResources.RealCamera.Dispose();
                }
                catch { }
                SharedResources.RealCamera = null;
            }
            // Runs whether or not the shared driver was released, so the hub no longer lists this
            // id once Dispose returns.
            SharedResources.myCameraHub.RemoveClient(uniqueDriverID);  // Ensure the driver is not still listed as a connected client 
        }


        /// <summary>
        /// Unlike the other members, Connected is not forwarded to the real driver. Connection
        /// state lives in myCameraHub, keyed by the unique id, and SharedResources.CameraConnected
        /// summarizes it for all objects.
        /// </summary>
        public bool Connected
        {
            #region Connected Set/Get
            get
            {
                // Called before the id lookup, so reading Connected throws ApplicationException
                // when no ProgId is stored, even though the result itself comes only from the hub.
                CheckRealDriverExists();
                if (this.uniqueDriverID == null)
                {
                    // The hub derives the id from this type's ProgId, and it is cached in the
                    // field, so later gets and sets reuse it. Whichever of get or set runs first
                    // assigns it.
                    uniqueDriverID = SharedResources.myCameraHub.GetUniqueDriverId(Marshal.GenerateProgIdForType(this.GetType()));  // Get a unique ID for this driver
                }
                return SharedResources.myCameraHub.IsClientConnected(this.uniqueDriverID); // Return the connected state of this driver
            }
            set // Value received from client
            {
                CheckRealDriverExists();
                if (this.uniqueDriverID == null)
                {
                    uniqueDriverID = SharedResources.myCameraHub.GetUniqueDriverId(Marshal.GenerateProgIdForType(this.GetType()));  // Get a unique ID for this driver
                }
                Jalrobex.EventLogger.LogInfo("Setting"+ uniqueDriverID + " Driver Connected state to " + value.ToString());
                if (value) // Connect to the device if requested and set a message in the driver that this device is connected
                {
                    // Checked before ConnectClient, so the shared flag is raised only while the
                    // hub reports no client still connected, which is the first connection. For
                    // example, A connecting sets CameraConnected true; if the hub then reports A
                    // as connected, B connecting leaves the flag as it is.
                    if (!SharedResources.myCameraHub.aClientIsStillConnected)
                    {
                        SharedResources.CameraConnected = true;
                    }
                    SharedResources.myCameraHub.ConnectClient(this.uniqueDriverID);
                }
                else   // Disconnect from the device if requested and set a message in the driver that this device is NOT connected
                {
                    // This object is disconnected before the check, so it no longer counts.
                    // CameraConnected falls to false only when aClientIsStillConnected reports
                    // false after this removal. For example, when A leaves while the hub still
                    // counts B, the flag stays true until B also disconnects.
                    SharedResources.myCameraHub.DisconnectClient(this.uniqueDriverID);
                    if (!SharedResources.myCameraHub.aClientIsStillConnected)
                    {
                        SharedResources.CameraConnected = false;
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Description, DriverInfo, DriverVersion, InterfaceVersion and Name all report the
        /// selected real driver's values rather than anything defined in this class.
        /// </summary>
        public string Description
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.Description;
            }
        }

        public string DriverInfo
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.DriverInfo;
            }
        }

        public string DriverVersion
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.DriverVersion;
            }
        }

        public short InterfaceVersion
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.InterfaceVersion;
            }
        }

        public string Name
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.Name;
            }
        }
        #endregion
        #region  Specific members 

        /// <summary>
        /// Leaves SharedResources.RealCamera non-null for the caller or throws; each forwarding
        /// member relies on it running first.
        /// </summary>
        private void CheckRealDriverExists()
        {
            // Re-runs when this object has never checked, or when another object's Dispose cleared
            // the shared driver. Once both conditions hold, the call costs two field reads.
            if (realDriverExists == false || SharedResources.RealCamera == null)
            {
                string driver = SharedResources.ProgIdCamera;
                // An empty ProgId means no driver has been chosen. The exception leaves RealCamera
                // and realDriverExists unchanged.
                if (driver == "")
                    throw new ApplicationException("No Camera driver has been selected yet.");
                // Creates a driver only when none exists, so one object's first call reuses a
                // driver another object built. For example, if A already created it, B finds
                // RealCamera non-null, skips construction and just sets its own flag.
                if (SharedResources.RealCamera == null)
                    SharedResources.RealCamera = new ASCOM.DriverAccess.Camera(driver);
                realDriverExists = true;
            }
        }

        /// <summary>
        /// Forwarded as is; whether aborting is possible is the real driver's decision, reported
        /// through CanAbortExposure.
        /// </summary>
        public void AbortExposure()
        {
            CheckRealDriverExists();
            SharedResources.RealCamera.AbortExposure();
        }

        public short BayerOffsetX
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.BayerOffsetX;
            }
        }

        public short BayerOffsetY
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.BayerOffsetY;
            }
        }

        /// <summary>
        /// Bin setters pass the value straight through, with no comparison to MaxBinX, MaxBinY or
        /// CanAsymmetricBin. Because the driver is shared, a value set by one object is what every
        /// other object reads back.
        /// </summary>
        public short BinX
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.BinX;
            }
            set
            {
                CheckRealDriverExists();
                SharedResources.RealCamera.BinX = value;
            }
        }

        public short BinY
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.BinY;
            }
            set
            {
                CheckRealDriverExists();
                SharedResources.RealCamera.BinY = value;
            }
        }

        public double CCDTemperature
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.CCDTemperature;
            }
        }

        public CameraStates CameraState
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.CameraState;
            }
        }

        public int CameraXSize
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.CameraXSize;
            }
        }

        public int CameraYSize
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.CameraYSize;
            }
        }

        public bool CanAbortExposure
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.CanAbortExposure;
            }
        }

        public bool CanAsymmetricBin
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.CanAsymmetricBin;
            }
        }

        public bool CanFastReadout
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.CanFastReadout;
            }
        }

        public bool CanGetCoolerPower
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.CanGetCoolerPower;
            }
        }

        public bool CanPulseGuide
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.CanPulseGuide;
            }
        }

        public bool CanSetCCDTemperature
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.CanSetCCDTemperature;
            }
        }

        public bool CanStopExposure
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.CanStopExposure;
            }
        }

        /// <summary>
        /// Cooler and temperature members act on the shared driver's live state, so two clients
        /// changing CoolerOn or SetCCDTemperature overwrite each other.
        /// </summary>
        public bool CoolerOn
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.CoolerOn;
            }
            set
            {
                CheckRealDriverExists();
                SharedResources.RealCamera.CoolerOn = value;
            }
        }

        public double CoolerPower
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.CoolerPower;
            }
        }

        public double ElectronsPerADU
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.ElectronsPerADU;
            }
        }

        public double ExposureMax
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.ExposureMax;
            }
        }

        public double ExposureMin
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.ExposureMin;
            }
        }

        public double ExposureResolution
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.ExposureResolution;
            }
        }

        public bool FastReadout
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.FastReadout;
            }
            set
            {
                CheckRealDriverExists();
                SharedResources.RealCamera.FastReadout = value;
            }
        }

        public double FullWellCapacity
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.FullWellCapacity;
            }
        }

        /// <summary>
        /// A Gain set here is not checked against GainMin, GainMax or Gains; the real driver
        /// decides what it accepts.
        /// </summary>
        public short Gain
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.Gain;
            }
            set
            {
                CheckRealDriverExists();
                SharedResources.RealCamera.Gain = value;
            }
        }

        public short GainMax
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.GainMax;
            }
        }

        public short GainMin
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.GainMin;
            }
        }

        public ArrayList Gains
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.Gains;
            }
        }

        public bool HasShutter
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.HasShutter;
            }
        }

        public double HeatSinkTemperature
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.HeatSinkTemperature;
            }
        }

        /// <summary>
        /// The image object is returned as the real driver gives it, with no conversion or
        /// reshaping in this class; ImageArrayVariant behaves the same way.
        /// </summary>
        public object ImageArray
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.ImageArray;
            }
        }

        public object ImageArrayVariant
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.ImageArrayVariant;
            }
        }

        /// <summary>
        /// ImageReady is read from the same shared driver that received StartExposure, so an
        /// exposure started by one client can be seen as ready by another.
        /// </summary>
        public bool ImageReady
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.ImageReady;
            }
        }

        public bool IsPulseGuiding
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.IsPulseGuiding;
            }
        }

        public double LastExposureDuration
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.LastExposureDuration;
            }
        }

        public string LastExposureStartTime
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.LastExposureStartTime;
            }
        }

        public int MaxADU
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.MaxADU;
            }
        }

        public short MaxBinX
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.MaxBinX;
            }
        }

        public short MaxBinY
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.MaxBinY;
            }
        }

        /// <summary>
        /// Subframe size (NumX, NumY) and origin (StartX, StartY) are forwarded without checks
        /// against CameraXSize or CameraYSize or the current binning.
        /// </summary>
        public int NumX
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.NumX;
            }
            set
            {
                CheckRealDriverExists();
                SharedResources.RealCamera.NumX = value;
            }
        }

        public int NumY
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.NumY;
            }
            set
            {
                CheckRealDriverExists();
                SharedResources.RealCamera.NumY = value;
            }
        }

        public short PercentCompleted
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.PercentCompleted;
            }
        }

        public double PixelSizeX
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.PixelSizeX;
            }
        }

        public double PixelSizeY
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.PixelSizeY;
            }
        }

        /// <summary>
        /// Direction and Duration go straight to the real driver; this call does not consult
        /// CanPulseGuide first.
        /// </summary>
        public void PulseGuide(GuideDirections Direction, int Duration)
        {
            CheckRealDriverExists();
            SharedResources.RealCamera.PulseGuide(Direction, Duration);
        }

        /// <summary>
        /// ReadoutMode is passed through as a number; the valid choices are whatever ReadoutModes
        /// on the real driver lists.
        /// </summary>
        public short ReadoutMode
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.ReadoutMode;
            }
            set
            {
                CheckRealDriverExists();
                SharedResources.RealCamera.ReadoutMode = value;
            }
        }

        public ArrayList ReadoutModes
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.ReadoutModes;
            }
        }

        public string SensorName
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.SensorName;
            }
        }

        public SensorType SensorType
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.SensorType;
            }
        }

        public double SetCCDTemperature
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.SetCCDTemperature;
            }
            set
            {
                CheckRealDriverExists();
                SharedResources.RealCamera.SetCCDTemperature = value;
            }
        }

        /// <summary>
        /// Starts an exposure on the shared driver. Progress is then followed through CameraState,
        /// PercentCompleted and ImageReady, which all read that same driver.
        /// </summary>
        public void StartExposure(double Duration, bool Light)
        {
            CheckRealDriverExists();
            SharedResources.RealCamera.StartExposure(Duration, Light);
        }

        public int StartX
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.StartX;
            }
            set
            {
                CheckRealDriverExists();
                SharedResources.RealCamera.StartX = value;
            }
        }

        public int StartY
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.StartY;
            }
            set
            {
                CheckRealDriverExists();
                SharedResources.RealCamera.StartY = value;
            }
        }
        /// <summary>
        /// Offset members follow the same pattern as Gain: the value and its limits (OffsetMin,
        /// OffsetMax, Offsets) all come from the real driver.
        /// </summary>
        public int Offset
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.Offset;
            }
            set
            {
                CheckRealDriverExists();
                SharedResources.RealCamera.Offset = value;
            }
        }

        public int OffsetMax
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.OffsetMax;
            }
        }

        public int OffsetMin
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.OffsetMin;
            }
        }

        public ArrayList Offsets
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.Offsets;
            }
        }

        /// <summary>
        /// Forwarded like the rest; any rule linking sub-exposure length to the exposure Duration
        /// belongs to the real driver.
        /// </summary>
        public double SubExposureDuration
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.SubExposureDuration;
            }
            set
            {
                CheckRealDriverExists();
                SharedResources.RealCamera.SubExposureDuration = value;
            }
        }
        /// <summary>
        /// Forwarded without testing CanStopExposure; the real driver reports whether stopping is
        /// supported.
        /// </summary>
        public void StopExposure()
        {
            CheckRealDriverExists();
            SharedResources.RealCamera.StopExposure();
        }
        #endregion

        /// <summary>
        /// Concrete delegate type that SetupDialog casts its anonymous method to, so that
        /// Control.Invoke can carry the ShowDialog call and return its result.
        /// </summary>
        private delegate DialogResult SetupDialogShower();

    }
}
#endregion
