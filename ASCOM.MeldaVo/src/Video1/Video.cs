/*
 * Exposes a COM-visible IVideo object that forwards video calls to one shared
 * ASCOM.DriverAccess.Video held in SharedResources.RealVideo. Apart from SetupDialog, each member
 * first calls CheckRealDriverExists, which builds that driver on demand from the ProgId in
 * SharedResources.ProgIdVideo. Several instances can share the driver; each one registers under
 * its own ID with SharedResources.myVideoHub, and Connected reads and writes that hub rather than
 * the driver. Dispose disconnects this instance, releases the shared driver when
 * isAClientConnected reports no client left, and then removes the instance from the hub.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using ASCOM.DeviceInterface;

namespace ASCOM.MeldaVo.Video1
{
    using System.Windows.Forms;

    /// <summary>
    /// MeldaVo Video
    /// </summary>
    [Guid("1e4a12dc-e626-4728-8d78-6b218d0a40fd")]
    [ServedClassName("MeldaVo Server")]
    [ProgId("ASCOM.MeldaVo.Video")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class Video : ReferenceCountedObjectBase, IVideo
    {
        /// <summary>
        /// Per-instance flag. The driver lives in SharedResources, so another instance may already
        /// have created it while this flag is false.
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
        /// when another instance's Dispose has nulled RealVideo, in which case the driver is
        /// rebuilt here.
        /// </summary>
        private void CheckRealDriverExists()
        {
            if (realDriverExists == false || SharedResources.RealVideo == null)
            {
                String driver = SharedResources.ProgIdVideo;
                // An empty ProgId makes every forwarding member throw ApplicationException until a
                // driver is selected.
                if (driver == "") // No driver has been chosen yet
                {
                    throw new System.ApplicationException("No video driver has been selected yet.");
                }

                // Reuses a driver that another instance already created instead of opening a
                // second one.
                if (SharedResources.RealVideo == null)
                {
                    SharedResources.RealVideo = (ASCOM.DriverAccess.Video)new ASCOM.DriverAccess.Video(driver);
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

            // When a form is already open, the picker is shown through that form's Invoke, which
            // runs ShowDialog on the thread owning the form's handle and waits for its result; the
            // object that Invoke returns is cast back. When no form is open, it is shown on the
            // calling thread.
            if (collection.Count >= 1)
            {
                result = (DialogResult)collection[0].Invoke(new SetupDialogShower(selector.ShowDialog));
            }

            else
            {
                result = selector.ShowDialog();
            }
            // The picker is disposed on both paths, once its result is held.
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
                return SharedResources.RealVideo.SupportedActions;
            }
        }


        // Methods
        public string Action(string actionName, string actionParameters)
        {
            CheckRealDriverExists();
            return SharedResources.RealVideo.Action(actionName, actionParameters);
        }

        public void CommandBlind(string command, bool raw)
        {
            CheckRealDriverExists();
            SharedResources.RealVideo.CommandBlind(command, raw);
        }

        public bool CommandBool(string command, bool raw)
        {
            CheckRealDriverExists();
            return SharedResources.RealVideo.CommandBool(command, raw);
        }

        public string CommandString(string command, bool raw)
        {
            CheckRealDriverExists();
            return SharedResources.RealVideo.CommandString(command, raw);
        }

        public void Dispose()
        {
            // A client left connected is disconnected first, so the check below sees only the others.
            if (SharedResources.myVideoHub.IsClientConnected(uniqueDriverID))
                Connected = false;
            // Evaluated after this instance's own disconnect. Example: with clients A and B
            // connected, A's Dispose leaves the driver alone because B remains; B's later Dispose
            // finds nobody connected and releases it.
            if (!SharedResources.isAClientConnected(SharedResources.myVideoHub))
            {
                try
                {
                    // Exceptions from the driver's Dispose are swallowed, and RealVideo is nulled
                    // regardless, so the next CheckRealDriverExists starts again from the ProgId.
                    Jalrobex.EventLogger.LogInfo("Disposing of" + uniqueDriverID + " driver. Setting realDriverExists to false");
                    realDriverExists = false; //This will force the DLL to check the profile store and recreate a new driver if necessary.
                    SharedResources.RealVideo.Dispose();
                }
                catch { }
                SharedResources.RealVideo = null;
            }
            // Runs whether or not the driver was released.
            SharedResources.myVideoHub.RemoveClient(uniqueDriverID);
        }

        // Properties from the Device

        public bool Connected
        {
            get
            {
                // The getter reports the hub's record for this instance, not the real driver's
                // state. The check still makes it throw when no driver is selected.
                CheckRealDriverExists();
                // The ID is requested once, from the ProgId that Marshal.GenerateProgIdForType
                // returns for this class, and reused by the setter and Dispose.
                if (uniqueDriverID == null)
                {
                    uniqueDriverID = SharedResources.myVideoHub.GetUniqueDriverId(Marshal.GenerateProgIdForType(this.GetType()));
                }
                return SharedResources.myVideoHub.IsClientConnected(uniqueDriverID);
            }
            set
            {
                CheckRealDriverExists();
                if (uniqueDriverID == null)
                {
                    uniqueDriverID = SharedResources.myVideoHub.GetUniqueDriverId(Marshal.GenerateProgIdForType(this.GetType()));
                }

                Jalrobex.EventLogger.LogInfo("Setting" + uniqueDriverID + " Driver Connected state to " + value.ToString());
                // aClientIsStillConnected is read before this client registers, so it reflects
                // only others. Example: A connects first, so VideoConnected becomes true; B
                // connects and the flag is untouched; A disconnects while B holds, so it stays
                // true; B disconnects, leaving nobody, and it becomes false.
                if (value)
                {
                    if (!SharedResources.myVideoHub.aClientIsStillConnected)
                    {
                        SharedResources.VideoConnected = true;
                    }
                    SharedResources.myVideoHub.ConnectClient(uniqueDriverID);
                }
                else
                {
                    // This client deregisters before the check, so the check counts only the
                    // remaining clients.
                    SharedResources.myVideoHub.DisconnectClient(uniqueDriverID);
                    if (!SharedResources.myVideoHub.aClientIsStillConnected)
                    {
                        SharedResources.VideoConnected = false;
                    }
                }
            }

        }

        public string Description
        {
            get { CheckRealDriverExists(); return SharedResources.RealVideo.Description; }
        }
        public string DriverInfo
        {
            get { CheckRealDriverExists(); return SharedResources.RealVideo.DriverInfo; }
        }
        public string DriverVersion
        {
            get { CheckRealDriverExists(); return SharedResources.RealVideo.DriverVersion; }
        }
        public short InterfaceVersion
        {
            get { CheckRealDriverExists(); return SharedResources.RealVideo.InterfaceVersion; }
        }

        public string Name
        {
            get { CheckRealDriverExists(); return SharedResources.RealVideo.Name; }
        }

        #endregion

        public int BitDepth
        {
            get
            {
                // The value is read from the real driver on each call; nothing is cached here.
                CheckRealDriverExists(); return SharedResources.RealVideo.BitDepth;
            }

        }

        public VideoCameraState CameraState
        {
            get { CheckRealDriverExists(); return SharedResources.RealVideo.CameraState; }
        }

        public bool CanConfigureDeviceProperties
        {
            get { CheckRealDriverExists(); return SharedResources.RealVideo.CanConfigureDeviceProperties; }
        }

        /// <summary>
        /// CanConfigureDeviceProperties is not consulted here; the call goes straight to the
        /// driver.
        /// </summary>
        public void ConfigureDeviceProperties()
        {
            CheckRealDriverExists(); SharedResources.RealVideo.ConfigureDeviceProperties();
        }

        public double ExposureMax
        {
            get { CheckRealDriverExists(); return SharedResources.RealVideo.ExposureMax; }
        }

        public double ExposureMin
        {
            get { CheckRealDriverExists(); return SharedResources.RealVideo.ExposureMin; }
        }

        public VideoCameraFrameRate FrameRate
        {
            get { CheckRealDriverExists(); return SharedResources.RealVideo.FrameRate; }
        }

        public short Gain
        {
            // The setter also ensures the driver first, so writing Gain with no ProgId selected
            // throws ApplicationException. The value is not compared with GainMin or GainMax here.
            get { CheckRealDriverExists(); return SharedResources.RealVideo.Gain; }
            set { CheckRealDriverExists(); SharedResources.RealVideo.Gain = value; }

        }

        public short GainMax
        {
            get { CheckRealDriverExists(); return SharedResources.RealVideo.GainMax; }
        }

        public short GainMin
        {
            get { CheckRealDriverExists(); return SharedResources.RealVideo.GainMin; }
        }

        public ArrayList Gains
        {
            get { CheckRealDriverExists(); return SharedResources.RealVideo.Gains; }
        }

        public short Gamma
        {
            // As with Gain, both accessors ensure the driver first, and the value is not compared
            // with GammaMin or GammaMax here.
            get { CheckRealDriverExists(); return SharedResources.RealVideo.Gamma; }
            set { CheckRealDriverExists(); SharedResources.RealVideo.Gamma = value; }

        }

        public short GammaMax
        {
            get { CheckRealDriverExists(); return SharedResources.RealVideo.GammaMax; }
        }

        public short GammaMin
        {
            get { CheckRealDriverExists(); return SharedResources.RealVideo.GammaMin; }
        }

        public ArrayList Gammas
        {
            get { CheckRealDriverExists(); return SharedResources.RealVideo.Gammas; }
        }

        public int Height
        {
            get
            {
                CheckRealDriverExists(); return SharedResources.RealVideo.Height;
            }
        }

        public int IntegrationRate
        {
            // The value goes to the driver as given, with no check against
            // SupportedIntegrationRates here.
            get { CheckRealDriverExists(); return SharedResources.RealVideo.IntegrationRate; }
            set { CheckRealDriverExists(); SharedResources.RealVideo.IntegrationRate = value; }

        }

        public IVideoFrame LastVideoFrame
        {
            get { CheckRealDriverExists(); return SharedResources.RealVideo.LastVideoFrame; }
        }

        public double PixelSizeX
        {
            get { CheckRealDriverExists(); return SharedResources.RealVideo.PixelSizeX; }
        }

        public double PixelSizeY
        {
            get { CheckRealDriverExists(); return SharedResources.RealVideo.PixelSizeY; }
        }

        public string SensorName
        {
            get { CheckRealDriverExists(); return SharedResources.RealVideo.SensorName; }
        }

        public SensorType SensorType
        {
            get { CheckRealDriverExists(); return SharedResources.RealVideo.SensorType; }
        }

        public string StartRecordingVideoFile(string PreferredFileName)
        {
            // PreferredFileName is passed through unaltered, and the driver's returned string is
            // handed back as it is.
            CheckRealDriverExists(); return SharedResources.RealVideo.StartRecordingVideoFile(PreferredFileName);
        }

        public void StopRecordingVideoFile()
        {
            // Forwarded without any check of CameraState here.
            CheckRealDriverExists(); SharedResources.RealVideo.StopRecordingVideoFile();
        }

        public ArrayList SupportedIntegrationRates
        {
            get { CheckRealDriverExists(); return SharedResources.RealVideo.SupportedIntegrationRates; }
        }

        public string VideoCaptureDeviceName
        {
            get { CheckRealDriverExists(); return SharedResources.RealVideo.VideoCaptureDeviceName; }
        }

        public string VideoCodec
        {
            get { CheckRealDriverExists(); return SharedResources.RealVideo.VideoCodec; }
        }

        public string VideoFileFormat
        {
            get { CheckRealDriverExists(); return SharedResources.RealVideo.VideoFileFormat; }
        }

        public int VideoFramesBufferSize
        {
            get { CheckRealDriverExists(); return SharedResources.RealVideo.VideoFramesBufferSize; }
        }

        public int Width
        {
            get
            {
                // Width, like Height, comes from the real driver on every read.
                CheckRealDriverExists(); return SharedResources.RealVideo.Width;
            }
        }
        #endregion
    }
}
