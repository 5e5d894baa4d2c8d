/*
 * Exposes a second COM-visible IVideo object that forwards video calls to one shared
 * ASCOM.DriverAccess.Video held in SharedResources.RealVideo2. That slot is separate from the
 * RealVideo slot used by the Video1 class, so the two can run different drivers side by side.
 * Apart from SetupDialog, each member first calls CheckRealDriverExists, which builds the driver
 * on demand from SharedResources.ProgIdVideo2. Instances register under their own IDs with
 * SharedResources.myVideo2Hub, and Connected reads and writes that hub. Dispose releases the
 * shared driver once isAClientConnected reports no client left.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using ASCOM.DeviceInterface;

namespace ASCOM.MeldaVo.Video2
{
    using System.Windows.Forms;

    /// <summary>
    /// MeldaVo Video 2
    /// </summary>
    [Guid("1e4a12dc-e626-4728-8d78-7b218d0a40fd")]
    [ServedClassName("MeldaVo Server 2")]
    [ProgId("ASCOM.MeldaVo 2.Video")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class Video : ReferenceCountedObjectBase, IVideo
    {
        /// <summary>
        /// Per-instance flag. The driver lives in SharedResources, so another instance may have
        /// created it while this flag is still false.
        /// </summary>
        bool realDriverExists = false;
        /// <summary>
        /// This instance's hub ID. It stays null until Connected is first read or written.
        /// </summary>
        string uniqueDriverID;

        const int deviceWidth = 720;
        const int deviceHeight = 480;
        const int bitDepth = 8;
        const string videoFileFormat = "AVI";

        /// <summary>
        /// Runs ahead of every forwarded call. It acts when this instance has not checked yet, or
        /// after another instance's Dispose has nulled RealVideo2, in which case the driver is
        /// rebuilt from ProgIdVideo2.
        /// </summary>
        private void CheckRealDriverExists()
        {
            if (realDriverExists == false || SharedResources.RealVideo2 == null)
            {
                String driver = SharedResources.ProgIdVideo2;
                // An empty ProgIdVideo2 makes every forwarding member throw ApplicationException.
                // The message is the same one the Video1 class uses.
                if (driver == "") // No driver has been chosen yet
                {
                    throw new System.ApplicationException("No video driver has been selected yet.");
                }

                // Reuses a driver already built by another instance instead of opening a second
                // one.
                if (SharedResources.RealVideo2 == null)
                {
                    SharedResources.RealVideo2 = (ASCOM.DriverAccess.Video)new ASCOM.DriverAccess.Video(driver);
                }
                realDriverExists = true;
            }
        }

        /// <summary>
        /// Logs the creation. The Profile is given the Video device type and disposed before the
        /// constructor returns.
        /// </summary>
        public Video() //Constructor
        {
            Jalrobex.EventLogger.LogInfo("Creating video object");
            var profile = new ASCOM.Utilities.Profile();
            profile.DeviceType = "Video";
            profile.Dispose();
        }

        #region ASCOM Video Members

        /// <summary>
        /// Has the same shape as the parameterless Form.ShowDialog, so that method can be passed to
        /// Control.Invoke.
        /// </summary>
        delegate DialogResult SetupDialogShower();

        public void SetupDialog()
        {
            var selector = new DriverPicker.Form1();

            FormCollection collection = Application.OpenForms;
            var result = DialogResult.None;

            // When a form is already open, ShowDialog runs through that form's Invoke, on the
            // thread that owns the form's handle, and the call blocks until it returns; Invoke
            // yields an object, hence the cast. When no form is open, the dialog runs on the
            // calling thread.
            if (collection.Count >= 1)
            {
                result = (DialogResult)collection[0].Invoke(new SetupDialogShower(selector.ShowDialog));
            }

            else
            {
                result = selector.ShowDialog();
            }
            // Disposed on both paths, after the result is captured.
            selector.Dispose();

            if (result == DialogResult.OK)
            {
                var profile = new ASCOM.Utilities.Profile();
                profile.DeviceType = "Video";
                profile.Dispose();
            }
        }

        #region Common properties and methods.
        // Properties
        public ArrayList SupportedActions
        {
            get
            {
                // Like each member below except Connected, this ensures the driver first, so it
                // throws ApplicationException when no ProgId is set, and then returns the driver's
                // value unchanged.
                CheckRealDriverExists();
                return SharedResources.RealVideo2.SupportedActions;
            }
        }


        // Methods
        public string Action(string actionName, string actionParameters)
        {
            CheckRealDriverExists();
            return SharedResources.RealVideo2.Action(actionName, actionParameters);
        }

        public void CommandBlind(string command, bool raw)
        {
            CheckRealDriverExists();
            SharedResources.RealVideo2.CommandBlind(command, raw);
        }

        public bool CommandBool(string command, bool raw)
        {
            CheckRealDriverExists();
            return SharedResources.RealVideo2.CommandBool(command, raw);
        }

        public string CommandString(string command, bool raw)
        {
            CheckRealDriverExists();
            return SharedResources.RealVideo2.CommandString(command, raw);
        }

        public void Dispose()
        {
            // A client left connected is disconnected first, so the check below sees only the others.
            if (SharedResources.myVideo2Hub.IsClientConnected(uniqueDriverID))
                Connected = false;
            // Evaluated after this instance's own disconnect. Example: with A and B connected to
            // myVideo2Hub, A's Dispose keeps the driver because B remains; B's Dispose then finds
            // nobody connected and releases it.
            if (!SharedResources.isAClientConnected(SharedResources.myVideo2Hub))
            {
                try
                {
                    // Exceptions from the driver's Dispose are swallowed. RealVideo2 is nulled
                    // regardless, so the next CheckRealDriverExists rebuilds it from the ProgId.
                    Jalrobex.EventLogger.LogInfo("Disposing of" + uniqueDriverID + " driver. Setting realDriverExists to false");
                    realDriverExists = false; //This will force the DLL to check the profile store and recreate a new driver if necessary.
                    SharedResources.RealVideo2.Dispose();
                }
                catch { }
                SharedResources.RealVideo2 = null;
            }
            // Runs whether or not the driver was released.
            SharedResources.myVideo2Hub.RemoveClient(uniqueDriverID);
        }

        // Properties from the Device

        public bool Connected
        {
            get
            {
                // The getter reports the hub's record for this instance, not the driver's own
                // state. The check still makes it throw when no driver is selected.
                CheckRealDriverExists();
                // The ID is requested once, from the ProgId that Marshal.GenerateProgIdForType
                // returns for this class, and reused by the setter and Dispose.
                if (uniqueDriverID == null)
                {
                    uniqueDriverID = SharedResources.myVideo2Hub.GetUniqueDriverId(Marshal.GenerateProgIdForType(this.GetType()));
                }
                return SharedResources.myVideo2Hub.IsClientConnected(uniqueDriverID);
            }
            set
            {
                CheckRealDriverExists();
                if (uniqueDriverID == null)
                {
                    uniqueDriverID = SharedResources.myVideo2Hub.GetUniqueDriverId(Marshal.GenerateProgIdForType(this.GetType()));
                }

                Jalrobex.EventLogger.LogInfo("Setting" + uniqueDriverID + " Driver Connected state to " + value.ToString());
                // aClientIsStillConnected is read before this client registers, so it reflects
                // only others. Example: A connects first, so Video2Connected becomes true; B
                // connects and the flag is left alone; A disconnects while B holds, so it stays
                // true; B disconnects, leaving nobody, and it becomes false.
                if (value)
                {
                    if(!SharedResources.myVideo2Hub.aClientIsStillConnected)
                    {
                        SharedResources.Video2Connected = true;
                    }
                    SharedResources.myVideo2Hub.ConnectClient(uniqueDriverID);
                }
                else
                {
                    // This client deregisters before the check, so the check counts only the
                    // remaining clients.
                    SharedResources.myVideo2Hub.DisconnectClient(uniqueDriverID);
                    if (!SharedResources.myVideo2Hub.aClientIsStillConnected)
                    {
                        SharedResources.Video2Connected = false;
                    }
                }
            }

        }

        public string Description
        {
            get { CheckRealDriverExists(); return SharedResources.RealVideo2.Description; }
        }
        public string DriverInfo
        {
            get { CheckRealDriverExists(); return SharedResources.RealVideo2.DriverInfo; }
        }
        public string DriverVersion
        {
            get { CheckRealDriverExists(); return SharedResources.RealVideo2.DriverVersion; }
        }
        public short InterfaceVersion
        {
            get { CheckRealDriverExists(); return SharedResources.RealVideo2.InterfaceVersion; }
        }

        public string Name
        {
            get { CheckRealDriverExists(); return SharedResources.RealVideo2.Name; }
        }

        #endregion

        public int BitDepth
        {
            get
            {
                // The value is read from the real driver on each call; nothing is cached here.
                CheckRealDriverExists(); return SharedResources.RealVideo2.BitDepth;
            }

        }

        public VideoCameraState CameraState
        {
            get { CheckRealDriverExists(); return SharedResources.RealVideo2.CameraState; }
        }

        public bool CanConfigureDeviceProperties
        {
            get { CheckRealDriverExists(); return SharedResources.RealVideo2.CanConfigureDeviceProperties; }
        }

        /// <summary>
        /// CanConfigureDeviceProperties is not consulted here; the call goes straight to the
        /// driver.
        /// </summary>
        public void ConfigureDeviceProperties()
        {
            CheckRealDriverExists(); SharedResources.RealVideo2.ConfigureDeviceProperties();
        }

        public double ExposureMax
        {
            get { CheckRealDriverExists(); return SharedResources.RealVideo2.ExposureMax; }
        }

        public double ExposureMin
        {
            get { CheckRealDriverExists(); return SharedResources.RealVideo2.ExposureMin; }
        }

        public VideoCameraFrameRate FrameRate
        {
            get { CheckRealDriverExists(); return SharedResources.RealVideo2.FrameRate; }
        }

        public short Gain
        {
            // The setter also ensures the driver first, so writing Gain with no ProgId selected
            // throws ApplicationException. The value is not compared with GainMin or GainMax here.
            get { CheckRealDriverExists(); return SharedResources.RealVideo2.Gain; }
            set { CheckRealDriverExists(); SharedResources.RealVideo2.Gain = value; }

        }

        public short GainMax
        {
            get { CheckRealDriverExists(); return SharedResources.RealVideo2.GainMax; }
        }

        public short GainMin
        {
            get { CheckRealDriverExists(); return SharedResources.RealVideo2.GainMin; }
        }

        public ArrayList Gains
        {
            get { CheckRealDriverExists(); return SharedResources.RealVideo2.Gains; }
        }

        public short Gamma
        {
            // As with Gain, both accessors ensure the driver first, and the value is not compared
            // with GammaMin or GammaMax here.
            get { CheckRealDriverExists(); return SharedResources.RealVideo2.Gamma; }
            set { CheckRealDriverExists(); SharedResources.RealVideo2.Gamma = value; }

        }

        public short GammaMax
        {
            get { CheckRealDriverExists(); return SharedResources.RealVideo2.GammaMax; }
        }

        public short GammaMin
        {
            get { CheckRealDriverExists(); return SharedResources.RealVideo2.GammaMin; }
        }

        public ArrayList Gammas
        {
            get { CheckRealDriverExists(); return SharedResources.RealVideo2.Gammas; }
        }

        public int Height
        {
            get
            {
                CheckRealDriverExists(); return SharedResources.RealVideo2.Height;
            }
        }

        public int IntegrationRate
        {
            // The value goes to the driver as given, with no check against
            // SupportedIntegrationRates here.
            get { CheckRealDriverExists(); return SharedResources.RealVideo2.IntegrationRate; }
            set { CheckRealDriverExists(); SharedResources.RealVideo2.IntegrationRate = value; }

        }

        public IVideoFrame LastVideoFrame
        {
            get { CheckRealDriverExists(); return SharedResources.RealVideo2.LastVideoFrame; }
        }

        public double PixelSizeX
        {
            get { CheckRealDriverExists(); return SharedResources.RealVideo2.PixelSizeX; }
        }

        public double PixelSizeY
        {
            get { CheckRealDriverExists(); return SharedResources.RealVideo2.PixelSizeY; }
        }

        public string SensorName
        {
            get { CheckRealDriverExists(); return SharedResources.RealVideo2.SensorName; }
        }

        public SensorType SensorType
        {
            get { CheckRealDriverExists(); return SharedResources.RealVideo2.SensorType; }
        }

        public string StartRecordingVideoFile(string PreferredFileName)
        {
            // PreferredFileName is passed through unaltered, and the driver's returned string is
            // handed back as it is.
            CheckRealDriverExists(); return SharedResources.RealVideo2.StartRecordingVideoFile(PreferredFileName);
        }

        public void StopRecordingVideoFile()
        {
            // Forwarded without any check of CameraState here.
            CheckRealDriverExists(); SharedResources.RealVideo2.StopRecordingVideoFile();
        }

        public ArrayList SupportedIntegrationRates
        {
            get { CheckRealDriverExists(); return SharedResources.RealVideo2.SupportedIntegrationRates; }
        }

        public string VideoCaptureDeviceName
        {
            get { CheckRealDriverExists(); return SharedResources.RealVideo2.VideoCaptureDeviceName; }
        }

        public string VideoCodec
        {
            get { CheckRealDriverExists(); return SharedResources.RealVideo2.VideoCodec; }
        }

        public string VideoFileFormat
        {
            get { CheckRealDriverExists(); return SharedResources.RealVideo2.VideoFileFormat; }
        }

        public int VideoFramesBufferSize
        {
            get { CheckRealDriverExists(); return SharedResources.RealVideo2.VideoFramesBufferSize; }
        }

        public int Width
        {
            get
            {
                // Width, like Height, comes from the real driver on every read.
                CheckRealDriverExists(); return SharedResources.RealVideo2.Width;
            }
        }
        #endregion
    }
}
