/*
 * Exposes a COM-visible ASCOM dome that passes every dome call on to a second dome driver chosen
 * by ProgId, so several clients can share one hardware driver. Each forwarding member first calls
 * CheckRealDriverExists. That method builds the shared SharedResources.RealDome wrapper from
 * SharedResources.ProgIdDome when needed, and throws if no ProgId has been chosen. Each client's
 * connection is tracked in SharedResources.myDomeHub under a key derived from this class's ProgId.
 * SharedResources.DomeConnected changes only when the hub reports no other connected client.
 * Dispose takes the client out of the hub, and once no client is connected it disposes and clears
 * the shared wrapper, so the next call on any instance builds a new one.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ASCOM;
using ASCOM.DeviceInterface;
using ASCOM.Utilities;

namespace ASCOM.MeldaVo.Dome
{
    //
    // The Guid attribute sets the CLSID for ASCOM.MeldaVo.Dome
    // The ClassInterface/None attribute prevents an empty interface called
    // _MeldaVo.Dome from being created and used as the [default] interface
    //

    /// <summary>
    /// ASCOM Dome Driver for MeldaVo.
    /// </summary>
    [Guid("4369081f-27dd-4b3f-809a-2443573cf354")]
    [ClassInterface(ClassInterfaceType.None)]
    [ServedClassName("MeldaVo Server")]
    [ProgId("ASCOM.MeldaVo.Dome")]
    [ComVisible(true)]
    public class Dome : ReferenceCountedObjectBase, IDomeV2
    {
        /// <summary>
        /// Per-instance flag that this object has already seen the shared wrapper. It is checked
        /// together with the shared reference, because another instance's Dispose can null the
        /// wrapper without touching this flag.
        /// </summary>
        private bool realDriverExists;
        /// <summary>
        /// Hub key for this client, null until Connected is first read or written; Dispose hands it
        /// to the hub as it stands at that moment.
        /// </summary>
        string uniqueDriverID;

        /// <summary>
        /// Makes SharedResources.RealDome usable before any call is forwarded. The wrapper is
        /// created only when the shared slot is null, so a later instance reuses the one already
        /// built instead of opening the driver again. An empty ProgId raises ApplicationException
        /// before anything is created, and nothing here catches it, so it reaches the caller of
        /// whichever member ran the check.
        /// </summary>
        private void CheckRealDriverExists()
        {
            if (!realDriverExists || SharedResources.RealDome == null)
            {
                string driverProgID = SharedResources.ProgIdDome;
                if (driverProgID == "")
                    throw new System.ApplicationException("No dome driver has been selected yet.");

                if (SharedResources.RealDome == null)
                    SharedResources.RealDome = new ASCOM.DriverAccess.Dome(driverProgID);
                realDriverExists = true;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Dome"/> class.
        /// Must be public for COM registration.
        /// </summary>
        public Dome()
        {
            Jalrobex.EventLogger.LogInfo("Creating dome object");
            Profile driverProfile = new Profile();
            driverProfile.DeviceType = "Dome";
            driverProfile.Dispose();
        }
        /// <summary>
        /// Opens DriverPicker.Form1 modally and disposes it once it closes, whatever button closed
        /// it.
        /// </summary>
        public void SetupDialog()
        {

            DriverPicker.Form1 driverDialog = new DriverPicker.Form1();

            FormCollection formCol = Application.OpenForms;
            DialogResult showResult = DialogResult.None;

            // With a form already open, ShowDialog runs through that form's Invoke, so the dialog
            // is created on the thread that owns the form. Invoke returns object, hence the cast
            // back to DialogResult. With no open form the dialog is shown on the calling thread.
            if (formCol.Count >= 1)
                showResult = (DialogResult)formCol[0].Invoke(new SetupDialogShower(driverDialog.ShowDialog));
            else
                showResult = driverDialog.ShowDialog();
            driverDialog.Dispose();

            if (showResult == DialogResult.OK)
            {
                Profile driverProfile = new Profile();
                driverProfile.DeviceType = "Dome";
                driverProfile.Dispose();
            }
        }

        /// <summary>
        /// Like every forwarding member below, this first runs CheckRealDriverExists, so it throws
        /// when no dome ProgId is stored; otherwise it returns the selected driver's value as it
        /// comes.
        /// </summary>
        public ArrayList SupportedActions
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealDome.SupportedActions;
            }
        }

        public string Action(string actionName, string actionParameters)
        {
            CheckRealDriverExists();
            return SharedResources.RealDome.Action(actionName, actionParameters);
        }

        public void CommandBlind(string command, bool raw)
        {
            CheckRealDriverExists();
            SharedResources.RealDome.CommandBlind(command, raw);
        }

        public bool CommandBool(string command, bool raw)
        {
            CheckRealDriverExists();
            return SharedResources.RealDome.CommandBool(command, raw);
        }

        public string CommandString(string command, bool raw)
        {
            CheckRealDriverExists();
            return SharedResources.RealDome.CommandString(command, raw);
        }

        /// <summary>
        /// Releases this client in three steps. Its connection is dropped first. The shared driver
        /// is torn down only if the hub then has no connected client left. Last, the client's entry
        /// is removed from the hub.
        /// </summary>
        public void Dispose()
        {
            // A client left connected is disconnected first, so the check below sees only the others.
            if (SharedResources.myDomeHub.IsClientConnected(uniqueDriverID))
                Connected = false;
            if (!SharedResources.isAClientConnected(SharedResources.myDomeHub)) // No clients connected so close down real hardware
            {
                try
                {
                    Jalrobex.EventLogger.LogInfo("Disposing of" + uniqueDriverID + " driver. Setting realDriverExists to false");
                    realDriverExists = false; // Ensure that the disconnect method knows that the hardware driver no longer exists and so doesn't attempte to close it down again
                    SharedResources.RealDome.Dispose();
                }
                catch { } // This ensures that an error during disconnect doesn't prevent the handset from appearing to close
                // Cleared even when Dispose threw, so the next CheckRealDriverExists on any
                // instance builds a fresh wrapper instead of reusing the disposed one.
                SharedResources.RealDome = null;
            }
            // Runs whether or not the hardware was closed, so the hub drops this client in both
            // cases.
            SharedResources.myDomeHub.RemoveClient(uniqueDriverID);
        }

        /// <summary>
        /// Reads and changes this client's connection in the hub, not the hardware directly. Both
        /// accessors build the wrapper first and derive uniqueDriverID lazily.
        /// Marshal.GenerateProgIdForType returns the ProgId attribute, here ASCOM.MeldaVo.Dome, and
        /// the hub turns that into this client's key.
        /// </summary>
        public bool Connected
        {
            get
            {
                CheckRealDriverExists();
                if (uniqueDriverID == null) uniqueDriverID = SharedResources.myDomeHub.GetUniqueDriverId(Marshal.GenerateProgIdForType(GetType()));
                return SharedResources.myDomeHub.IsClientConnected(uniqueDriverID);
            }
            set
            {
                CheckRealDriverExists();
                if (uniqueDriverID == null) uniqueDriverID = SharedResources.myDomeHub.GetUniqueDriverId(Marshal.GenerateProgIdForType(GetType()));
                Jalrobex.EventLogger.LogInfo("Setting" + uniqueDriverID + " Driver Connected state to " + value.ToString());
                // Order matters. On connect the hub is asked before this client is added; on
                // disconnect, after it is removed. So the shared DomeConnected flag moves only
                // when no other client is connected. With clients A and B: A connects while none
                // is connected and sets it true. B connects and leaves it. A disconnects with B
                // still connected and leaves it. B disconnects and sets it false.
                if (value)
                {
                    if (!SharedResources.myDomeHub.aClientIsStillConnected)
                        SharedResources.DomeConnected = true;
                    SharedResources.myDomeHub.ConnectClient(uniqueDriverID);
                }
                else
                {
                    SharedResources.myDomeHub.DisconnectClient(uniqueDriverID);
                    if (!SharedResources.myDomeHub.aClientIsStillConnected)
                        SharedResources.DomeConnected = false;
                }
            }
        }

        public string Description
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealDome.Description;
            }
        }

        public string DriverInfo
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealDome.DriverInfo;
            }
        }

        public string DriverVersion
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealDome.DriverVersion;
            }
        }

        /// <summary>
        /// Reports the selected driver's interface version; this class has no fixed value of its
        /// own.
        /// </summary>
        public short InterfaceVersion
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealDome.InterfaceVersion;
            }
        }

        public string Name
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealDome.Name;
            }
        }

        /// <summary>
        /// Passed straight to the selected driver; any exception it raises goes on to the caller.
        /// </summary>
        public void AbortSlew()
        {
            CheckRealDriverExists();
            SharedResources.RealDome.AbortSlew();
        }

        public double Altitude
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealDome.Altitude;
            }
        }

        public bool AtHome
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealDome.AtHome;
            }
        }

        public bool AtPark
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealDome.AtPark;
            }
        }

        public double Azimuth
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealDome.Azimuth;
            }
        }

        public bool CanFindHome
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealDome.CanFindHome;
            }
        }

        public bool CanPark
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealDome.CanPark;
            }
        }

        public bool CanSetAltitude
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealDome.CanSetAltitude;
            }
        }

        public bool CanSetAzimuth
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealDome.CanSetAzimuth;
            }
        }

        public bool CanSetPark
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealDome.CanSetPark;
            }
        }

        public bool CanSetShutter
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealDome.CanSetShutter;
            }
        }

        public bool CanSlave
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealDome.CanSlave;
            }
        }

        public bool CanSyncAzimuth
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealDome.CanSyncAzimuth;
            }
        }

        public void CloseShutter()
        {
            CheckRealDriverExists();
            SharedResources.RealDome.CloseShutter();
        }

        public void FindHome()
        {
            CheckRealDriverExists();
            SharedResources.RealDome.FindHome();
        }

        public void OpenShutter()
        {
            CheckRealDriverExists();
            SharedResources.RealDome.OpenShutter();
        }

        public void Park()
        {
            CheckRealDriverExists();
            SharedResources.RealDome.Park();
        }

        public void SetPark()
        {
            CheckRealDriverExists();
            SharedResources.RealDome.SetPark();
        }

        public ShutterState ShutterStatus
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealDome.ShutterStatus;
            }
        }

        /// <summary>
        /// Both accessors forward to the selected driver; this class keeps no copy of the slaved
        /// state.
        /// </summary>
        public bool Slaved
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealDome.Slaved;
            }
            set
            {
                CheckRealDriverExists();
                SharedResources.RealDome.Slaved = value;
            }
        }

        /// <summary>
        /// The altitude goes to the selected driver as given; no range check is made here.
        /// </summary>
        public void SlewToAltitude(double Altitude)
        {
            CheckRealDriverExists();
            SharedResources.RealDome.SlewToAltitude(Altitude);
        }

        /// <summary>
        /// The azimuth is forwarded unchanged; any limits are up to the selected driver.
        /// </summary>
        public void SlewToAzimuth(double Azimuth)
        {
            CheckRealDriverExists();
            SharedResources.RealDome.SlewToAzimuth(Azimuth);
        }

        public bool Slewing
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealDome.Slewing;
            }
        }

        /// <summary>
        /// Forwarded unchanged, like SlewToAzimuth; the selected driver decides what a sync means.
        /// </summary>
        public void SyncToAzimuth(double Azimuth)
        {
            CheckRealDriverExists();
            SharedResources.RealDome.SyncToAzimuth(Azimuth);
        }
        
        /// <summary>
        /// Matches the signature of Form.ShowDialog(), so SetupDialog can hand it to
        /// Control.Invoke.
        /// </summary>
        private delegate DialogResult SetupDialogShower();
    }
}
