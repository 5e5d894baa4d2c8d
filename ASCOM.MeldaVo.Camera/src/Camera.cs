/*
 * Implements an ASCOM camera hub that forwards the ICameraV2 members to a real camera driver,
 * chosen by ProgID and stored in SharedResources.RealCamera. Every forwarding member first calls
 * CheckRealDriverExists, which creates the shared DriverAccess.Camera on first use, or throws if
 * no ProgID has been selected. All instances in the server share that one driver, so settings,
 * exposures and disposal made through one instance affect the others. Connected is different: it
 * reads and writes SharedResources.CameraConnected and keeps a per-instance copy that filters out
 * repeated sets. SetupDialog shows a driver picker, marshalled onto the thread of an already open
 * form when one exists.
 */
using System;
using System.Runtime.InteropServices;

using ASCOM;
using ASCOM.DeviceInterface;

using ASCOM.Utilities;
using ASCOM.DriverAccess;
using System.Windows.Forms;

using Jalrobex;

namespace ASCOM.MeldaVo
{
    //
    // Your driver's DeviceID is ASCOM.MeldaVo.Camera
    //
    // The Guid attribute sets the CLSID for ASCOM.MeldaVo.Camera
    // The ClassInterface/None attribute prevents an empty interface called
    // _Camera from being created and used as the [default] interface
    //
    /// <summary>
    /// ASCOM Camera Driver for MeldaVo.
    /// </summary>
    [ServedClassName("MeldaVo Server")]
    [Guid("6b80216d-d780-4491-a4fb-c74121f59b9e")]
    [ComVisible(true)]
    [ProgId("ASCOM.MeldaVo.Camera")]
    [ClassInterface(ClassInterfaceType.None)]
    public class Camera : ReferenceCountedObjectBase, ICameraV2
    {
        /// <summary>
        /// Per-instance flag set by CheckRealDriverExists and cleared in Dispose. It alone does not
        /// skip driver creation: CheckRealDriverExists also tests SharedResources.RealCamera, so a
        /// true flag is ignored once the shared driver has been set to null.
        /// </summary>
        private Boolean realDriverExists;

        /// <summary>
        /// Precondition for every forwarding member: SharedResources.ProgIdCamera must be non-empty
        /// by the time the shared driver is first needed. Once the flag is true and the shared
        /// driver exists, later calls skip the ProgID lookup entirely.
        /// </summary>
        private void CheckRealDriverExists()
        {
            // The flag belongs to this instance, but the driver it creates is stored in
            // SharedResources. A second instance whose flag is still false reuses the shared
            // driver, and any instance creates a new one after the shared driver was released.
            if (!realDriverExists || SharedResources.RealCamera == null)
            {
                string camId = SharedResources.ProgIdCamera;
                // With no ProgID stored, nothing is created and the flag stays false, so the next
                // call checks again; the exception propagates out of whichever property or method
                // triggered the check.
                if (camId == "")
                {
                    throw new ApplicationException("No Camera driver has been selected yet.");
                }
                // A separate null test lets an instance whose flag is still false adopt a driver
                // another instance already made, instead of replacing it. For example, if instance
                // A created the driver, a new instance B only sets its own flag here.
                if (SharedResources.RealCamera == null)
                    SharedResources.RealCamera = new DriverAccess.Camera(camId);
                realDriverExists = true;
            }
        }
        /// <summary>
        /// The constructor does not touch the real driver; creation is deferred to the first member
        /// call. A Profile is created with DeviceType set to "Camera" and disposed straight away.
        /// </summary>
        public Camera()
        {
            EventLogger.LogInfo("Creating Camera object");
            var profile = new Profile();
            profile.DeviceType = "Camera";
            profile.Dispose();
        }

        /// <summary>
        /// Lets the user choose the real driver through a picker form; the form is disposed before
        /// the result is acted on.
        /// </summary>
        public void SetupDialog()
        {
            var dialog = new DriverPicker.Form1();
            // When the server already has an open form, ShowDialog is run through that form's
            // Invoke so the modal dialog is created on that form's thread. Invoke returns object,
            // so the result is cast back to DialogResult.
            FormCollection FC = System.Windows.Forms.Application.OpenForms;
            DialogResult dr = DialogResult.None;
            if (FC.Count >= 1)
            {
                dr = (DialogResult)FC[0].Invoke(new SetupDialogShower(dialog.ShowDialog));

            }
            else
            {
                // With no open form, the dialog runs on the calling thread.
                dr = dialog.ShowDialog();

            }
            dialog.Dispose();
            if (dr == DialogResult.OK)
            {
                var profile = new Profile();
                profile.DeviceType = "Focuser";
                profile.Dispose();
            }
        }

        /// <summary>
        /// Every forwarding member below has the same two steps: make sure the shared driver
        /// exists, then delegate to it. Exceptions from either step reach the caller unchanged,
        /// since this hub catches nothing outside Dispose.
        /// </summary>
        public System.Collections.ArrayList SupportedActions
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealCamera.SupportedActions;
            }
        }

        /// <summary>
        /// The action name and parameters are passed through unchanged; this hub does not check
        /// them against SupportedActions.
        /// </summary>
        public string Action(string actionName, string actionParameters)
        {
            CheckRealDriverExists();

            return SharedResources.RealCamera.Action(actionName, actionParameters);
        }

        /// <summary>
        /// The raw flag and command text go to the real driver as given, as in CommandBool and
        /// CommandString.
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
        /// Because RealCamera is shared, disposing any one instance releases the driver for all of
        /// them. The next member call on any instance then builds a fresh driver, because
        /// CheckRealDriverExists sees null.
        /// </summary>
        public void Dispose()
        {
            // The flag is cleared before the driver's Dispose is called, so it is false even if
            // that call throws. The empty catch absorbs such failures, including the case where
            // RealCamera was already null.
            try 
            {
                EventLogger.LogInfo("Disposing of camera driver. Setting camera realDriverExists to false");
                realDriverExists = false;
                SharedResources.RealCamera.Dispose(); 
            }
            catch { }
            // Kept outside the try so the shared reference is cleared whether or not the real
            // Dispose succeeded.
            SharedResources.RealCamera = null;
        }

        /// <summary>
        /// Connected is tracked by this hub in SharedResources.CameraConnected, which connects the
        /// real driver for the first true and disconnects it for the last false.
        /// </summary>
        public bool Connected
        {
            // Returns the shared connection state, not this instance's connectedState, so it
            // reflects a change made through any instance. It still calls CheckRealDriverExists
            // first, so reading it throws when no ProgID is selected.
            get
            {
                CheckRealDriverExists();
                return SharedResources.CameraConnected;
            }
            set
            {
                // The comparison uses this instance's own flag. Example: if instance A sets true
                // twice, the second call returns here without touching SharedResources. Instance
                // B, whose flag is still false, passes through and assigns true to the shared
                // state.
                if (value == IsConnected) return;
                EventLogger.LogInfo("Setting Camera Driver Connected state to " + value.ToString());
                // Runs before any state changes, so a missing ProgID makes the set fail with both
                // the shared and the per-instance state left as they were.
                CheckRealDriverExists();
                SharedResources.CameraConnected = value;
                // Updated only after the shared assignment returns, so if that assignment throws,
                // the next set with the same value is tried again instead of being filtered out.
                connectedState = value;
            }
        }


        /// <summary>
        /// Descriptive strings and InterfaceVersion below come from the real driver, so they
        /// describe that driver rather than this hub.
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

        /// <summary>
        /// Aborts whatever exposure the shared driver is running, which may have been started
        /// through another instance.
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
        /// Binning values are not range-checked here; any value is written straight to the shared
        /// driver. BinY is handled the same way.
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

        /// <summary>
        /// Temperature and cooler readings are passed through without unit conversion or caching;
        /// each read goes to the real driver.
        /// </summary>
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
        /// Switching the cooler affects the shared camera for every connected client, not only this
        /// instance.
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
        /// Gain, as written here, is forwarded without a check against GainMin, GainMax or Gains.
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

        public System.Collections.ArrayList Gains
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
        /// Returns the object exactly as the real driver supplies it; this getter adds no
        /// conversion to a particular array type.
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
        /// Any instance can poll ImageReady and read ImageArray for an exposure started through
        /// another instance, since all of them query the one shared driver.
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
        /// Subframe size and origin (NumX, NumY, StartX, StartY) are stored on the shared driver,
        /// so a later exposure uses whichever values were written last by any instance.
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
        /// Direction and Duration are forwarded as given; this hub does not consult CanPulseGuide
        /// first.
        /// </summary>
        public void PulseGuide(GuideDirections Direction, int Duration)
        {
            CheckRealDriverExists();

            SharedResources.RealCamera.PulseGuide(Direction, Duration);
        }

        /// <summary>
        /// The mode value goes straight to the shared driver; it is not looked up in ReadoutModes
        /// here.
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

        public System.Collections.ArrayList ReadoutModes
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

        /// <summary>
        /// The setpoint is written without checking CanSetCCDTemperature, so whether it is accepted
        /// depends on the real driver.
        /// </summary>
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
        /// Duration and Light are forwarded unchanged. Progress is then read through CameraState,
        /// PercentCompleted and ImageReady on the same shared driver.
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
        /// Like AbortExposure, this acts on the shared driver's current exposure, whichever
        /// instance started it.
        /// </summary>
        public void StopExposure()
        {
            CheckRealDriverExists();

            SharedResources.RealCamera.StopExposure();
        }

        #region Private properties and methods

        /// <summary>
        /// Per-instance record of the last Connected value this instance set successfully; it
        /// starts false for each new object.
        /// </summary>
        bool connectedState;

        /// <summary>
        /// Reads only this instance's flag, which the Connected setter uses to skip repeated sets
        /// of the same value.
        /// </summary>
        private bool IsConnected
        {
            get
            {
                return connectedState;
            }
        }
        /// <summary>
        /// Matches the signature of Form.ShowDialog so it can be passed to Control.Invoke in
        /// SetupDialog.
        /// </summary>
        private delegate DialogResult SetupDialogShower();
        #endregion
    }
}
