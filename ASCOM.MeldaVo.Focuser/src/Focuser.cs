using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using ASCOM;

namespace ASCOM.MeldaVo
{
    //
    // Your driver's DeviceID is ASCOM.MeldaVo.Focuser
    //
    // The Guid attribute sets the CLSID for ASCOM.MeldaVo.Focuser
    // The ClassInterface/None attribute prevents an empty interface called
    // _MeldaVo Focuser from being created and used as the [default] interface
    //
    [Guid("50fcef9f-f5fe-4a27-ad15-c60ac232874a")]
    [ComVisible(true)]
    [ProgId("ASCOM.MeldaVo.Focuser")]
    [ServedClassName("MeldaVo Server")]
    [ClassInterface(ClassInterfaceType.None)]
    public class Focuser : ReferenceCountedObjectBase, ASCOM.DeviceInterface.IFocuserV2
    {
        delegate DialogResult SetupDialogShower();
        bool realDriverExists = false;

        /// <summary>
        /// Creates the underlying driver on first use, from the ProgID stored in SharedResources.
        /// The flag belongs to this object, but the driver it creates is stored in shared state, so
        /// an instance that has not yet set its own flag reuses the shared driver when there is one,
        /// and any instance creates a new one after the shared driver was released.
        /// </summary>
        void CheckRealDriverExists()
        {
            if (!realDriverExists || SharedResources.RealFocuser == null)
            {
                string progId = ASCOM.MeldaVo.SharedResources.ProgIdFocuser;
                // An empty ProgID means no driver has been picked in the setup dialog, so every
                // forwarded member throws until one is chosen.
                if (progId == "") {

                    throw new System.ApplicationException("No Focuser driver has been selected yet.");
                }

                if (SharedResources.RealFocuser == null)
                    SharedResources.RealFocuser = new ASCOM.DriverAccess.Focuser(progId);
                realDriverExists = true;
            }
        }

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Focuser"/> class.
        /// Must be public for COM registration.
        /// </summary>

        public Focuser()
        {
            Jalrobex.EventLogger.LogInfo("Creating Focuser object");
            ASCOM.Utilities.Profile P = new ASCOM.Utilities.Profile();
            P.DeviceType = "Focuser";
            P.Dispose();
        }


        public void SetupDialog()
        {
            DialogResult result = DialogResult.None;

            DriverPicker.Form1 f = new DriverPicker.Form1();


            FormCollection fc = Application.OpenForms;

            result = DialogResult.None;

            // When the host process already has an open form, the dialog is shown through that
            // form's Invoke, so it runs on the thread that owns that form instead of the calling
            // thread.
            if (fc.Count >= 1)
            {
                // http://stackoverflow.com/questions/5411244/why-would-form-showdialog-fail-with-must-be-specified-when-trying-to-enable
                result = (DialogResult)fc[0].Invoke(new SetupDialogShower(f.ShowDialog));
            }
            else { result = f.ShowDialog(); }
            f.Dispose();

            if (result == DialogResult.OK)
            {
                ASCOM.Utilities.Profile P = new ASCOM.Utilities.Profile();
                P.DeviceType = "Focuser";
                P.Dispose();

            }
        }

        public string Action(string actionName, string actionParameters)
        {
            CheckRealDriverExists();
            return SharedResources.RealFocuser.Action(actionName, actionParameters);
        }

        public void CommandBlind(string command, bool raw)
        {
            CheckRealDriverExists();
            SharedResources.RealFocuser.CommandBlind(command, raw);
        }

        public bool CommandBool(string command, bool raw)
        {
            CheckRealDriverExists();
            return SharedResources.RealFocuser.CommandBool(command, raw);
        }

        public string CommandString(string command, bool raw)
        {
            CheckRealDriverExists();
            return SharedResources.RealFocuser.CommandString(command, raw);
        }

        /// <summary>
        /// The flag is cleared before the shared driver is disposed, so the next forwarded call on
        /// this object creates a fresh driver.
        /// </summary>
        public void Dispose()
        {
            // Any exception is ignored here, including the one thrown when no driver was ever
            // created and RealFocuser is still null.
            try {
                Jalrobex.EventLogger.LogInfo("Disposing of focuser driver. Setting focuser realDriverExists to false");
                realDriverExists = false;
                SharedResources.RealFocuser.Dispose();
            }
            catch
            {
            }
            // Clearing the shared reference affects every other Focuser object that shares it:
            // even those whose own flag is still set create a fresh driver on their next call.
            SharedResources.RealFocuser = null;
        }

        /// <summary>
        /// The connection state is kept in SharedResources and shared by all instances. This
        /// property reads and writes SharedResources.FocuserConnected, which connects the
        /// underlying driver for the first true and disconnects it for the last false. It still
        /// requires a selected driver and throws if none has been chosen.
        /// </summary>
        public bool Connected
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.FocuserConnected;
            }
            set
            {
                Jalrobex.EventLogger.LogInfo("Setting focuser Driver Connected state to " + value.ToString());
                CheckRealDriverExists();
                SharedResources.FocuserConnected = value;
            }
        }

        public string Description
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealFocuser.Description;
            }
        }

        public string DriverInfo
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealFocuser.DriverInfo;
            }
        }

        public string DriverVersion
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealFocuser.DriverVersion;
            }
        }

        public short InterfaceVersion
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealFocuser.InterfaceVersion;
            }
        }

        public string Name
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealFocuser.Name;
            }
        }

        public ArrayList SupportedActions
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealFocuser.SupportedActions;
            }
        }

#region IFocuserV2 Members

        public bool Absolute
        {
            get { CheckRealDriverExists(); return SharedResources.RealFocuser.Absolute; }
        }

        public void Halt()
        {
            CheckRealDriverExists();
            SharedResources.RealFocuser.Halt();
        }

        public bool IsMoving
        {
            get { CheckRealDriverExists(); return SharedResources.RealFocuser.IsMoving; }
        }

        /// <summary>
        /// Link is the older name for Connected and goes through the same shared state, so both
        /// always report the same value.
        /// </summary>
        public bool Link
        {
            get { CheckRealDriverExists(); return Connected;}
            set {CheckRealDriverExists(); Connected = value; }
        }

        public int MaxIncrement
        {
            get { CheckRealDriverExists(); return SharedResources.RealFocuser.MaxIncrement; }
        }

        public int MaxStep
        {
            get { CheckRealDriverExists(); return SharedResources.RealFocuser.MaxStep; }
        }

        public void Move(int Position)
        {
            CheckRealDriverExists(); SharedResources.RealFocuser.Move(Position);
        }

        public int Position
        {
            get { CheckRealDriverExists(); return SharedResources.RealFocuser.Position; }
        }

        public double StepSize
        {
            get { CheckRealDriverExists(); return SharedResources.RealFocuser.StepSize; }
        }

        public bool TempComp
        {
            get { CheckRealDriverExists(); return SharedResources.RealFocuser.TempComp; }
            // Unlike Connected, the temperature-compensation setting is passed straight to the
            // underlying driver.
            set { CheckRealDriverExists();SharedResources.RealFocuser.TempComp = value;}
        }

        public bool TempCompAvailable
        {
            get { CheckRealDriverExists(); return SharedResources.RealFocuser.TempCompAvailable; }
        }

        public double Temperature
        {
            get { CheckRealDriverExists(); return SharedResources.RealFocuser.Temperature; }
        }
        #endregion
    }
        #endregion
}
