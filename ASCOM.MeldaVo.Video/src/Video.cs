/*
 * Exposes a COM-registered ASCOM video device that passes each IVideo call through to another
 * video driver, identified by the ProgID held in SharedResources.ProgIdVideo. Each member first
 * calls CheckRealDriverExists, which lazily builds a DriverAccess.Video into the static
 * SharedResources.RealVideo slot, and then delegates to that object. Because the slot is static,
 * every Video object served by this process talks to the same real driver. Dispose on any one of
 * them releases and clears that driver for all of them, and the next call from any instance builds
 * a new one. SetupDialog shows the driver picker form, and Connected is routed through
 * SharedResources rather than set on the real driver directly.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ASCOM;
using ASCOM.DeviceInterface;
using ASCOM.Utilities;
using ASCOM.DriverAccess;

namespace ASCOM.MeldaVo
{
    //
    // Your driver's ID is ASCOM.MeldaVo.Video
    //
    // The Guid attribute sets the CLSID for ASCOM.MeldaVo.Video
    // The ClassInterface/None attribute prevents an empty interface called
    // _Video from being created and used as the [default] interface
    //
    
    [Guid("1e4a12dc-e626-4728-8d78-6b218d0a40fd")]
    [ComVisible(true)]
    [ProgId("ASCOM.MeldaVo.Video")]
    [ServedClassName("MeldaVo Server")]
    [ClassInterface(ClassInterfaceType.None)]
    public class Video : ReferenceCountedObjectBase, IVideo
    {
        private const int deviceWidth = 720;
        private const int deviceHeight = 480;
        private const int bitDepth = 8;
        private const string videoFileFormat = "AVI";


        #region Real Driver Functions

        /// <summary>
        /// Per-instance flag recording that this object has passed CheckRealDriverExists once; it
        /// is cleared only by this object's Dispose.
        /// </summary>
        private bool realDriverExists = false;

        /// <summary>
        /// Creates the real driver on first use and stores it in the shared slot. The flag is per
        /// instance while RealVideo is shared, so a new Video object's first call reuses what
        /// another instance had stored there, and builds a fresh DriverAccess.Video only when the
        /// slot is empty.
        /// </summary>
        private void CheckRealDriverExists()
        {
            // Testing the slot as well as the flag matters: if another instance's Dispose has
            // nulled RealVideo, this instance's flag is still true, and checking only the flag
            // would lead to a NullReferenceException in the forwarding members.
            if (!realDriverExists || SharedResources.RealVideo == null)
            {
                string progID = SharedResources.ProgIdVideo;
                // Only the empty string is treated as "nothing selected"; every forwarding member
                // therefore throws ApplicationException until a ProgID has been stored.
                if (progID == "")
                {
                    // Oops no driver has been selected yet
                    throw new System.ApplicationException("No video driver has been selected yet.");
                }
                // Creating only when the slot is empty means a second instance whose flag is false
                // adopts the driver already built by the first, rather than replacing it.
                if (SharedResources.RealVideo == null)
                    SharedResources.RealVideo = new DriverAccess.Video(progID);
                realDriverExists = true;
            }
        }
        #endregion

        //
        // Constructor - Must be public for COM registration!
        //
        public Video()
        {
            // Construction does not touch the real driver; that waits until the first member call
            // reaches CheckRealDriverExists.
            Jalrobex.EventLogger.LogInfo("Creating video object");
            
            Utilities.Profile profile = new Utilities.Profile();
            profile.DeviceType = "Video";
            profile.Dispose();
        }
        //
        // Public access to shared resources
        //
        private delegate DialogResult SetupDialogShower();
        public void SetupDialog()
        {
            DriverPicker.Form1 picker = new DriverPicker.Form1();
            FormCollection FC = Application.OpenForms;
            DialogResult result = DialogResult.None;

            // When the process already has an open form, the dialog is marshalled onto that form's
            // thread with Invoke, which blocks until the dialog closes and returns its result as
            // object, hence the cast; with no open forms it is shown on the calling thread.
            if (FC.Count >= 1)
                result = (DialogResult)FC[0].Invoke(new SetupDialogShower(picker.ShowDialog));
            else
                result = picker.ShowDialog();
            // The picker is disposed whatever the result, so it is not reused between calls.
            picker.Dispose();

            if (result == DialogResult.OK)
            {
                Utilities.Profile profile = new Utilities.Profile();
                profile.DeviceType = "Video";
                profile.Dispose();
            }
        }
        /// <summary>
        /// This member and every forwarding member after it follow one pattern: ensure the shared
        /// driver exists, then read or call the same member on it. Exceptions thrown by the real
        /// driver propagate to the caller unchanged.
        /// </summary>
        public System.Collections.ArrayList SupportedActions
        {
            get { CheckRealDriverExists(); return SharedResources.RealVideo.SupportedActions; }
        }

        public string Action(string actionName, string actionParameters)
        {
            CheckRealDriverExists(); return SharedResources.RealVideo.Action(actionName, actionParameters);
        }

        public void CommandBlind(string command, bool raw)
        {
            CheckRealDriverExists(); SharedResources.RealVideo.CommandBlind(command, raw);
        }

        public bool CommandBool(string command, bool raw)
        {
            CheckRealDriverExists(); return SharedResources.RealVideo.CommandBool(command, raw);
        }

        public string CommandString(string command, bool raw)
        {
            CheckRealDriverExists(); return SharedResources.RealVideo.CommandString(command, raw);
        }

        public void Dispose()
        {
            // The try covers both a slot that is already null and a real driver whose Dispose
            // throws; either way the failure is swallowed.
            try
            {
                Jalrobex.EventLogger.LogInfo("Disposing of Video driver. Setting Video realDriverExists to false");
                // Only this instance's flag is cleared, but the shared driver is released for all
                // instances.
                realDriverExists = false;
                SharedResources.RealVideo.Dispose();
            }
            catch { }
            // Clearing the slot sits outside the try so that it happens even when disposal failed.
            // Every instance's next call then sees a null slot and builds a fresh
            // DriverAccess.Video.
            SharedResources.RealVideo = null;
        }

        /// <summary>
        /// Connection state comes from SharedResources, which reads the real driver. Reading it
        /// requires a selected driver and throws if none has been chosen.
        /// </summary>
        public bool Connected
        {
            get 
            { 
                CheckRealDriverExists(); 
                // The getter still requires a selected driver, even though the value itself is
                // read through SharedResources.
                return SharedResources.VideoConnected; 
            }
            set
            {
                Jalrobex.EventLogger.LogInfo("Setting Video Driver Connected state to " + value.ToString());
                // Ensuring the driver exists before recording the state means the value is never
                // stored while the shared slot is empty.
                CheckRealDriverExists();
                // Recorded through SharedResources, which connects the real driver for the first
                // true and disconnects it for the last false.
                SharedResources.VideoConnected = value;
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

        /// <summary>
        /// Reported by the real driver on each read; the constants declared at the top of the class
        /// are not consulted here.
        /// </summary>
        public int BitDepth
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealVideo.BitDepth;
            }
        }

        public VideoCameraState CameraState
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealVideo.CameraState;
            }
        }

        public bool CanConfigureDeviceProperties
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealVideo.CanConfigureDeviceProperties;
            }
        }

        public void ConfigureDeviceProperties()
        {
            CheckRealDriverExists();
            SharedResources.RealVideo.ConfigureDeviceProperties();
        }

        public double ExposureMax
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealVideo.ExposureMax;
            }
        }

        public double ExposureMin
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealVideo.ExposureMin;
            }
        }

        public VideoCameraFrameRate FrameRate
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealVideo.FrameRate;
            }
        }

        public short Gain
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealVideo.Gain;
            }
            // No range check is made against GainMin or GainMax here; the value goes to the real
            // driver as given. Because the driver is shared, the new gain applies to every client
            // of this server.
            set
            {
                CheckRealDriverExists();
                SharedResources.RealVideo.Gain = value;
            }
        }

        public short GainMax
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealVideo.GainMax;
            }
        }

        public short GainMin
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealVideo.GainMin;
            }
        }

        public ArrayList Gains
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealVideo.Gains;
            }
        }

        public short Gamma
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealVideo.Gamma;
            }
            // As with Gain, the value is written unchecked to the shared driver, so it is visible
            // to all clients.
            set
            {
                CheckRealDriverExists();
                SharedResources.RealVideo.Gamma = value;
            }
        }

        public short GammaMax
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealVideo.GammaMax;
            }
        }

        public short GammaMin
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealVideo.GammaMin;
            }
        }

        public ArrayList Gammas
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealVideo.Gammas;
            }
        }

        public int Height
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealVideo.Height;
            }
        }

        public int IntegrationRate
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealVideo.IntegrationRate;
            }
            // Passed straight through; whether the value must be one of SupportedIntegrationRates
            // is left to the real driver.
            set
            {
                CheckRealDriverExists();
                SharedResources.RealVideo.IntegrationRate = value;
            }
        }

        /// <summary>
        /// Returns the real driver's frame object as received; this class makes no copy of it.
        /// </summary>
        public IVideoFrame LastVideoFrame
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealVideo.LastVideoFrame;
            }
        }

        public double PixelSizeX
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealVideo.PixelSizeX;
            }
        }

        public double PixelSizeY
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealVideo.PixelSizeY;
            }
        }

        public string SensorName
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealVideo.SensorName;
            }
        }

        public SensorType SensorType
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealVideo.SensorType;
            }
        }

        /// <summary>
        /// PreferredFileName is forwarded unchanged, and the returned string is whatever name the
        /// real driver chose.
        /// </summary>
        public string StartRecordingVideoFile(string PreferredFileName)
        {
            CheckRealDriverExists();
            return SharedResources.RealVideo.StartRecordingVideoFile(PreferredFileName);
        }

        /// <summary>
        /// Recording is controlled on the shared driver, so a stop from one client ends recording
        /// started by another.
        /// </summary>
        public void StopRecordingVideoFile()
        {
            CheckRealDriverExists();
            SharedResources.RealVideo.StopRecordingVideoFile();
        }

        public ArrayList SupportedIntegrationRates
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealVideo.SupportedIntegrationRates;
            }
        }

        public string VideoCaptureDeviceName
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealVideo.VideoCaptureDeviceName;
            }
        }

        public string VideoCodec
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealVideo.VideoCodec;
            }
        }

        public string VideoFileFormat
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealVideo.VideoFileFormat;
            }
        }

        public int VideoFramesBufferSize
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealVideo.VideoFramesBufferSize;
            }
        }

        /// <summary>
        /// Like Height, this is read from the real driver on each call rather than from the class's
        /// own width constant.
        /// </summary>
        public int Width
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealVideo.Width;
            }
        }
    }

}
