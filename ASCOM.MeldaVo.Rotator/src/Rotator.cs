namespace ASCOM.MeldaVo
{
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using ASCOM;
    using ASCOM.DeviceInterface;
    using ASCOM.DriverAccess;
    using ASCOM.Utilities;
    //
    // Driver ID and descriptive string that shows in the Chooser
    //

    [Guid("2ed4f7b5-f12e-46fa-a772-ef14a52628f5")]
    [ProgId("ASCOM.Jalrobex ASCOM 2.Rotator")]
    [ServedClassName("Jalrobex ASCOM Server 2")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class Rotator : ReferenceCountedObjectBase, IRotatorV2
    {
        /// <summary>
        /// Per-instance flag, but the created rotator is stored in SharedResources, so a second
        /// instance that still has this false reuses the shared object.
        /// </summary>
        private bool realDriverExists = false;
       
        /*
         * Make sure a rotator driver has been selected, then create
         * the underlying rotator object if it does not exist yet.
         */
        private void CheckRealDriverExists()
        {
            if (!realDriverExists || SharedResources.RealRotator2 == null)
            {
                String currentRotatorProgId;
                currentRotatorProgId = SharedResources.ProgIdRotator2;
                // An empty ProgID means nothing has been picked in the setup dialog; every
                // forwarded member then throws instead of creating a rotator.
                if (currentRotatorProgId == "")
                {
                    throw new ApplicationException("No rotator driver has been selected yet.");
                }
                // The rotator is created from the ProgID as it stands now; choosing another driver
                // later does not replace an object already created through this instance.
                if (SharedResources.RealRotator2 == null)
                    SharedResources.RealRotator2 = new ASCOM.DriverAccess.Rotator(currentRotatorProgId);
                // Set only after construction succeeds, so a failed creation is retried on the
                // next call.
                realDriverExists = true;
            }
        }


        //
        // Constructor
        //

        public Rotator()
        {
            Jalrobex.EventLogger.LogInfo("Creating rotator object");
            ASCOM.Utilities.Profile P = new ASCOM.Utilities.Profile();
            P.DeviceType = "Rotator";
            P.Dispose();
        }

        //
        // PUBLIC COM INTERFACE IRotatorV2 IMPLEMENTATION
        //

        #region Common properties and methods.
        private delegate DialogResult SetupDialogShower();
        /// <summary>
        /// Displays a dialog which offers the user an opportunity to choose the rotator driver
        /// </summary>
        public void SetupDialog()
        {
            DriverPicker.Form1 picker = new DriverPicker.Form1();
            // The following code is to bypass the COM issue on 64-bit versions of Windows by
            // forcing the display of the setup dialog on an STA thread instead of an MTA thread
            FormCollection FC = Application.OpenForms;
            DialogResult result = DialogResult.None;
            // When a form is already open, the dialog is marshalled onto that form's thread
            // through Invoke, which blocks until the dialog closes and returns its DialogResult.
            if (FC.Count >= 1)
            {
                // Create a new delegate instance whose target is a SetupDialogForm method, using the
                // first form on the Application's open forms collection as the target object; then 
                // finally call the delegate instance. This delegate call blocks the calling thread
                // until the Setup Dialog call returns.
                result = (DialogResult)FC[0].Invoke(new SetupDialogShower(picker.ShowDialog));
            }
            else
            {
                // There are no open forms, so create one to make the required call
                result = picker.ShowDialog();
            }
            picker.Dispose();
            // Set the profile device type if the OK button had been pressed
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                // A new Profile object whose device type is set and then dropped; nothing is read
                // or written through it.
                ASCOM.Utilities.Profile P = new ASCOM.Utilities.Profile();
                P.DeviceType = "Rotator";
                P.Dispose();
            }
        }

        /// <summary>
        /// Every member below follows the same pattern: create the underlying rotator if needed,
        /// then forward the call unchanged. Errors from the underlying driver reach the caller as
        /// they are.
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
            try
            {
                Jalrobex.EventLogger.LogInfo("Disposing of rotator driver. Setting Rotator realDriverExists to false");
                // Cleared before the shared object is disposed, so the next call creates a fresh
                // rotator even if Dispose below throws.
                realDriverExists = false;
                // Throws when nothing was created; the empty catch swallows that along with any
                // failure from the underlying driver.
                SharedResources.RealRotator2.Dispose();
            }
            catch { }
            // Other Rotator instances whose flag is still true then create a new driver on
            // their next call.
            SharedResources.RealRotator2 = null;
        }

        public bool Connected
        {
            get
            {
                CheckRealDriverExists();
                // The value comes from SharedResources, which reads the underlying driver, so all
                // clients see one state; reading still requires a selected driver.
                return SharedResources.Rotator2Connected;
            }
            set
            {
                // Logged before the check, so an attempt is recorded even when no driver is
                // selected.
                Jalrobex.EventLogger.LogInfo("Setting Rotator Driver Connected state to " + value.ToString());
                CheckRealDriverExists();
                // SharedResources tells the underlying driver for the first true and the last false.
                SharedResources.Rotator2Connected = value;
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
            get { CheckRealDriverExists(); return SharedResources.RealRotator2.DriverInfo; }
        }

        public string DriverVersion
        {
            get { CheckRealDriverExists(); return SharedResources.RealRotator2.DriverVersion; }
        }

        public short InterfaceVersion
        {
            get { CheckRealDriverExists(); return SharedResources.RealRotator2.InterfaceVersion; }
        }

        public string Name
        {
            get { CheckRealDriverExists(); return SharedResources.RealRotator2.Name; }
        }

        public ArrayList SupportedActions
        {
            get { CheckRealDriverExists(); return SharedResources.RealRotator2.SupportedActions; }
        }

        /// <summary>
        /// This method simply halts the rotator where it is.
        /// </summary>
        public void Halt()
        {
            CheckRealDriverExists();
            SharedResources.RealRotator2.Halt();
        }
#endregion


        #region IRotator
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
#endregion
    }
}
