/*
 * Exposes a COM-registered ASCOM rotator that forwards each call to one underlying rotator driver
 * held in SharedResources, so several clients of this server share it. CheckRealDriverExists runs
 * before every forwarded member and creates that driver lazily from the ProgID stored in
 * SharedResources. Connected registers this object's client ID with the shared rotator hub. It
 * sets SharedResources.Rotator2Connected true when the first client connects and false when the
 * last one leaves. Dispose disconnects this client and, when the hub reports no client connected,
 * disposes and clears the shared driver so the next call recreates it.
 */
using ASCOM;
using ASCOM.DeviceInterface;
using ASCOM.Utilities;

using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.IO.Ports;
using System.Windows.Forms;

namespace ASCOM.MeldaVo.Rotator2
{
    /// <summary>
    /// The fixed Guid and ProgId identify this class to COM clients, and ClassInterfaceType.None
    /// exposes only the implemented interfaces.
    /// </summary>
    [Guid("2ed4f7b5-f12e-46fa-a772-ef14a52628f5")]
    [ServedClassName("MeldaVo Server 2")]
    [ProgId("ASCOM.MeldaVo 2.Rotator")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class Rotator : ReferenceCountedObjectBase, IRotatorV2
    {
        
        /// <summary>
        /// Per-instance flag, while the driver itself is shared and can be nulled by another
        /// instance's Dispose, which is why the check below also tests the shared reference.
        /// </summary>
        bool realDriverExists = false;
        /// <summary>
        /// Client ID in the rotator hub, null until Connected is first read or set.
        /// </summary>
        string uniqueDriverID = null;
        /// <summary>
        /// An empty ProgID throws ApplicationException before any driver call. Otherwise a new
        /// DriverAccess.Rotator is built only when the shared slot is empty, so a driver made by
        /// another instance is reused.
        /// </summary>
        private void CheckRealDriverExists()
        {
            if (!realDriverExists || SharedResources.RealRotator2 is null)
            {
                string driverProgID = SharedResources.ProgIdRotator2;
                if (driverProgID == "") { throw new ApplicationException("No rotator driver has been selected yet."); }
                if (SharedResources.RealRotator2 is null) SharedResources.RealRotator2 = new DriverAccess.Rotator(driverProgID);
                realDriverExists = true;
            }
        }

        public Rotator()
        {
            Jalrobex.EventLogger.LogInfo("Creating rotator object");
            Profile p = new Profile();
            p.DeviceType = "Rotator";
            p.Dispose();
        }
        /// <summary>
        /// Lets Form.ShowDialog be passed to Control.Invoke.
        /// </summary>
        private delegate DialogResult SetupDialogShower();
        /// <summary>
        /// With a form already open, ShowDialog runs on that form's thread through Invoke, which
        /// blocks until the dialog closes and returns its result as object, hence the cast. With no
        /// open forms it runs on the calling thread.
        /// </summary>
        public void SetupDialog()
        {
            DriverPicker.Form1 f = new DriverPicker.Form1();
            FormCollection fc = Application.OpenForms;
            DialogResult res = DialogResult.None;
            if (fc.Count >= 1)
            {
                res = (DialogResult)fc[0].Invoke(new SetupDialogShower(f.ShowDialog));
            }
            else
            {
                res = f.ShowDialog();
            }
            f.Dispose();

            if (res == DialogResult.OK)
            {
                Profile p = new Profile();
                p.DeviceType = "Rotator";
                p.Dispose();
            }
        }
        /// <summary>
        /// Action and the Command methods pass arguments through unchanged, and any exception from
        /// the driver reaches the caller.
        /// </summary>
        public string Action(string actionName, string actionParameters)
        {
            CheckRealDriverExists();
            return SharedResources.RealRotator2.Action(actionName, actionParameters);
        }

        public void CommandBlind(string command, bool raw)
        {
            CheckRealDriverExists();
            SharedResources.RealRotator2.CommandBlind(command, raw);
        }

        public bool CommandBool(string command, bool raw)
        {
            CheckRealDriverExists();
            return SharedResources.RealRotator2.CommandBool(command, raw);
        }

        public string CommandString(string command, bool raw)
        {
            CheckRealDriverExists();
            return SharedResources.RealRotator2.CommandString(command, raw);
        }

        public void Dispose()
        {
            // A client left connected is disconnected first, so the check below sees only the others.
            if (SharedResources.myRotator2Hub.IsClientConnected(uniqueDriverID))
                Connected = false;
            // The hub is asked about other clients before this one is removed below.
            if (!SharedResources.isAClientConnected(SharedResources.myRotator2Hub))
            {
                try
                {
                    Jalrobex.EventLogger.LogInfo("Disposing of" + uniqueDriverID + " driver. Setting realDriverExists to false");
                    // This clears only this instance's flag, while other instances notice the
                    // release through the null test in CheckRealDriverExists.
                    realDriverExists = false;
                    // A failure here is swallowed so the reference is still cleared and the client
                    // still removed.
                    SharedResources.RealRotator2.Dispose();
                }
                catch { }
                SharedResources.RealRotator2 = null;
            }
            // Runs whether or not the driver was released.
            SharedResources.myRotator2Hub.RemoveClient(uniqueDriverID);
        }

        public void Halt()
        {
            CheckRealDriverExists();
            SharedResources.RealRotator2.Halt();
        }

        public void Move(float position)
        {
            CheckRealDriverExists();
            SharedResources.RealRotator2.Move(position);
        }

        public void MoveAbsolute(float position)
        {
            CheckRealDriverExists();
            SharedResources.RealRotator2.MoveAbsolute(position);
        }

        public void Sync(float Position)
        {
            CheckRealDriverExists();
            SharedResources.RealRotator2.Sync(Position);
        }

        public void MoveMechanical(float Position)
        {
            CheckRealDriverExists();
            SharedResources.RealRotator2.MoveMechanical(Position);
        }

        /// <summary>
        /// Both accessors call CheckRealDriverExists first, so even reading Connected throws when
        /// no driver is selected.
        /// </summary>
        public bool Connected
        {
            get
            {
                CheckRealDriverExists();
                if (uniqueDriverID is null)
                {
                    // The hub derives the ID from this type's COM ProgID, and it is cached for the
                    // object's life.
                    uniqueDriverID = SharedResources.myRotator2Hub.GetUniqueDriverId(Marshal.GenerateProgIdForType(GetType()));
                }
                return SharedResources.myRotator2Hub.IsClientConnected(uniqueDriverID);
            }
            set
            {
                CheckRealDriverExists();
                if (uniqueDriverID is null)
                {
                    uniqueDriverID = SharedResources.myRotator2Hub.GetUniqueDriverId(Marshal.GenerateProgIdForType(GetType()));
                }
                Jalrobex.EventLogger.LogInfo("Setting" + uniqueDriverID + " Driver Connected state to " + value.ToString());
                if (value)
                {
                    // Tested before ConnectClient so the flag is raised only by the first client.
                    if (!SharedResources.myRotator2Hub.aClientIsStillConnected)
                    {
                        SharedResources.Rotator2Connected = true;
                    }
                    SharedResources.myRotator2Hub.ConnectClient(uniqueDriverID);
                }
                else
                {
                    // Disconnecting first means the flag drops only for the last client: with two
                    // connected, the first to leave keeps it true.
                    SharedResources.myRotator2Hub.DisconnectClient(uniqueDriverID);
                    if (!SharedResources.myRotator2Hub.aClientIsStillConnected)
                    {
                        SharedResources.Rotator2Connected = false;

                    }
                }
            }
        }

        public string Description
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealRotator2.Description;
            }
        }

        public string DriverInfo
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealRotator2.DriverInfo;
            }
        }

        public string DriverVersion
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealRotator2.DriverVersion;
            }
        }

        public short InterfaceVersion
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealRotator2.InterfaceVersion;
            }
        }

        public string Name
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealRotator2.Name;
            }
        }

        public ArrayList SupportedActions
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealRotator2.SupportedActions;
            }
        }
        #region IRotator Implementation

        public bool CanReverse
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealRotator2.CanReverse;
            }
        }

        public bool IsMoving
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealRotator2.IsMoving;
            }
        }

        public float Position
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealRotator2.Position;
            }
        }

        /// <summary>
        /// The setter changes the shared driver, so every client sharing it sees the new value.
        /// </summary>
        public bool Reverse
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealRotator2.Reverse;
            }
            set
            {
                CheckRealDriverExists();
                SharedResources.RealRotator2.Reverse = value;
            }
        }

        public float StepSize
        {
            get
            {

                CheckRealDriverExists();
                return SharedResources.RealRotator2.StepSize;
            }
        }

        public float TargetPosition
        {
            get
            {

                CheckRealDriverExists();
                return SharedResources.RealRotator2.TargetPosition;
            }
        }

        public float MechanicalPosition
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealRotator2.MechanicalPosition;
            }
        }
        #endregion
    }
}
