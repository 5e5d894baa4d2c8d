/*
 * A COM-visible ASCOM ISwitchV2 object that passes its switch calls on to one driver held in
 * SharedResources.RealSwitch, so every instance in the server shares the same device. Before
 * touching that driver, each member other than SetupDialog and Dispose calls
 * CheckRealDriverExists, which builds the driver from SharedResources.ProgIdSwitch on first use.
 * The Connected state comes from SharedResources.SwitchConnected, not from the driver. Dispose
 * releases the shared driver and nulls it, so the next call from any instance builds a new one.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using ASCOM.DeviceInterface;
using ASCOM.Utilities;
using DriverPicker;
using Jalrobex;

namespace ASCOM.MeldaVo
{
    //
    // The ClassInterface/None attribute prevents an empty interface called
    // _Switch from being created and used as the [default] interface
    //
    [ServedClassName("MeldaVo Server")]
    [Guid("60d4764b-ad39-4293-9a7e-76d4ec89c28b")]
    [ComVisible(true)]
    [ProgId("ASCOM.MeldaVo.Switch")]
    [ClassInterface(ClassInterfaceType.None)]
    public class Switch : ReferenceCountedObjectBase, DeviceInterface.ISwitchV2
    {
        /// <summary>
        /// Per-instance flag, set after a driver has been ensured and cleared in Dispose. It alone
        /// is not enough: another instance's Dispose can null RealSwitch while this flag stays
        /// true, which is why the check below also tests for null.
        /// </summary>
        private bool realDriverExists;

        /// <summary>
        /// Matches Form.ShowDialog so that method can be passed to Control.Invoke.
        /// </summary>
        private delegate System.Windows.Forms.DialogResult SetupDialogShower();

        /// <summary>
        /// Must run before any use of SharedResources.RealSwitch. If ProgIdSwitch is empty it
        /// throws ApplicationException without setting the flag, so every later call tries again
        /// and throws until a driver is chosen.
        /// </summary>
        private void CheckRealDriverExists()
        {
            if (!realDriverExists || SharedResources.RealSwitch == null)
            {
                EventLogger.LogInfo("Server switch driver doesn't exist. Creating it now...");
                string progId = SharedResources.ProgIdSwitch;
                if (progId == "")
                {
                    throw new ApplicationException("No switch driver has been selected yet.");
                }
                // Creates the driver for the current ProgId unless SharedResources already holds
                // one.
                if (SharedResources.RealSwitch == null)
                    SharedResources.RealSwitch = new ASCOM.DriverAccess.Switch(progId);
                realDriverExists = true;
            }
        }

        /// <summary>
        /// Does not create the driver, so construction succeeds even when no ProgId has been
        /// selected yet.
        /// </summary>
        public Switch()
        {
            EventLogger.LogInfo("Creating switch object");
            Profile p = new Profile();
            p.DeviceType = "Switch";
            p.Dispose();
        }

        #region ISwitch Implementation

        public void SetupDialog()
        {
            Form1 setupDialog = new Form1();
            FormCollection fc = System.Windows.Forms.Application.OpenForms;
            System.Windows.Forms.DialogResult res = System.Windows.Forms.DialogResult.None;
            // When a form is already open, ShowDialog is run through Invoke on the thread that
            // owns the first open form, and the boxed result is cast back to DialogResult. With no
            // open form, the dialog runs on the calling thread.
            if (fc.Count >= 1)
            {
                res = (System.Windows.Forms.DialogResult)fc[0].Invoke(new SetupDialogShower(setupDialog.ShowDialog));

            }
            else
            {
                res = setupDialog.ShowDialog();
            }
            // Disposed only after the result has been read.
            setupDialog.Dispose();

            if (res == System.Windows.Forms.DialogResult.OK)
            {
                Profile p = new Profile();
                p.DeviceType = "Switch";
                p.Dispose();
            }
        }

        /// <summary>
        /// Like the members below, this needs a selected ProgId and otherwise throws from
        /// CheckRealDriverExists.
        /// </summary>
        public ArrayList SupportedActions
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealSwitch.SupportedActions;
            }
        }

        /// <summary>
        /// Action names and parameters are passed on unchanged; this class does no checking of its
        /// own.
        /// </summary>
        public string Action(string actionName, string actionParameters)
        {
            CheckRealDriverExists();
            return SharedResources.RealSwitch.Action(actionName, actionParameters);
        }
        public void CommandBlind(string command, bool raw)
        {
            CheckRealDriverExists();
            SharedResources.RealSwitch.CommandBlind(command, raw);
        }

        public bool CommandBool(string command, bool raw)
        {
            CheckRealDriverExists();
            return SharedResources.RealSwitch.CommandBool(command, raw);
        }

        public string CommandString(string command, bool raw)
        {
            CheckRealDriverExists();
            return SharedResources.RealSwitch.CommandString(command, raw);
        }

        /// <summary>
        /// Any exception from disposing is swallowed, including the NullReferenceException raised
        /// when RealSwitch is already null. RealSwitch is then set to null regardless, and that
        /// affects every instance sharing it.
        /// </summary>
        public void Dispose()
        {
            try
            {
                EventLogger.LogInfo("Disposing of filterwheel driver. Setting filterwheel realDriverExists to false");
                realDriverExists = false;
                SharedResources.RealSwitch.Dispose();
            }
            catch
            {
            }
            SharedResources.RealSwitch = null;
        }
        /// <summary>
        /// Both accessors require a driver, so reading Connected throws when no ProgId is selected
        /// even though the value is taken from SharedResources. The setter ensures the driver
        /// exists before it stores the flag.
        /// </summary>
        public bool Connected {
            get
            {
                CheckRealDriverExists();
                return SharedResources.SwitchConnected;
            }
            set
            {

                EventLogger.LogInfo("Setting filterwheel Driver Connected state to " + value);
                CheckRealDriverExists();
                SharedResources.SwitchConnected = value;
            }
        }
        public string Description
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealSwitch.Description;
            }
        }

        public string DriverInfo
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealSwitch.DriverInfo;
            }
        }

        public string DriverVersion
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealSwitch.DriverVersion;
            }
        }

        public short InterfaceVersion
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealSwitch.InterfaceVersion;
            }
        }

        public string Name
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealSwitch.Name;
            }
        }
        /// <summary>
        /// Gives the number of switches. The id arguments of the per-switch methods below are
        /// passed on as they are, with no range check in this class.
        /// </summary>
        public short MaxSwitch
        {
            get
            {
                CheckRealDriverExists();
                return SharedResources.RealSwitch.MaxSwitch;
            }
        }

        /// <summary>
        /// Calls CheckRealDriverExists first, so it can create the shared driver if none exists
        /// yet.
        /// </summary>
        public string GetSwitchName(short id)
        {
            CheckRealDriverExists();
            return SharedResources.RealSwitch.GetSwitchName(id);
        }

        public void SetSwitchName(short id, string name)
        {
            CheckRealDriverExists();
            SharedResources.RealSwitch.SetSwitchName(id, name);
        }

        public string GetSwitchDescription(short id)
        {
            CheckRealDriverExists();
            return SharedResources.RealSwitch.GetSwitchDescription(id);
        }

        public bool CanWrite(short id)
        {
            CheckRealDriverExists();
            return SharedResources.RealSwitch.CanWrite(id);
        }

        public bool GetSwitch(short id)
        {
            CheckRealDriverExists();
            return SharedResources.RealSwitch.GetSwitch(id);
        }

        /// <summary>
        /// Sets the boolean state; the value-based form is SetSwitchValue.
        /// </summary>
        public void SetSwitch(short id, bool state)
        {
            CheckRealDriverExists();
            SharedResources.RealSwitch.SetSwitch(id, state);
        }

        public double MaxSwitchValue(short id)
        {
            CheckRealDriverExists();
            return SharedResources.RealSwitch.MaxSwitchValue(id);
        }

        public double MinSwitchValue(short id)
        {
            CheckRealDriverExists();
            return SharedResources.RealSwitch.MinSwitchValue(id);
        }

        public double SwitchStep(short id)
        {
            CheckRealDriverExists();
            return SharedResources.RealSwitch.SwitchStep(id);
        }

        public double GetSwitchValue(short id)
        {
            CheckRealDriverExists();
            return SharedResources.RealSwitch.GetSwitchValue(id);
        }

        /// <summary>
        /// The value is not clamped or rounded here against MinSwitchValue, MaxSwitchValue or
        /// SwitchStep; it is passed straight to the shared driver.
        /// </summary>
        public void SetSwitchValue(short id, double value)
        {
            CheckRealDriverExists();
            SharedResources.RealSwitch.SetSwitchValue(id, value);
        }
        #endregion
    }
}
