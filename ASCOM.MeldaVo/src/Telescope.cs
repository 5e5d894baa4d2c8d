/*
 * Serves a COM telescope that forwards every ITelescopeV3 call to a single
 * ASCOM.DriverAccess.Telescope held in SharedResources. That driver is created on first use from
 * the ProgID chosen in the driver picker, and every instance shares it. Each instance registers
 * with the shared hub under its own ID. The Connected setter updates the hub and sets
 * SharedResources.TelescopeConnected when the first client connects or the last one disconnects.
 * Dispose releases the shared driver once no client remains connected. Every member except
 * SetupDialog calls CheckRealDriverExists first, so any call made before a driver is chosen throws
 * ApplicationException.
 */
using System;
using System.Collections;
using System.Linq;
using System.Runtime.InteropServices;
using ASCOM.DeviceInterface;
using System.Windows.Forms;
using DriverPicker;
using Jalrobex;

using ASCOM.DriverAccess;


namespace ASCOM.MeldaVo
{
    [Guid("07128a4c-74c5-49dd-8170-9122a4cd30f6")]
    [ProgId("ASCOM.MeldaVo.Telescope")]
    [ServedClassName("MeldaVo Server")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class Telescope : ReferenceCountedObjectBase, ITelescopeV3
    {
        /// <summary>
        /// A per-instance flag; the driver it refers to is the static one in SharedResources, which
        /// other instances can null out.
        /// </summary>
        bool realDriverExists = false;


        /// <summary>
        /// Stays null until Connected is first read or written, and serves as this instance's key
        /// in the hub.
        /// </summary>
        private string uniqueDriverID;

        public Telescope()
        {
            EventLogger.LogInfo("Server Telescope object constructed");
        }

        /// <summary>
        /// The finalizer only logs; it neither disconnects this client nor removes it from the hub.
        /// </summary>
        ~Telescope()
        {
            EventLogger.LogInfo("Server Telescope object deconstructed");
        }

        /// <summary>
        /// Creates the shared driver lazily. The null test on RealTelescope means an instance whose
        /// flag is already true still rebuilds the driver after another instance's Dispose has
        /// cleared it. If another instance has already created it, only the flag is set.
        /// </summary>
        private void CheckRealDriverExists()
        {
            if (!realDriverExists || SharedResources.RealTelescope == null)
            {
                EventLogger.LogInfo("Server telescope driver doesn't exist. Creating it now...");

                string progID = SharedResources.ProgIdTelescope;

                //If progID is empty, then the user has not selected a driver yet.
                if (progID == "")
                {
                    // The exception propagates to whichever COM call triggered the check.
                    throw new ApplicationException("No telescope driver has been selected yet.");
                }
                else
                {
                    if (SharedResources.RealTelescope == null)
                        SharedResources.RealTelescope = new ASCOM.DriverAccess.Telescope(progID);
                }
                // The flag is set after creation, so if the DriverAccess constructor throws it
                // stays false and the next call tries again.
                realDriverExists = true;
            }
        }

        /// <summary>
        /// Shows the setup dialog, used to invoke it on the thread of the main application form.
        /// </summary>
        delegate DialogResult SetupDialogShower();

        /// <summary>
        /// Shows the driver picker, on the main application form's thread when there is one.
        /// </summary>
        public void SetupDialog()
        {
            // SetupDialog does not call CheckRealDriverExists, so the picker can be opened before
            // any driver exists.
            DriverPicker.Form1 SetupDialog = new DriverPicker.Form1();
            var fc = System.Windows.Forms.Application.OpenForms;

            //Grab the main app form somehow.
            if (fc.Count >= 1)
            {
                // Control.Invoke runs ShowDialog synchronously on the first open form's thread and
                // blocks until the dialog closes; the dialog result is discarded.
                fc[0].Invoke(new SetupDialogShower(SetupDialog.ShowDialog));
            }
            else
            {
                // With no open forms, the dialog runs modally on the calling thread.
                SetupDialog.ShowDialog();
            }
            // Disposal runs after either path, once the dialog has closed.
            SetupDialog.Dispose();
        }

        /// <summary>
        /// Action, CommandBlind, CommandBool and CommandString pass straight through, and any
        /// exception from the real driver reaches the COM client unchanged.
        /// </summary>
        public string Action(string actionName, string actionParameters)
        {
            CheckRealDriverExists();
            return SharedResources.RealTelescope.Action(actionName, actionParameters);
        }


        public void CommandBlind(string command, bool raw)
        {
            CheckRealDriverExists();
            SharedResources.RealTelescope.CommandBlind(command, raw);
        }

        public bool CommandBool(string command, bool raw)
        {
            CheckRealDriverExists();
            return SharedResources.RealTelescope.CommandBool(command, raw);
        }

        public string CommandString(string command, bool raw)
        {
            CheckRealDriverExists();
            return SharedResources.RealTelescope.CommandString(command, raw);
        }

        /// <summary>
        /// Releases the hardware driver when no client is connected to the hub any more,
        /// and removes this client from the hub.
        /// </summary>
        public void Dispose()
        {
            // A client left connected is disconnected first, so the check below sees only the others.
            if (SharedResources.myTelescopeHub.IsClientConnected(uniqueDriverID))
                Connected = false;
            // Asks SharedResources whether the hub still has a connected client. The shared driver
            // is released only when none remains, so other clients keep working.
            if (!SharedResources.isAClientConnected(SharedResources.myTelescopeHub)) {
                // Exceptions from the real driver's Dispose are swallowed, so RealTelescope is
                // cleared below regardless.
                try
                {
                    EventLogger.LogInfo("Disposing of" + uniqueDriverID + " driver. Setting realDriverExists to false");
                    // Only this instance's flag is reset. Other instances rely on the null test in
                    // CheckRealDriverExists to notice the driver is gone.
                    realDriverExists = false;
                    SharedResources.RealTelescope.Dispose();
                }
                catch { }
                // After this, the next call from any instance creates a new driver from the
                // current ProgID.
                SharedResources.RealTelescope = null;
            }

            // The registration is removed even if it was never connected, so the ID does not stay
            // in the hub.
            if (uniqueDriverID != null)
                SharedResources.myTelescopeHub.RemoveClient(uniqueDriverID);
        }

        /// <summary>
        /// Motion commands go to the one shared driver, so an abort from one client also stops a
        /// slew that another client started.
        /// </summary>
        public void AbortSlew()
        {
            CheckRealDriverExists();
                SharedResources.RealTelescope.AbortSlew();
        }

        public IAxisRates AxisRates(TelescopeAxes axis)
        {
            CheckRealDriverExists();
            SharedResources.RealTelescope.AxisRates(axis);
            // The real driver's rates are copied into a MyAxisRates, so the client receives this
            // server's COM object.
            return new MyAxisRates(SharedResources.RealTelescope.AxisRates(axis), axis);
        }

        /// <summary>
        /// Capability and motion calls from here on are direct pass-throughs with no extra checks
        /// on their arguments.
        /// </summary>
        public bool CanMoveAxis(TelescopeAxes axis)
        {
            CheckRealDriverExists();
            return SharedResources.RealTelescope.CanMoveAxis(axis);
        }

        public PierSide DestinationSideOfPier(double rightAscension, double declination)
        {
            CheckRealDriverExists();
            return SharedResources.RealTelescope.DestinationSideOfPier(rightAscension, declination);
        }

        public void FindHome()
        {
            CheckRealDriverExists();
                SharedResources.RealTelescope.FindHome();
        }

        public void MoveAxis(TelescopeAxes axis, double rate)
        {
            CheckRealDriverExists();
                SharedResources.RealTelescope.MoveAxis(axis, rate);
        }

        /// <summary>
        /// Park, SetPark and Unpark act on the shared mount, so their effect is seen by every
        /// connected client.
        /// </summary>
        public void Park()
        {
            CheckRealDriverExists();
                SharedResources.RealTelescope.Park();
        }

        /// <summary>
        /// The duration is passed through unchanged, and whether the call blocks is left to the
        /// real driver.
        /// </summary>
        public void PulseGuide(GuideDirections direction, int duration)
        {
            CheckRealDriverExists();
                SharedResources.RealTelescope.PulseGuide(direction,duration);
        }

        public void SetPark()
        {
            CheckRealDriverExists();
                SharedResources.RealTelescope.SetPark();
        }

        /// <summary>
        /// The synchronous and asynchronous slews pass straight to the matching call on the real
        /// driver.
        /// </summary>
        public void SlewToAltAz(double azimuth, double altitude)
        {
            CheckRealDriverExists();
                SharedResources.RealTelescope.SlewToAltAz(azimuth, altitude);
        }

        public void SlewToAltAzAsync(double azimuth, double altitude)
        {
            CheckRealDriverExists();
                SharedResources.RealTelescope.SlewToAltAzAsync(azimuth, altitude);
        }

        public void SlewToCoordinates(double rightAscension, double declination)
        {
            CheckRealDriverExists();
                SharedResources.RealTelescope.SlewToCoordinates(rightAscension, declination);
        }

        public void SlewToCoordinatesAsync(double rightAscension, double declination)
        {
            CheckRealDriverExists();
                SharedResources.RealTelescope.SlewToCoordinatesAsync(rightAscension,declination);
        }

        public void SlewToTarget()
        {
            CheckRealDriverExists();
                SharedResources.RealTelescope.SlewToTarget();
        }

        public void SlewToTargetAsync()
        {
            CheckRealDriverExists();
                SharedResources.RealTelescope.SlewToTargetAsync();
        }

        /// <summary>
        /// The sync calls change the shared driver's position reference for every client.
        /// </summary>
        public void SyncToAltAz(double azimuth, double altitude)
        {
            CheckRealDriverExists();
                SharedResources.RealTelescope.SyncToAltAz(azimuth, altitude);
        }

        public void SyncToCoordinates(double rightAscension, double declination)
        {
            CheckRealDriverExists();
                SharedResources.RealTelescope.SyncToCoordinates(rightAscension,declination);
        }

        public void SyncToTarget()
        {
            CheckRealDriverExists();
                SharedResources.RealTelescope.SyncToTarget();
        }

        public void Unpark()
        {
            CheckRealDriverExists();
                SharedResources.RealTelescope.Unpark();
        }

        public bool Connected
        {
            get
            {
                // Because the check runs first, reading Connected before a driver is chosen throws
                // instead of returning false.
                CheckRealDriverExists();
                
                //create a uniqueid the first time it's referenced (usually the first activity is connecting to the driver)
                if (uniqueDriverID == null)
                {
                    // GenerateProgIdForType returns the ProgId attribute value,
                    // "ASCOM.MeldaVo.Telescope". The hub appends a counter, giving for example
                    // "ASCOM.MeldaVo.Telescope0". Registration adds the ID as not connected.
                    uniqueDriverID = SharedResources.myTelescopeHub.GetUniqueDriverId(Marshal.GenerateProgIdForType(GetType()));
                }

                // Returns this client's state in the hub, not the connection state of the real
                // driver.
                return SharedResources.myTelescopeHub.IsClientConnected(uniqueDriverID);
            }
                        
            set
            {
                CheckRealDriverExists();

                //create a uniqueid the first time it's referenced (usually the first activity is connecting to the driver)
                if (uniqueDriverID == null)
                {
                    // The setter registers the ID in the same way as the getter, so whichever is
                    // used first creates it.
                    uniqueDriverID = SharedResources.myTelescopeHub.GetUniqueDriverId(Marshal.GenerateProgIdForType(GetType()));
                }

                EventLogger.LogInfo("Setting" + uniqueDriverID + " Driver Connected state to " + value.ToString());
               
                if (value)
                        {
                    //Signal to the hardware driver that it is OK to start driving hardware, because the first client wants to connect
                    if (SharedResources.myTelescopeHub.aClientIsStillConnected == false)
                        {
                            SharedResources.TelescopeConnected = true;
                        }

                        // Setting true twice leaves a single entry set to true.
                        SharedResources.myTelescopeHub.ConnectClient(uniqueDriverID);

                }
                else
                {
                        // DisconnectClient removes the entry, but uniqueDriverID is kept, so a
                        // later true passes through ConnectClient, which adds the entry back.
                        SharedResources.myTelescopeHub.DisconnectClient(uniqueDriverID);

                        //the last one out turns off the lights
                        if (SharedResources.myTelescopeHub.aClientIsStillConnected == false)
                        { 
                            SharedResources.TelescopeConnected = false;
                        } 


                }
            }
        }

        /// <summary>
        /// Description, DriverInfo, DriverVersion and Name report the real driver's values, not
        /// details of this server.
        /// </summary>
        public string Description
        {
            get
            {
            CheckRealDriverExists();
            return SharedResources.RealTelescope.Description;
            }
        }

        public string DriverInfo
        {
            get
            {
            CheckRealDriverExists();
            return SharedResources.RealTelescope.DriverInfo;
            }
        }

        public string DriverVersion
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealTelescope.DriverVersion;
            }
        }

        /// <summary>
        /// The interface version is whatever the real driver reports, even though this class
        /// implements ITelescopeV3.
        /// </summary>
        public short InterfaceVersion
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealTelescope.InterfaceVersion;
            }
        }

        public string Name
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealTelescope.Name;
            }
        }

        /// <summary>
        /// Returns the real driver's list, which matches the names that Action forwards.
        /// </summary>
        public ArrayList SupportedActions
        {
            get
            {
            CheckRealDriverExists();
                return SharedResources.RealTelescope.SupportedActions;
            }
        }

        /// <summary>
        /// Read-only status properties from here on return the shared driver's current values, with
        /// no caching.
        /// </summary>
        public AlignmentModes AlignmentMode
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealTelescope.AlignmentMode;
            }
        }

        public double Altitude
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealTelescope.Altitude;
            }
        }

        public double ApertureArea
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealTelescope.ApertureArea;
            }
        }

        public double ApertureDiameter
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealTelescope.ApertureDiameter;
            }
        }

        public bool AtHome
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealTelescope.AtHome;
            }
        }

        /// <summary>
        /// The parentheses do not change the value returned.
        /// </summary>
        public bool AtPark
        {
            get
            {
                CheckRealDriverExists();
                return (SharedResources.RealTelescope.AtPark);
            }
        }

        public double Azimuth
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealTelescope.Azimuth;
            }
        }

        public bool CanFindHome
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealTelescope.CanFindHome;
            }
        }

        public bool CanPark
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealTelescope.CanPark;
            }
        }

        public bool CanPulseGuide
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealTelescope.CanPulseGuide;
            }
        }

        /// <summary>
        /// The Can* flags let clients test support before calling the matching setter or method.
        /// </summary>
        public bool CanSetDeclinationRate
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealTelescope.CanSetDeclinationRate;
            }
        }

        public bool CanSetGuideRates
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealTelescope.CanSetGuideRates;
            }
        }

        public bool CanSetPark
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealTelescope.CanSetPark;
            }
        }

        public bool CanSetPierSide
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealTelescope.CanSetPierSide;
            }
        }

        public bool CanSetRightAscensionRate
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealTelescope.CanSetRightAscensionRate;
            }
        }

        public bool CanSetTracking
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealTelescope.CanSetTracking;
            }
        }

        public bool CanSlew
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealTelescope.CanSlew;
            }
        }

        public bool CanSlewAltAz
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealTelescope.CanSlewAltAz;
            }
        }

        public bool CanSlewAltAzAsync
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealTelescope.CanSlewAltAzAsync;
            }
        }

        public bool CanSlewAsync
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealTelescope.CanSlewAsync;
            }
        }

        public bool CanSync
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealTelescope.CanSync;
            }
        }

        public bool CanSyncAltAz
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealTelescope.CanSyncAltAz;
            }
        }

        public bool CanUnpark
        {
            get
            {
                CheckRealDriverExists();
                return (SharedResources.RealTelescope.CanUnpark);
            }
        }

        public double Declination
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealTelescope.Declination;
            }
        }

        /// <summary>
        /// Setting a rate changes the shared driver, so it applies to every client.
        /// </summary>
        public double DeclinationRate
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealTelescope.DeclinationRate;
            }

            set
            {
                CheckRealDriverExists();
                SharedResources.RealTelescope.DeclinationRate = value;
            }
        }

        /// <summary>
        /// The refraction setting is shared, so each client reads the value the last writer set.
        /// </summary>
        public bool DoesRefraction
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealTelescope.DoesRefraction;
            }

            set
            {
                CheckRealDriverExists();
                SharedResources.RealTelescope.DoesRefraction = value;
            }
        }

        public EquatorialCoordinateType EquatorialSystem
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealTelescope.EquatorialSystem;
            }
        }

        public double FocalLength
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealTelescope.FocalLength;
            }
        }

        /// <summary>
        /// Guide rates are written through to the shared driver without range checks here.
        /// </summary>
        public double GuideRateDeclination
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealTelescope.GuideRateDeclination;
            }

            set
            {
                CheckRealDriverExists();
                SharedResources.RealTelescope.GuideRateDeclination = value;
            }
        }

        public double GuideRateRightAscension
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealTelescope.GuideRateRightAscension;
            }
        
            set
            {
                CheckRealDriverExists();
                SharedResources.RealTelescope.GuideRateRightAscension = value;
            }
        }

        /// <summary>
        /// Reports pulse guiding started by any client, not only this one.
        /// </summary>
        public bool IsPulseGuiding
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealTelescope.IsPulseGuiding;
            }
        }

        public double RightAscension
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealTelescope.RightAscension;
            }
        }

        public double RightAscensionRate
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealTelescope.RightAscensionRate;
            }

            set
            {
                CheckRealDriverExists();
                SharedResources.RealTelescope.RightAscensionRate = value;
            }
        }

        /// <summary>
        /// Setting the side of pier is forwarded unchecked, and the real driver decides whether it
        /// is supported.
        /// </summary>
        public PierSide SideOfPier
        {
            
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealTelescope.SideOfPier;
            }

            set
            {
                CheckRealDriverExists();
                SharedResources.RealTelescope.SideOfPier = value;
            }
        }

        public double SiderealTime
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealTelescope.SiderealTime;
            }
        }

        /// <summary>
        /// Site elevation, latitude and longitude are shared, so one client changing them changes
        /// them for all.
        /// </summary>
        public double SiteElevation
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealTelescope.SiteElevation;
            }

            set
            {
                CheckRealDriverExists();
                SharedResources.RealTelescope.SiteElevation = value;
            }
        }

        public double SiteLatitude
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealTelescope.SiteLatitude;
            }

            set
            {
                CheckRealDriverExists();
                SharedResources.RealTelescope.SiteLatitude = value;
            }
        }

        public double SiteLongitude
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealTelescope.SiteLongitude;
            }

            set
            {
                CheckRealDriverExists();
                SharedResources.RealTelescope.SiteLongitude = value;
            }
        }

        public bool Slewing
        {
            get
            {
            CheckRealDriverExists();
                return SharedResources.RealTelescope.Slewing;
            }
        }

        /// <summary>
        /// The settle time is passed through as a short, with no conversion.
        /// </summary>
        public short SlewSettleTime
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealTelescope.SlewSettleTime;
            }

            set
            {
                CheckRealDriverExists();
                SharedResources.RealTelescope.SlewSettleTime = value;
            }
        }

        /// <summary>
        /// Target coordinates are shared, so a target set by one client is the one used by another
        /// client's SlewToTarget or SyncToTarget.
        /// </summary>
        public double TargetDeclination
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealTelescope.TargetDeclination;
            }
            set
            {
                CheckRealDriverExists();
                SharedResources.RealTelescope.TargetDeclination = value;
            }
        }

        public double TargetRightAscension
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealTelescope.TargetRightAscension;
            }

            set
            {
                CheckRealDriverExists();
                SharedResources.RealTelescope.TargetRightAscension = value;
            }
        }

        /// <summary>
        /// Tracking on or off applies to the mount as a whole, for every client.
        /// </summary>
        public bool Tracking
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealTelescope.Tracking;
            }

            set
            {
                CheckRealDriverExists();
                SharedResources.RealTelescope.Tracking = value;
            }
        }

        public DriveRates TrackingRate
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealTelescope.TrackingRate;
            }

            set
            {
                CheckRealDriverExists();
                SharedResources.RealTelescope.TrackingRate = value;
            }
        }

        public ITrackingRates TrackingRates
        {
            get
            {
                CheckRealDriverExists();
                // Each read builds a new MyTrackingRates copy, so clients get this server's
                // collection rather than the real driver's.
                return new MyTrackingRates(SharedResources.RealTelescope.TrackingRates);
            }
        }

        /// <summary>
        /// The date is forwarded as a DateTime in both directions, with no time-zone conversion
        /// here.
        /// </summary>
        public DateTime UTCDate
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealTelescope.UTCDate;
            }

            set
            {
                CheckRealDriverExists();
                SharedResources.RealTelescope.UTCDate = value;
            }
        }
    }
}
