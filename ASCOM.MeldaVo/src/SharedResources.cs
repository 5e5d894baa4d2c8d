/*
 * Keeps process-wide ASCOM device objects, a per-device connection count with its lock, one Hub
 * per device slot, and the profile-stored ProgIDs that choose which underlying driver each device
 * type uses. The *Connected setters turn many connect and disconnect requests into one connection
 * on each shared Real* object. Only a request made while the count is zero connects the device,
 * and only a count that falls back to zero disconnects it. The static constructor builds every Hub
 * once, and the my*Hub getters plus GetConnected and isAClientConnected expose them. The ProgId*
 * properties read and write the ASCOM profile on every access, under fixed driver IDs and value
 * names.
 */
using System;
using ASCOM.DeviceInterface;
using ASCOM.Utilities;
using ASCOM.DriverAccess;
using System.Windows.Forms;

namespace ASCOM.MeldaVo
{
    /// <summary>
    /// Everything here is static, so a single set of driver objects, counts, locks and hubs serves
    /// every caller in the process for the life of the process.
    /// </summary>
    public static class SharedResources
    {
        #region Serial Port Objects

        /// <summary>
        /// Shared telescope driver object behind TelescopeConnected. Both that getter and setter
        /// dereference it, so it must be assigned before either is used.
        /// </summary>
        public static Telescope RealTelescope;
        public static Rotator RealRotator;
        /// <summary>
        /// Shared focuser driver object. FocuserConnected reads and writes its Connected property,
        /// and FocuserCount tracks how many requests hold it open.
        /// </summary>
        public static Focuser RealFocuser;
        public static FilterWheel RealFilterWheel;
        public static Camera RealCamera;
        public static Switch RealSwitch;
        /// <summary>
        /// Dome, telescope and observing conditions each have only this one slot, with no second
        /// object, count, lock or hub.
        /// </summary>
        public static Dome RealDome;
        public static Video RealVideo;
        public static SafetyMonitor RealSafetyMonitor;
        /// <summary>
        /// Pairs with ObservingConditionsConnected, ProgIdObservingConditions and
        /// ObservingConditionsHub.
        /// </summary>
        public static ObservingConditions RealObservingConditions;
        /// <summary>
        /// Fields ending in 2 form a second, separate set of driver objects. Each pairs with its
        /// own *2Connected property, lock, count and hub, so connecting one slot never changes the
        /// count of the other.
        /// </summary>
        public static Rotator RealRotator2;
        public static Focuser RealFocuser2;
        public static FilterWheel RealFilterWheel2;
        public static Camera RealCamera2;
        public static Switch RealSwitch2;
        public static Video RealVideo2;
        /// <summary>
        /// Second safety monitor object, used only by SafetyMonitor2Connected.
        /// </summary>
        public static SafetyMonitor RealSafetyMonitor2;

        #endregion

        #region Class Globals

        #region Single Drivers

        // Hardcoded ProgIDs for devices
        private const string AADS_ROT_ID = "ASCOM.MeldaVo.Rotator";
        /// <summary>
        /// Profile value name that holds the chosen rotator driver ProgID. ProgIdRotator looks it
        /// up under the rotator driver ID declared just above, with DeviceType set to Rotator.
        /// </summary>
        private const string ROT_ID_KEY = "RotatorDriverID";
        /// <summary>
        /// Each single-driver pair works the same way. The first constant names the profile entry
        /// to look under, and the second names the value there that holds the underlying ProgID.
        /// </summary>
        private const string AADS_TELE_ID = "ASCOM.MeldaVo.Telescope";
        private const string TELE_ID_KEY = "TelescopeDriverID";
        private const string AADS_FOC_ID = "ASCOM.MeldaVo.Focuser";
        private const string FOC_ID_KEY = "FocuserDriverID";
        private const string AADS_FW_ID = "ASCOM.MeldaVo.FilterWheel";
        private const string FW_ID_KEY = "FilterWheelDriverID";
        private const string AADS_CAM_ID = "ASCOM.MeldaVo.Camera";
        private const string CAM_ID_KEY = "CameraDriverID";
        private const string AADS_SWI_ID = "ASCOM.MeldaVo.Switch";
        private const string SWI_ID_KEY = "SwitchDriverID";
        private const string AADS_DOME_ID = "ASCOM.MeldaVo.Dome";
        private const string DOME_ID_KEY = "DomeDriverID";
        private const string AADS_VID_ID = "ASCOM.MeldaVo.Video";
        private const string VID_ID_KEY = "VideoDriverID";
        private const string AADS_SAFE_ID = "ASCOM.MeldaVo.SafetyMonitor";
        private const string SAFE_ID_KEY = "SafetyMonitorDriverID";
        /// <summary>
        /// Used only by ProgIdObservingConditions, which falls back to the observing-conditions
        /// simulator ProgID when nothing is stored.
        /// </summary>
        private const string AADS_OBSCON_ID = "ASCOM.MeldaVo.ObservingConditions";
        private const string OBSCON_ID_KEY = "ObservingConditionsDriverID";

        #endregion

        #region Double Drivers

        /// <summary>
        /// Second-driver settings live under their own driver IDs, so their stored ProgIDs stay
        /// apart from the single-driver ones.
        /// </summary>
        private const string OAS_ROT2_ID = "ASCOM.MeldaVo 2.Rotator";
        /// <summary>
        /// This has the same text as ROT_ID_KEY. The two settings stay apart only because
        /// ProgIdRotator2 reads under OAS_ROT2_ID rather than AADS_ROT_ID. If a driver ID string
        /// here changed, a value already stored under the old ID would no longer be found, and the
        /// default would be returned instead.
        /// </summary>
        private const string ROT2_ID_KEY = "RotatorDriverID";
        private const string OAS_FOC2_ID = "ASCOM.MeldaVo 2.Focuser";
        private const string FOC2_ID_KEY = "FocuserDriverID";
        private const string OAS_FW2_ID = "ASCOM.MeldaVo 2.FilterWheel";
        private const string FW2_ID_KEY = "FilterWheelDriverID";
        private const string OAS_CAM2_ID = "ASCOM.MeldaVo 2.Camera";
        private const string CAM2_ID_KEY = "CameraDriverID";
        private const string OAS_SWI2_ID = "ASCOM.MeldaVo 2.Switch";
        private const string SWI2_ID_KEY = "SwitchDriverID";
        private const string OAS_VID2_ID = "ASCOM.MeldaVo 2.Video";
        private const string VID2_ID_KEY = "VideoDriverID";
        private const string OAS_SAFE2_ID = "ASCOM.MeldaVo 2.SafetyMonitor";
        /// <summary>
        /// Same text as SAFE_ID_KEY, kept apart from it by the different driver ID it is paired
        /// with.
        /// </summary>
        private const string SAFE2_ID_KEY = "SafetyMonitorDriverID";

        #endregion
        #endregion

        #region Lock Objects
        /// <summary>
        /// Each device has a lock object and a counter. The counter is the number of outstanding
        /// connect requests its setter has recorded, and it is read and written only inside a lock
        /// on its own lock object.
        /// </summary>
        static readonly Object FocuserLock = new Object(); // For exclusively controlling access to Focuser
        /// <summary>
        /// Starts at zero, meaning no request holds the focuser connection. FocuserConnected clamps
        /// it back to zero whenever it would fall below.
        /// </summary>
        static Int32 FocuserCount = 0;
        static readonly Object TelescopeLock = new Object(); // For exclusively controlling access to Telescope
        static Int32 TelescopeCount = 0;
        static readonly Object RotatorLock = new Object(); // For exclusively controlling access to Rotator
        static Int32 RotatorCount = 0;
        static readonly Object FilterWheelLock = new Object(); // For exclusively controlling access to FilterWheel
        static Int32 FilterWheelCount = 0;
        static readonly Object CameraLock = new Object(); // For exclusively controlling access to Camera
        static Int32 CameraCount = 0;
        static readonly Object SwitchLock = new Object(); // For exclusively controlling access to Switch
        static Int32 SwitchCount = 0;
        static readonly Object DomeLock = new Object(); // For exclusively controlling access to Dome
        /// <summary>
        /// Dome requests are counted here, and only inside DomeConnected.
        /// </summary>
        static Int32 DomeCount = 0;
        static readonly Object VideoLock = new Object(); // For exclusively controlling access to Video
        static Int32 VideoCount = 0;
        static readonly Object SafetyMonitorLock = new Object(); // For exclusively controlling access to Safety Monitor
        static Int32 SafetyMonitorCount = 0;
        static readonly Object ObservingConditionsLock = new Object(); // For exclusively controlling access to Observing Conditions
        /// <summary>
        /// Observing conditions follows the same lock-and-count pattern, even though its property
        /// sits in a separate region.
        /// </summary>
        static Int32 ObservingConditionsCount = 0;

        /// <summary>
        /// Second-driver locks are distinct objects, so a change to Rotator and a change to
        /// Rotator2 do not block each other.
        /// </summary>
        static readonly Object Rotator2Lock = new Object(); // For exclusively controlling access to Rotator
        /// <summary>
        /// Counted apart from RotatorCount. Requests through RotatorConnected never change it.
        /// </summary>
        static Int32 Rotator2Count = 0;
        static readonly Object Focuser2Lock = new Object(); // For exclusively controlling access to Focuser
        static Int32 Focuser2Count = 0;
        static readonly Object FilterWheel2Lock = new Object(); // For exclusively controlling access to FilterWheel
        static Int32 FilterWheel2Count = 0;
        static readonly Object Camera2Lock = new Object(); // For exclusively controlling access to Camera
        static Int32 Camera2Count = 0;
        static readonly Object Switch2Lock = new Object(); // For exclusively controlling access to Switch
        static Int32 Switch2Count = 0;
        static readonly Object Video2Lock = new Object(); // For exclusively controlling access to Video
        static Int32 Video2Count = 0;
        static readonly Object SafetyMonitor2Lock = new Object(); // For exclusively controlling access to Safety Monitor
        /// <summary>
        /// Last of the second-driver counters. Like the rest, it starts at zero and is changed only
        /// by its own property.
        /// </summary>
        static Int32 SafetyMonitor2Count = 0;

        #endregion

        #region Hubs

        /// <summary>
        /// One hub per device slot. These are private and are assigned only in the static
        /// constructor, then read through the my*Hub getters.
        /// </summary>
        static Hub CameraHub;
        static Hub Camera2Hub;
        static Hub DomeHub;
        static Hub FilterWheelHub;
        static Hub FilterWheel2Hub;
        static Hub FocuserHub;
        static Hub Focuser2Hub;
        static Hub RotatorHub;
        static Hub Rotator2Hub;
        static Hub SafetyMonitorHub;
        static Hub SafetyMonitor2Hub;
        static Hub SwitchHub;
        static Hub Switch2Hub;
        static Hub TelescopeHub;
        static Hub VideoHub;
        /// <summary>
        /// Second video hub, kept apart from VideoHub.
        /// </summary>
        static Hub Video2Hub;
        static Hub ObservingConditionsHub;
        #endregion

        //Static constructor
        //Gets called before any class members or methods are accessed
        static SharedResources()
        {
            // Set the minimum active logging level
            Jalrobex.EventLogger.LoggingLevel = System.Diagnostics.TraceLevel.Verbose;
            // The level is set on the line before so that it is already in force when this message
            // is logged.
            Jalrobex.EventLogger.LogInfo("Shared Resources class created");

            // Each Hub gets its own label. The second-driver hubs reuse the first label with 2
            // appended, so all 17 labels passed here differ from one another.
            CameraHub = new Hub("CAMERA");
            Camera2Hub = new Hub("CAMERA2");
            DomeHub = new Hub("DOME");
            FocuserHub = new Hub("FOCUSER");
            Focuser2Hub = new Hub("FOCUSER2");
            // This pair is written in mixed case, unlike the upper-case labels around it. Each
            // string is passed exactly as written.
            FilterWheelHub = new Hub("FilterWheel");
            FilterWheel2Hub = new Hub("FilterWheel2");
            RotatorHub = new Hub("ROTATOR");
            Rotator2Hub = new Hub("ROTATOR2");
            // The safety monitor hubs use the short labels SM and SM2 rather than the device type
            // name.
            SafetyMonitorHub = new Hub("SM");
            SafetyMonitor2Hub = new Hub("SM2");
            SwitchHub = new Hub("SWITCH");
            Switch2Hub = new Hub("SWITCH2");
            // Telescope gets a single hub, matching its single driver object.
            TelescopeHub = new Hub("TELESCOPE");
            VideoHub = new Hub("VIDEO");
            Video2Hub = new Hub("VIDEO2");
            // Observing conditions also has only this one hub, matching its single driver object
            // and count.
            ObservingConditionsHub = new Hub("OBSCON");
        }

        #region Get Methods

        #region Hubs

        /// <summary>
        /// Returns the hub built in the static constructor. The same instance comes back on every
        /// call, so whatever state the hub keeps is shared by every caller.
        /// </summary>
        public static Hub myCameraHub
        {
            get { return (CameraHub); }
        }

        /// <summary>
        /// Kept apart from myCameraHub, so clients of the second camera are tracked in a different
        /// hub than clients of the first.
        /// </summary>
        public static Hub myCamera2Hub
        {
            get { return (Camera2Hub); }
        }

        /// <summary>
        /// Dome hub, returned the same way. There is no second dome hub.
        /// </summary>
        public static Hub myDomeHub
        {
            get { return (DomeHub); }
        }

        public static Hub myFilterWheelHub
        {
            get { return (FilterWheelHub); }
        }

        public static Hub myFilterWheel2Hub
        {
            get { return (FilterWheel2Hub); }
        }

        /// <summary>
        /// Focuser hub. Focuser2 clients are looked up through myFocuser2Hub instead.
        /// </summary>
        public static Hub myFocuserHub
        {
            get { return (FocuserHub); }
        }

        public static Hub myFocuser2Hub
        {
            get { return (Focuser2Hub); }
        }

        public static Hub myRotatorHub
        {
            get { return (RotatorHub); }
        }

        public static Hub myRotator2Hub
        {
            get { return (Rotator2Hub); }
        }

        /// <summary>
        /// The hub created with the label SM.
        /// </summary>
        public static Hub mySafetyMonitorHub
        {
            get { return (SafetyMonitorHub); }
        }

        public static Hub mySafetyMonitor2Hub
        {
            get { return (SafetyMonitor2Hub); }
        }

        public static Hub mySwitchHub
        {
            get { return (SwitchHub); }
        }

        public static Hub mySwitch2Hub
        {
            get { return (Switch2Hub); }
        }

        /// <summary>
        /// Telescope hub. There is no second telescope hub to choose from.
        /// </summary>
        public static Hub myTelescopeHub
        {
            get { return (TelescopeHub); }
        }

        public static Hub myVideoHub
        {
            get { return (VideoHub); }
        }

        public static Hub myVideo2Hub
        {
            get { return (Video2Hub); }
        }

        /// <summary>
        /// Observing conditions hub, the last of the 17, returned the same way as the others.
        /// </summary>
        public static Hub myObservingConditionsHub
        {
            get { return (ObservingConditionsHub); }
        }
        #endregion

        #region Single Driver

        /// <summary>
        /// The caller chooses which device's hub is checked by passing it in. The hub is
        /// dereferenced, so a null hub fails, and UniqueId is handed on unchanged.
        /// </summary>
        public static bool GetConnected(Hub hub, string UniqueId)
        {
            // True when this hub lists the client as connected, whatever the device of the hub.
            return hub.IsClientConnected(UniqueId);
        }

        /// <summary>
        /// Reads the aClientIsStillConnected flag straight from the hub passed in, with no lock
        /// taken here.
        /// </summary>
        public static bool isAClientConnected(Hub hub)
        {
            return hub.aClientIsStillConnected;
        }

        /// <summary>
        /// Reference-counted connection to the shared focuser. The getter asks the driver itself
        /// without locking, so it reports the device state rather than the count. For example, two
        /// clients set true: the first connects the device and the count goes from 0 to 1, and the
        /// second only raises it to 2. One client then sets false, the count drops to 1 and the
        /// device stays connected. When the last client sets false, the count goes from 1 to 0 and
        /// the device disconnects.
        /// </summary>
        public static bool FocuserConnected
        {
            get { return RealFocuser.Connected; }
            set
            {
                // The count check, the driver call and the count update must all happen under one
                // lock. Otherwise two clients connecting at once could both see zero and both call
                // the driver, or the count could reach zero while another client is still
                // connecting.
                lock (FocuserLock)
                {
                    #region Increase the count if setting to true
                    // A true value touches the driver only when the count is zero, so later
                    // clients share the connection that already exists.
                    if (value)
                    {
                        // Only connect if Count is zero
                        if (FocuserCount == 0)
                            RealFocuser.Connected = true;
                        // The increment comes after the driver call. If setting Connected throws,
                        // the count stays at zero, and the next request tries the driver again.
                        FocuserCount += 1;
                        return;
                    }

                    #endregion

                    #region Decrease the count if setting to false
                    // Decrease the count if setting to false
                    FocuserCount -= 1;

                    // Disconnect if count is zero
                    if (FocuserCount <= 0)
                    {
                        // Reached when the last request is released. It is also reached when false
                        // is set with the count already at zero: the count goes to -1, the driver
                        // is told to disconnect again, and the count is then reset to zero.
                        RealFocuser.Connected = false;
                        // Resetting to zero means that a later true sees zero and connects the
                        // device again.
                        FocuserCount = 0;
                    }

                    #endregion
                }
            }
        }

        /// <summary>
        /// Same counting scheme as FocuserConnected, applied to RealTelescope under TelescopeLock
        /// and TelescopeCount.
        /// </summary>
        public static bool TelescopeConnected
        {
            get { return RealTelescope.Connected; }
            set
            {
                lock (TelescopeLock)
                {
                    #region Increase the count if setting to true
                    // The first true request opens the telescope connection, and each later one
                    // only raises TelescopeCount.
                    if (value)
                    {
                        // Only connect if Count is zero
                        if (TelescopeCount == 0)
                            RealTelescope.Connected = true;
                        TelescopeCount += 1;
                        return;
                    }

                    #endregion

                    #region Decrease the count if setting to false
                    // Decrease the count if setting to false
                    TelescopeCount -= 1;

                    // Disconnect if count is zero
                    if (TelescopeCount <= 0)
                    {
                        RealTelescope.Connected = false;
                        TelescopeCount = 0;
                    }

                    #endregion
                }
            }
        }

        /// <summary>
        /// Rotator connection counted in RotatorCount. It is independent of Rotator2Connected,
        /// which drives RealRotator2.
        /// </summary>
        public static bool RotatorConnected
        {
            get { return RealRotator.Connected; }
            set
            {
                lock (RotatorLock)
                {
                    #region Increase the count if setting to true
                    if (value)
                    {
                        // Only connect if Count is zero
                        if (RotatorCount == 0)
                            RealRotator.Connected = true;
                        RotatorCount += 1;
                        return;
                    }

                    #endregion

                    #region Decrease the count if setting to false
                    // Decrease the count if setting to false
                    RotatorCount -= 1;

                    // Disconnect if count is zero
                    if (RotatorCount <= 0)
                    {
                        RealRotator.Connected = false;
                        RotatorCount = 0;
                    }

                    #endregion
                }
            }
        }

        /// <summary>
        /// Filter wheel connection under the same rule: a request made at zero connects, and the
        /// count falling back to zero disconnects.
        /// </summary>
        public static bool FilterWheelConnected
        {
            get { return RealFilterWheel.Connected; }
            set
            {
                lock (FilterWheelLock)
                {
                    #region Increase the count if setting to true
                    if (value)
                    {
                        // Only connect if Count is zero
                        if (FilterWheelCount == 0)
                            RealFilterWheel.Connected = true;
                        FilterWheelCount += 1;
                        return;
                    }

                    #endregion

                    #region Decrease the count if setting to false
                    // Decrease the count if setting to false
                    FilterWheelCount -= 1;

                    // Disconnect if count is zero
                    if (FilterWheelCount <= 0)
                    {
                        RealFilterWheel.Connected = false;
                        FilterWheelCount = 0;
                    }

                    #endregion
                }
            }
        }

        /// <summary>
        /// The getter returns the camera driver's own Connected value. That can differ from what
        /// CameraCount implies if the driver's state changes without going through this setter.
        /// </summary>
        public static bool CameraConnected
        {
            get { return RealCamera.Connected; }
            set
            {
                // CameraLock serializes camera connect and disconnect requests only. Reads through
                // the getter are not locked.
                lock (CameraLock)
                {
                    #region Increase the count if setting to true
                    if (value)
                    {
                        // Only connect if Count is zero
                        if (CameraCount == 0)
                            RealCamera.Connected = true;
                        CameraCount += 1;
                        return;
                    }

                    #endregion

                    #region Decrease the count if setting to false
                    // Decrease the count if setting to false
                    CameraCount -= 1;

                    // Disconnect if count is zero
                    if (CameraCount <= 0)
                    {
                        RealCamera.Connected = false;
                        CameraCount = 0;
                    }

                    #endregion
                }
            }
        }

        /// <summary>
        /// Switch connection, counted the same way in SwitchCount.
        /// </summary>
        public static bool SwitchConnected
        {
            get { return RealSwitch.Connected; }
            set
            {
                lock (SwitchLock)
                {
                    #region Increase the count if setting to true
                    if (value)
                    {
                        // Only connect if Count is zero
                        if (SwitchCount == 0)
                            RealSwitch.Connected = true;
                        SwitchCount += 1;
                        return;
                    }

                    #endregion

                    #region Decrease the count if setting to false
                    // Decrease the count if setting to false
                    SwitchCount -= 1;

                    // Disconnect if count is zero
                    if (SwitchCount <= 0)
                    {
                        RealSwitch.Connected = false;
                        SwitchCount = 0;
                    }

                    #endregion
                }
            }
        }

        /// <summary>
        /// Dome connection. With only one dome slot, every dome client shares this count.
        /// </summary>
        public static bool DomeConnected
        {
            get { return RealDome.Connected; }
            set
            {
                lock (DomeLock)
                {
                    #region Increase the count if setting to true
                    if (value)
                    {
                        // Only connect if Count is zero
                        if (DomeCount == 0)
                            RealDome.Connected = true;
                        DomeCount += 1;
                        return;
                    }

                    #endregion

                    #region Decrease the count if setting to false
                    // Decrease the count if setting to false
                    DomeCount -= 1;

                    // Disconnect if count is zero
                    if (DomeCount <= 0)
                    {
                        RealDome.Connected = false;
                        DomeCount = 0;
                    }

                    #endregion
                }
            }
        }

        /// <summary>
        /// Video connection. It uses VideoLock and VideoCount and leaves the second video slot
        /// untouched.
        /// </summary>
        public static bool VideoConnected
        {
            get { return RealVideo.Connected; }
            set
            {
                lock (VideoLock)
                {
                    #region Increase the count if setting to true
                    if (value)
                    {
                        // Only connect if Count is zero
                        if (VideoCount == 0)
                            RealVideo.Connected = true;
                        VideoCount += 1;
                        return;
                    }

                    #endregion

                    #region Decrease the count if setting to false
                    // Decrease the count if setting to false
                    VideoCount -= 1;

                    // Disconnect if count is zero
                    if (VideoCount <= 0)
                    {
                        RealVideo.Connected = false;
                        VideoCount = 0;
                    }

                    #endregion
                }
            }
        }

        /// <summary>
        /// Safety monitor connection, counted the same way in SafetyMonitorCount.
        /// </summary>
        public static bool SafetyMonitorConnected
        {
            get { return RealSafetyMonitor.Connected; }
            set
            {
                lock (SafetyMonitorLock)
                {
                    #region Increase the count if setting to true
                    if (value)
                    {
                        // Only connect if Count is zero
                        if (SafetyMonitorCount == 0)
                            RealSafetyMonitor.Connected = true;
                        SafetyMonitorCount += 1;
                        return;
                    }

                    #endregion

                    #region Decrease the count if setting to false
                    // Decrease the count if setting to false
                    SafetyMonitorCount -= 1;

                    // Disconnect if count is zero
                    if (SafetyMonitorCount <= 0)
                    {
                        RealSafetyMonitor.Connected = false;
                        SafetyMonitorCount = 0;
                    }

                    #endregion
                }
            }
        }
        #endregion
        #region Double Driver

        /// <summary>
        /// Second-driver properties repeat the pattern with their own lock, count and driver
        /// object, so clients of a second rotator are counted apart from those of the first.
        /// </summary>
        public static bool Rotator2Connected
        {
            get { return RealRotator2.Connected; }
            set
            {
                lock (Rotator2Lock)
                {
                    #region Increase the count if setting to true
                    if (value)
                    {
                        // Only connect if Count is zero
                        if (Rotator2Count == 0)
                            RealRotator2.Connected = true;
                        Rotator2Count += 1;
                        return;
                    }

                    #endregion

                    #region Decrease the count if setting to false
                    // Decrease the count if setting to false
                    Rotator2Count -= 1;

                    // Disconnect if count is zero
                    if (Rotator2Count <= 0)
                    {
                        RealRotator2.Connected = false;
                        Rotator2Count = 0;
                    }

                    #endregion
                }
            }
        }

        /// <summary>
        /// Second focuser connection, counted in Focuser2Count under Focuser2Lock.
        /// </summary>
        public static bool Focuser2Connected
        {
            get { return RealFocuser2.Connected; }
            set
            {
                lock (Focuser2Lock)
                {
                    #region Increase the count if setting to true
                    if (value)
                    {
                        // Only connect if Count is zero
                        if (Focuser2Count == 0)
                            RealFocuser2.Connected = true;
                        Focuser2Count += 1;
                        return;
                    }

                    #endregion

                    #region Decrease the count if setting to false
                    // Decrease the count if setting to false
                    Focuser2Count -= 1;

                    // Disconnect if count is zero
                    if (Focuser2Count <= 0)
                    {
                        RealFocuser2.Connected = false;
                        Focuser2Count = 0;
                    }

                    #endregion
                }
            }
        }

        /// <summary>
        /// Second filter wheel connection, counted in FilterWheel2Count under FilterWheel2Lock.
        /// </summary>
        public static bool FilterWheel2Connected
        {
            get { return RealFilterWheel2.Connected; }
            set
            {
                lock (FilterWheel2Lock)
                {
                    #region Increase the count if setting to true
                    if (value)
                    {
                        // Only connect if Count is zero
                        if (FilterWheel2Count == 0)
                            RealFilterWheel2.Connected = true;
                        FilterWheel2Count += 1;
                        return;
                    }

                    #endregion

                    #region Decrease the count if setting to false
                    // Decrease the count if setting to false
                    FilterWheel2Count -= 1;

                    // Disconnect if count is zero
                    if (FilterWheel2Count <= 0)
                    {
                        RealFilterWheel2.Connected = false;
                        FilterWheel2Count = 0;
                    }

                    #endregion
                }
            }
        }

        /// <summary>
        /// Second camera connection. A request made at zero connects RealCamera2, and the count
        /// falling back to zero disconnects it.
        /// </summary>
        public static bool Camera2Connected
        {
            get { return RealCamera2.Connected; }
            set
            {
                lock (Camera2Lock)
                {
                    #region Increase the count if setting to true
                    if (value)
                    {
                        // Only connect if Count is zero
                        if (Camera2Count == 0)
                            RealCamera2.Connected = true;
                        Camera2Count += 1;
                        return;
                    }

                    #endregion

                    #region Decrease the count if setting to false
                    // Decrease the count if setting to false
                    Camera2Count -= 1;

                    // Disconnect if count is zero
                    if (Camera2Count <= 0)
                    {
                        RealCamera2.Connected = false;
                        Camera2Count = 0;
                    }

                    #endregion
                }
            }
        }

        /// <summary>
        /// Second switch connection, counted in Switch2Count.
        /// </summary>
        public static bool Switch2Connected
        {
            get { return RealSwitch2.Connected; }
            set
            {
                lock (Switch2Lock)
                {
                    #region Increase the count if setting to true
                    if (value)
                    {
                        // Only connect if Count is zero
                        if (Switch2Count == 0)
                            RealSwitch2.Connected = true;
                        Switch2Count += 1;
                        return;
                    }

                    #endregion

                    #region Decrease the count if setting to false
                    // Decrease the count if setting to false
                    Switch2Count -= 1;

                    // Disconnect if count is zero
                    if (Switch2Count <= 0)
                    {
                        RealSwitch2.Connected = false;
                        Switch2Count = 0;
                    }

                    #endregion
                }
            }
        }

        /// <summary>
        /// Second video connection, counted in Video2Count.
        /// </summary>
        public static bool Video2Connected
        {
            get { return RealVideo2.Connected; }
            set
            {
                lock (Video2Lock)
                {
                    #region Increase the count if setting to true
                    if (value)
                    {
                        // Only connect if Count is zero
                        if (Video2Count == 0)
                            RealVideo2.Connected = true;
                        Video2Count += 1;
                        return;
                    }

                    #endregion

                    #region Decrease the count if setting to false
                    // Decrease the count if setting to false
                    Video2Count -= 1;

                    // Disconnect if count is zero
                    if (Video2Count <= 0)
                    {
                        RealVideo2.Connected = false;
                        Video2Count = 0;
                    }

                    #endregion
                }
            }
        }

        /// <summary>
        /// Second safety monitor connection, the last of the second-driver properties.
        /// </summary>
        public static bool SafetyMonitor2Connected
        {
            get { return RealSafetyMonitor2.Connected; }
            set
            {
                lock (SafetyMonitor2Lock)
                {
                    #region Increase the count if setting to true
                    if (value)
                    {
                        // Only connect if Count is zero
                        if (SafetyMonitor2Count == 0)
                            RealSafetyMonitor2.Connected = true;
                        SafetyMonitor2Count += 1;
                        return;
                    }

                    #endregion

                    #region Decrease the count if setting to false
                    // Decrease the count if setting to false
                    SafetyMonitor2Count -= 1;

                    // Disconnect if count is zero
                    if (SafetyMonitor2Count <= 0)
                    {
                        RealSafetyMonitor2.Connected = false;
                        SafetyMonitor2Count = 0;
                    }

                    #endregion
                }
            }
        }
        #endregion
        #region Always On
        /// <summary>
        /// Observing conditions connection, counted like the others. It still disconnects the
        /// device when its count falls back to zero.
        /// </summary>
        public static bool ObservingConditionsConnected
        {
            get { return RealObservingConditions.Connected; }
            set
            {
                lock (ObservingConditionsLock)
                {
                    #region Increase the count if setting to true
                    if (value)
                    {
                        // Only connect if Count is zero
                        if (ObservingConditionsCount == 0)
                            RealObservingConditions.Connected = true;
                        ObservingConditionsCount += 1;
                        return;
                    }

                    #endregion

                    #region Decrease the count if setting to false
                    // Decrease the count if setting to false
                    ObservingConditionsCount -= 1;

                    // Disconnect if count is zero
                    if (ObservingConditionsCount <= 0)
                    {
                        RealObservingConditions.Connected = false;
                        ObservingConditionsCount = 0;
                    }

                    #endregion
                }
            }
        }
        #endregion
        #endregion

        #region ProfileID Methods
        /// <summary>
        /// Reads the rotator ProgID from the ASCOM profile on each access, with DeviceType set to
        /// Rotator for the lookup. A new Profile is made on every call and nothing is cached, so
        /// the next get sees a value the setter has just written. When nothing is stored, the last
        /// argument, the rotator simulator ProgID, is returned.
        /// </summary>
        public static string ProgIdRotator
        {
            get
            {
                return new Utilities.Profile(true) { DeviceType = "Rotator" }.GetValue(AADS_ROT_ID, ROT_ID_KEY, string.Empty, "ASCOM.Simulator.Rotator");
            }
            // Writes the value as given. Nothing here checks that it names a registered driver.
            set { new Utilities.Profile(true) { DeviceType = "Rotator" }.WriteValue(AADS_ROT_ID, ROT_ID_KEY, value); }
        }

        /// <summary>
        /// Unlike the others, the telescope default is ScopeSim.Telescope rather than a ProgID
        /// starting with ASCOM.Simulator.
        /// </summary>
        public static string ProgIdTelescope
        {
            get
            {
                return new Utilities.Profile(true) { DeviceType = "Telescope" }.GetValue(AADS_TELE_ID, TELE_ID_KEY, string.Empty, "ScopeSim.Telescope");
            }
            set { new Utilities.Profile(true) { DeviceType = "Telescope" }.WriteValue(AADS_TELE_ID, TELE_ID_KEY, value); }
        }

        /// <summary>
        /// Focuser ProgID, read and written the same way, falling back to the focuser simulator.
        /// </summary>
        public static string ProgIdFocuser
        {
            get
            {
                return new Utilities.Profile(true) { DeviceType = "Focuser" }.GetValue(AADS_FOC_ID, FOC_ID_KEY, string.Empty, "ASCOM.Simulator.Focuser");
            }
            set { new Utilities.Profile(true) { DeviceType = "Focuser" }.WriteValue(AADS_FOC_ID, FOC_ID_KEY, value); }
        }

        public static string ProgIdFilterWheel
        {
            get
            {
                // With nothing stored, this returns the filter wheel simulator ProgID.
                return new Utilities.Profile(true) { DeviceType = "FilterWheel" }.GetValue(AADS_FW_ID, FW_ID_KEY, string.Empty, "ASCOM.Simulator.FilterWheel");
            }
            set { new Utilities.Profile(true) { DeviceType = "FilterWheel" }.WriteValue(AADS_FW_ID, FW_ID_KEY, value); }
        }

        public static string ProgIdCamera
        {
            get
            {
                // With nothing stored, this returns the camera simulator ProgID.
                return new Utilities.Profile(true) { DeviceType = "Camera" }.GetValue(AADS_CAM_ID, CAM_ID_KEY, string.Empty, "ASCOM.Simulator.Camera");
            }
            set { new Utilities.Profile(true) { DeviceType = "Camera" }.WriteValue(AADS_CAM_ID, CAM_ID_KEY, value); }
        }

        public static string ProgIdSwitch
        {
            get
            {
                return new Utilities.Profile(true) { DeviceType = "Switch" }.GetValue(AADS_SWI_ID, SWI_ID_KEY, string.Empty, "ASCOM.Simulator.Switch");
            }
            set { new Utilities.Profile(true) { DeviceType = "Switch" }.WriteValue(AADS_SWI_ID, SWI_ID_KEY, value); }
        }

        public static string ProgIdDome
        {
            get
            {
                // The dome ProgID is read under DeviceType Dome with the dome driver ID and value
                // name.
                return new Utilities.Profile(true) { DeviceType = "Dome" }.GetValue(AADS_DOME_ID, DOME_ID_KEY, string.Empty, "ASCOM.Simulator.Dome");
            }
            set { new Utilities.Profile(true) { DeviceType = "Dome" }.WriteValue(AADS_DOME_ID, DOME_ID_KEY, value); }
        }

        public static string ProgIdVideo
        {
            get
            {
                return new Utilities.Profile(true) { DeviceType = "Video" }.GetValue(AADS_VID_ID, VID_ID_KEY, string.Empty, "ASCOM.Simulator.Video");
            }
            set { new Utilities.Profile(true) { DeviceType = "Video" }.WriteValue(AADS_VID_ID, VID_ID_KEY, value); }
        }

        public static string ProgIdSafetyMonitor
        {
            get
            {
                return new Utilities.Profile(true) { DeviceType = "SafetyMonitor" }.GetValue(AADS_SAFE_ID, SAFE_ID_KEY, string.Empty, "ASCOM.Simulator.SafetyMonitor");
            }
            set { new Utilities.Profile(true) { DeviceType = "SafetyMonitor" }.WriteValue(AADS_SAFE_ID, SAFE_ID_KEY, value); }
        }

        public static string ProgIdObservingConditions
        {
            get
            {
                // Observing conditions is read under DeviceType ObservingConditions, falling back
                // to its simulator ProgID.
                return new Utilities.Profile(true) { DeviceType = "ObservingConditions" }.GetValue(AADS_OBSCON_ID, OBSCON_ID_KEY, string.Empty, "ASCOM.Simulator.ObservingConditions");
            }
            set { new Utilities.Profile(true) { DeviceType = "ObservingConditions" }.WriteValue(AADS_OBSCON_ID, OBSCON_ID_KEY, value); }
        }

        /// <summary>
        /// Second-driver ProgIDs fall back to the text None Selected rather than a simulator
        /// ProgID. An unset second driver therefore reads back as that literal, which is not a
        /// driver ProgID.
        /// </summary>
        public static string ProgIdRotator2
        {
            get
            {
                return new Utilities.Profile(true) { DeviceType = "Rotator" }.GetValue(OAS_ROT2_ID, ROT2_ID_KEY, string.Empty, "None Selected");
            }
            // Stored under OAS_ROT2_ID, so writing here leaves ProgIdRotator unchanged even though
            // the value name is the same.
            set { new Utilities.Profile(true) { DeviceType = "Rotator" }.WriteValue(OAS_ROT2_ID, ROT2_ID_KEY, value); }
        }

        public static string ProgIdFocuser2
        {
            get
            {
                return new Utilities.Profile(true) { DeviceType = "Focuser" }.GetValue(OAS_FOC2_ID, FOC2_ID_KEY, string.Empty, "None Selected");
            }
            set { new Utilities.Profile(true) { DeviceType = "Focuser" }.WriteValue(OAS_FOC2_ID, FOC2_ID_KEY, value); }
        }

        public static string ProgIdFilterWheel2
        {
            get
            {
                return new Utilities.Profile(true) { DeviceType = "FilterWheel" }.GetValue(OAS_FW2_ID, FW2_ID_KEY, string.Empty, "None Selected");
            }
            set { new Utilities.Profile(true) { DeviceType = "FilterWheel" }.WriteValue(OAS_FW2_ID, FW2_ID_KEY, value); }
        }

        public static string ProgIdCamera2
        {
            get
            {
                // An unset second camera reads back as None Selected.
                return new Utilities.Profile(true) { DeviceType = "Camera" }.GetValue(OAS_CAM2_ID, CAM2_ID_KEY, string.Empty, "None Selected");
            }
            set { new Utilities.Profile(true) { DeviceType = "Camera" }.WriteValue(OAS_CAM2_ID, CAM2_ID_KEY, value); }
        }

        public static string ProgIdSwitch2
        {
            get
            {
                return new Utilities.Profile(true) { DeviceType = "Switch" }.GetValue(OAS_SWI2_ID, SWI2_ID_KEY, string.Empty, "None Selected");
            }
            set { new Utilities.Profile(true) { DeviceType = "Switch" }.WriteValue(OAS_SWI2_ID, SWI2_ID_KEY, value); }
        }

        public static string ProgIdVideo2
        {
            get
            {
                return new Utilities.Profile(true) { DeviceType = "Video" }.GetValue(OAS_VID2_ID, VID2_ID_KEY, string.Empty, "None Selected");
            }
            set { new Utilities.Profile(true) { DeviceType = "Video" }.WriteValue(OAS_VID2_ID, VID2_ID_KEY, value); }
        }

        public static string ProgIdSafetyMonitor2
        {
            get
            {
                // Second safety monitor ProgID, read under its own driver ID with the same None
                // Selected default.
                return new Utilities.Profile(true) { DeviceType = "SafetyMonitor" }.GetValue(OAS_SAFE2_ID, SAFE2_ID_KEY, string.Empty, "None Selected");
            }
            set { new Utilities.Profile(true) { DeviceType = "SafetyMonitor" }.WriteValue(OAS_SAFE2_ID, SAFE2_ID_KEY, value); }
        }
        #endregion
    }

    // Custom attribute that specifies the class that has been ServedClassNameAttribute(Name of class)
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class ServedClassNameAttribute : Attribute
    {
        /// <summary>
        /// Assigned only by the constructor. The private setter keeps it fixed once the attribute
        /// exists.
        /// </summary>
        public string DisplayName { get; private set; }

        /// <summary>
        /// Stores the given class name as DisplayName unchanged. The AttributeUsage above allows
        /// one use per class, and it is not inherited by subclasses.
        /// </summary>
        public ServedClassNameAttribute(string servedClassName) : base()
        {
            this.DisplayName = servedClassName;
        }
    }
}
