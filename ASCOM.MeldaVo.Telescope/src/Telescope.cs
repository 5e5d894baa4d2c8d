//tabs=4

using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using ASCOM;
using ASCOM.DeviceInterface;

using Jalrobex;

namespace ASCOM.MeldaVo

{
    //
    // The class is getting just enough implemented to call an external method
    // for the driver choice and sets.
    //

    [ServedClassName("MeldaVo Server")]
    [Guid("07128a4c-74c5-49dd-8170-9122a4cd30f6")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [ProgId("ASCOM.MeldaVo.Telescope")]
    public class Telescope : ReferenceCountedObjectBase, ASCOM.DeviceInterface.ITelescopeV3
    {
        /// <summary>
        /// Does nothing beyond logging, so a COM client can create the object even when no driver
        /// has been chosen. The failure for that case shows up only on the first interface member
        /// that calls CheckRealDriverExists.
        /// </summary>
        public Telescope()
        {
            Jalrobex.EventLogger.LogInfo("Server Telescope object constructed");
        }

        /// <summary>
        /// Runs on the garbage collector's finalizer thread, at a time the runtime picks. It only
        /// logs, so the driver in SharedResources.RealTelescope outlives this object and stays
        /// available to other served objects.
        /// </summary>
        ~Telescope()
        {
            Jalrobex.EventLogger.LogInfo("Server Telescope object deconstructed");
        }

        //
        // Custom methods (and private helpers) to create the main driver object.
        //

        bool realDriverExists = false;
        /// <summary>
        /// Guards every interface member except SetupDialog and Dispose. It tests both the
        /// per-object realDriverExists flag and the shared reference because either can go stale on
        /// its own. If objects A and B both have their flag set and B calls Dispose, the shared
        /// reference becomes null while A's flag is still true. A's next call then sees the null,
        /// enters this block and builds a fresh driver.
        /// </summary>
        private void CheckRealDriverExists()
        {
            if (!realDriverExists || SharedResources.RealTelescope == null)
            {
                Jalrobex.EventLogger.LogInfo("Server telescope driver doesn't exist. Creating it now...");
                // The ProgId is read on every entry rather than cached, so a driver chosen through
                // SetupDialog after this object was constructed is picked up by the next call.
                // When the stored ProgId is empty the method throws before changing any state.
                // realDriverExists then stays false, and every later call repeats the check and
                // throws again until a driver is selected.
                string progid = SharedResources.ProgIdTelescope;
                if (progid == "") { throw new System.ApplicationException("No telescope driver has been selected yet."); }
                // Creation is lazy: the first member touched (property or method) builds the
                // driver here, so even reading Name can fail if no driver was chosen. A driver
                // that another served object already created in SharedResources.RealTelescope is
                // reused.
                if (SharedResources.RealTelescope == null)
                    SharedResources.RealTelescope = new ASCOM.DriverAccess.Telescope(progid); // don't need full progid since this was the same place all chooser work was done

                // Set on both paths, whether the driver was just built or reused from another
                // object. Later calls from this object then skip the block and its log line for as
                // long as the shared reference stays non-null.
                realDriverExists = true; // flag we went real and don't need to redo
            }
        }

        /// <summary>
        /// Unlike the other members this does not call CheckRealDriverExists, since it is where a
        /// driver is picked and must work before one exists. If the process already has an open
        /// WinForms window, the picker is marshalled onto that window's thread. With no open window
        /// it runs modally on the calling thread. Either way the call returns only after the dialog
        /// closes.
        /// </summary>
        public void SetupDialog()
        {
            DriverPicker.Form1 picker = new DriverPicker.Form1();
            System.Windows.Forms.FormCollection openForms = System.Windows.Forms.Application.OpenForms;
            // Only the first entry of Application.OpenForms is used; the thread that owns that
            // form is where the dialog will be shown.
            if (openForms.Count >= 1)
            {
                // Control.Invoke runs the delegate synchronously on the form's thread and blocks
                // this thread until ShowDialog returns, so the Dispose on the next line comes
                // after the dialog has closed. The private SetupDialogShower delegate gives Invoke
                // a concrete delegate type matching ShowDialog's signature: no arguments,
                // returning DialogResult. The dialog's result is discarded.
                openForms[0].Invoke(new SetupDialogShower(picker.ShowDialog));
                picker.Dispose();
                return;
            }
            // With no open forms the calling thread shows the dialog itself; ShowDialog runs its
            // own modal message loop until the window closes.
            picker.ShowDialog();
            picker.Dispose();
        }



        /// <summary>
        /// Every forwarding member from here on takes the same two steps. First
        /// CheckRealDriverExists runs, so the shared driver is non-null or an ApplicationException
        /// has already been thrown. Then the call goes to SharedResources.RealTelescope with the
        /// arguments as received. Results and exceptions from the selected driver go straight back
        /// to the COM client.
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

        /// <summary>
        /// CommandBool and CommandString differ from CommandBlind only in returning the driver's
        /// reply. This class does no parsing of either the command or the reply.
        /// </summary>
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
        /// Unlike every other member this does not call CheckRealDriverExists first, so it acts on
        /// whatever SharedResources.RealTelescope currently holds, which is nothing if no member
        /// has created the driver yet.
        /// </summary>
        public void Dispose()
        {
            Jalrobex.EventLogger.LogInfo("Disposing real telescope driver and setting realDriverExists to false");
            // If no driver was ever created there is nothing to dispose, but the reference and
            // flag are still reset below. A second Dispose in a row therefore just logs and resets
            // state that is already cleared.
            if (SharedResources.RealTelescope != null)
                SharedResources.RealTelescope.Dispose();
            // Clearing the shared reference makes the next call on any served object build a fresh
            // driver through CheckRealDriverExists, instead of using the one just disposed.
            SharedResources.RealTelescope = null;
            // Only this object's flag is reset. Other served objects keep theirs set and rely on
            // the null test in CheckRealDriverExists to rebuild the driver.
            realDriverExists = false;
        }

        /// <summary>
        /// This class keeps no state about slews. Slewing, AtPark and similar values are read back
        /// from the driver each time rather than tracked locally.
        /// </summary>
        public void AbortSlew()
        {
            CheckRealDriverExists();
            SharedResources.RealTelescope.AbortSlew();
        }

        /// <summary>
        /// Whatever rates object the selected driver returns goes back to the client without any
        /// wrapping or filtering by this class.
        /// </summary>
        public IAxisRates AxisRates(TelescopeAxes axis)
        {
            CheckRealDriverExists();
            return SharedResources.RealTelescope.AxisRates(axis);
        }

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

        public void Park()
        {
            CheckRealDriverExists();
            SharedResources.RealTelescope.Park();
        }

        /// <summary>
        /// The duration goes to the driver as received; in the ASCOM Telescope interface it is in
        /// milliseconds.
        /// </summary>
        public void PulseGuide(GuideDirections direction, int duration)
        {
            CheckRealDriverExists();
            SharedResources.RealTelescope.PulseGuide(direction, duration);
        }

        public void SetPark()
        {
            CheckRealDriverExists();
            SharedResources.RealTelescope.SetPark();
        }

        /// <summary>
        /// The synchronous and Async variants are forwarded separately rather than one being built
        /// on the other. Whether each blocks is therefore entirely up to the selected driver.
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
            SharedResources.RealTelescope.SlewToCoordinatesAsync(rightAscension, declination);
        }

        /// <summary>
        /// SlewToTarget uses the target coordinates held by the driver, as set through
        /// TargetRightAscension and TargetDeclination further down. This class stores no target of
        /// its own.
        /// </summary>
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

        public void SyncToAltAz(double azimuth, double altitude)
        {
            CheckRealDriverExists();
            SharedResources.RealTelescope.SyncToAltAz(azimuth, altitude);
        }

        public void SyncToCoordinates(double rightAscension, double declination)
        {
            CheckRealDriverExists();
            SharedResources.RealTelescope.SyncToCoordinates(rightAscension, declination);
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

        /// <summary>
        /// Connected goes through SharedResources.TelescopeConnected rather than the driver's own
        /// Connected property, so whatever state that holds is shared by every served object. It
        /// still calls CheckRealDriverExists first. Reading or setting Connected with no driver
        /// chosen therefore throws, and the first set on a fresh server also creates the driver.
        /// </summary>
        public bool Connected
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.TelescopeConnected;
            }
            set
            {
                CheckRealDriverExists();
                SharedResources.TelescopeConnected = value;
            }
        }

        /// <summary>
        /// The identity properties below are read from the selected driver. Description,
        /// DriverInfo, DriverVersion and Name therefore describe that driver rather than this
        /// server, and reading any of them with no driver chosen throws.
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
        /// Reports whatever interface version the selected driver gives, even though this class
        /// itself is declared as ITelescopeV3.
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
        /// The list comes from the selected driver, so the action names a client sees here are the
        /// ones the driver reports for use with Action above.
        /// </summary>
        public System.Collections.ArrayList SupportedActions
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealTelescope.SupportedActions;
            }
        }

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

        public bool AtPark
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealTelescope.AtPark;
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
                return SharedResources.RealTelescope.CanUnpark;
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
        /// From here on, setters forward the value as received and this class keeps no copy. Each
        /// getter reads back whatever the driver now holds, not the last value written through this
        /// object.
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
        /// SideOfPier can be written as well as read. Whether a write is allowed is reported by the
        /// driver's CanSetPierSide, which this setter does not consult before forwarding.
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
        /// Site values live only in the selected driver. After Dispose and a rebuild they are read
        /// from the newly created driver instance, and nothing written earlier through this object
        /// is replayed into it.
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
        /// Typed short as in the interface; ASCOM expresses this settle time in seconds.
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

        /// <summary>
        /// The DriveRates value goes to the driver as received. The rates a client can expect it to
        /// accept are those listed by TrackingRates just below.
        /// </summary>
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
                return SharedResources.RealTelescope.TrackingRates;
            }
        }

        /// <summary>
        /// Like every other member, this forwards to the driver after the existence check. The
        /// getter returns the driver's time, and the setter passes the client's DateTime on with
        /// whatever Kind it carries, since this class does no conversion.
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

        //
        // This is needed for InvokeRequired use or it throws and bombs.
        //

        private delegate System.Windows.Forms.DialogResult SetupDialogShower();
    }
}
