using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Collections;

using ASCOM;
using ASCOM.Utilities;
using ASCOM.DriverAccess;
using ASCOM.DeviceInterface;
using Jalrobex;

namespace ASCOM.MeldaVo
{
    /// <summary>
    /// ASCOM FilterWheel driver for The MeldaVo Server
    /// </summary>
    [ComVisible(true)]
    [Guid("c2b586e1-3185-4c07-a19d-4d2e278a8178")]
    [ProgId("ASCOM.MeldaVo.FilterWheel")]
    [ServedClassName("MeldaVo Server")]
    [ClassInterface(ClassInterfaceType.None)]
    public class FilterWheel : ReferenceCountedObjectBase, IFilterWheelV2
    {
        /// <summary>
        /// Set only after the shared real driver has been created, and cleared again by Dispose.
        /// </summary>
        private bool realDriverExists = false;
        private delegate DialogResult SetupDialogShower();

        /// <summary>
        /// Guards every pass-through member. It lazily loads the user's chosen driver on first use
        /// and throws if none has been picked.
        /// </summary>
        private void CheckRealDriverExists()
        {
            if (!realDriverExists || SharedResources.RealFilterWheel == null)
            {
                string progId = SharedResources.ProgIdFilterWheel;
                // An empty ProgID means the setup dialog has not yet been completed with a choice.
                // Every member except SetupDialog and Dispose fails with this exception until
                // then.
                if (progId == "")
                {
                    throw new ApplicationException("No filter wheel driver has been selected yet.");
                }
                // The real driver is created once and stored in SharedResources, so every
                // FilterWheel instance in the server talks to the same underlying driver object.
                if (SharedResources.RealFilterWheel == null)
                    SharedResources.RealFilterWheel = new ASCOM.DriverAccess.FilterWheel(progId);
                // The flag is per instance, so a second instance reuses the shared driver, and
                // any instance creates a new one after the shared driver was released.
                realDriverExists = true;
            }
        }

        /// <summary>
        /// Initializes a new instance of the Jalrobex.FilterWheel class.
        /// Must be public to be COM visible.
        /// </summary>
        public FilterWheel()
        {
            Jalrobex.EventLogger.LogInfo("Creating FilterWheel object");
            ASCOM.Utilities.Profile p = new ASCOM.Utilities.Profile();
            p.DeviceType = "FilterWheel";
            p.Dispose();
        }

        /// <summary>
        /// Displays the setup dialog.
        /// </summary>
        public void SetupDialog()
        {
            // The picker form is created on the calling thread before any marshalling takes place;
            // only ShowDialog is redirected.
            DriverPicker.Form1 setup = new DriverPicker.Form1();
            FormCollection fc = Application.OpenForms;
            DialogResult result = DialogResult.None;
            if (fc.Count >= 1)
            {
                // Callers from COM can arrive on a thread other than the one that owns the open
                // forms, so the dialog is marshalled onto the first open form's thread through
                // Invoke. Showing a modal form from the wrong thread can hang or throw.
                result = (DialogResult)fc[0].Invoke(new SetupDialogShower(setup.ShowDialog));
            }
            else
            {
                // With no open forms there is no UI thread to marshal to, so the dialog runs
                // modally on the calling thread.
                result = setup.ShowDialog();
            }
            setup.Dispose();

            //The user selected OK
            if (result == DialogResult.OK)
            {
                // On OK this only builds a Profile with the device type set, and nothing is read
                // or written here. The selected ProgID reaches SharedResources through code in the
                // picker.
                ASCOM.Utilities.Profile p = new ASCOM.Utilities.Profile();
                p.DeviceType = "FilterWheel";
                p.Dispose();
            }
        }

        /// <summary>
        /// Returns the list of custom action names supported by this driver.
        /// </summary>
        public ArrayList SupportedActions
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealFilterWheel.SupportedActions;
            }
        }

        // Implentation of Action, CommandBlind, CommandBool and CommandString, new methods in FilterWheel V2.
        //
        /// <summary>
        /// Invokes the specified device-specific custom action.
        /// </summary>
        /// <param name="ActionName">
        /// A well known name agreed by interested parties that represents the action to be carried out.
        /// </param>
        /// <param name="ActionParameters">
        /// List of required parameters or an <see cref="String.Empty">Empty String</see> if none are required.
        /// </param>
        /// <returns>A string response. The meaning of returned strings is set by the driver author.
        /// A response is mandatory, even if it is just an <see cref="System.String.Empty">empty string</see>.</returns>
        /// <exception cref="MethodNotImplementedException">Throw if no actions are suported.</exception>
        /// <exception cref="ActionNotImplementedException">Throw this exception if the specified ActionName is not supported</exception>
        /// <exception cref="InvalidOperationException">Throw this exception if ActionName is recognised but cannot be carried out due to
        /// current instrument state </exception>
        /// <exception cref="InvalidValueException">Throw if one or more of the parameters are invalid.</exception>
        /// <remarks>
        /// It is intended that Action be used to implement fully native driver functionality that is not available through the ASCOM
        /// standards. Action can also be used as a workaround in the event that any of the ASCOM standards turn out to be inadequate
        /// for a particular instrument.  Please consult the ASCOM website for further information and advice on use of Action.
        /// </remarks>
        public string Action(string actionName, string actionParameters)
        {
            CheckRealDriverExists();
            return SharedResources.RealFilterWheel.Action(actionName, actionParameters);
        }

        /// <summary>
        /// Transmits an arbitrary string to the device and does not wait for a response.
        /// </summary>
        /// <param name="Command">The literal command string to be transmitted.</param>
        /// <param name="Raw">
        /// if set to <c>true</c> the string is transmitted 'as-is'.
        /// If set to <c>false</c> then protocol framing characters may be added prior to transmission
        /// </param>
        /// <exception cref="MethodNotImplementedException">Throw if the method is not supported</exception>
        public void CommandBlind(string command, bool raw)
        {
            CheckRealDriverExists();
            SharedResources.RealFilterWheel.CommandBlind(command, raw);
        }

        /// <summary>
        /// Transmits an arbitrary string to the device and waits for a boolean response.
        /// </summary>
        /// <param name="Command">The literal command string to be transmitted.</param>
        /// <param name="Raw">
        /// if set to <c>true</c> the string is transmitted 'as-is'.
        /// If set to <c>false</c> then protocol framing characters may be added prior to transmission
        /// </param>
        /// <returns>
        /// Returns the interpreted boolean response received from the device.
        /// </returns>
        /// <exception cref="MethodNotImplementedException">Throw if the method is not supported</exception>
        /// <exception cref="ValueNotSetException">Throw if no response is received from the device.</exception>
        /// <exception cref="System.FormatException">Throw if the received response is not a recognisable boolean</exception>
        public bool CommandBool(string command, bool raw)
        {
            CheckRealDriverExists();
            return SharedResources.RealFilterWheel.CommandBool(command, raw);
        }

        /// <summary>
        /// Transmits an arbitrary string to the device and waits for a string response.
        /// Optionally, protocol framing characters may be added to the string before transmission.
        /// </summary>
        /// <param name="Command">The literal command string to be transmitted.</param>
        /// <param name="Raw">
        /// if set to <c>true</c> the string is transmitted 'as-is'.
        /// If set to <c>false</c> then protocol framing characters may be added prior to transmission
        /// </param>
        /// <returns>
        /// Returns the string response received from the device.
        /// </returns>
        /// <exception cref="MethodNotImplementedException">Throw if the method is not supported</exception>
        /// <exception cref="ValueNotSetException">Throw if no response is received from the device.</exception>
        public string CommandString(string command, bool raw)
        {
            CheckRealDriverExists();
            return SharedResources.RealFilterWheel.CommandString(command, raw);
        }

        public void Dispose()
        {
            try
            {
                EventLogger.LogInfo("Disposing of filterwheel driver. Setting filterwheel realDriverExists to false");
                // The flag is cleared before the shared driver is touched, so the next call after
                // Dispose recreates the driver even if disposing it throws.
                realDriverExists = false;
                // This disposes the driver shared by all instances, so any other instance still
                // holding realDriverExists as true creates a new one on its next call.
                SharedResources.RealFilterWheel.Dispose();
            }
            catch { }
            SharedResources.RealFilterWheel = null;
        }

        #region Common Properties and Methods

        /// <summary>
        /// Returns true if the Jalrobex device is connected to the hardware
        /// </summary>
        public bool Connected
        {
            get
            {
                CheckRealDriverExists();
                // Connection state comes from the server-wide shared property, which reads the real
                // driver, so all clients of this server see the same value.
                return SharedResources.FilterWheelConnected;
            }
            set
            {
                EventLogger.LogInfo("Setting filterwheel Driver Connected state to " + value.ToString());
                // Requires a selected driver, so setting Connected before setup throws rather than
                // recording the state.
                CheckRealDriverExists();
                // The shared property connects the real driver for the first true and disconnects
                // it for the last false.
                SharedResources.FilterWheelConnected = value;
            }
        }

        /// <summary>
        /// Returns a description of the device, such as manufacturer and modelnumber. Any Jalrobex-specific information should go in CommandString.
        /// </summary>
        public string Description
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealFilterWheel.Description;
            }
        }

        /// <summary>
        /// Returns descriptive information about the driver.
        /// </summary>
        public string DriverInfo
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealFilterWheel.DriverInfo;
            }
        }

        /// <summary>
        /// Returns the version of this ASCOM driver in the form n.n
        /// </summary>
        public string DriverVersion
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealFilterWheel.DriverVersion;
            }
        }

        /// <summary>
        /// Returns the interface version number that this device supports.
        /// </summary>
        public short InterfaceVersion
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealFilterWheel.InterfaceVersion;
            }
        }

        /// <summary>
        /// Returns the short name of the device.
        /// </summary>
        public string Name
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealFilterWheel.Name;
            }
        }

        #endregion

        #region IFilterWheel Members
        /// <summary>
        /// FocusOffsets and Names are returned exactly as the real driver supplies them, so their
        /// lengths and order match that driver's filter slots.
        /// </summary>
        public int[] FocusOffsets
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealFilterWheel.FocusOffsets;
            }  
        }

        public string[] Names
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealFilterWheel.Names;
            }
        }

        public short Position
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealFilterWheel.Position;
            }
            set
            {
                CheckRealDriverExists();
                // The value goes to the real driver unchanged, so range checking and the moving
                // state, a read of -1 while the wheel turns, are the real driver's responsibility.
                SharedResources.RealFilterWheel.Position = value;
            }
        }
        #endregion
    }
}
