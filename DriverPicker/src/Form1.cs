/*
 * Lets a user pick, for each device type, the real ASCOM driver that a hub forwards to, for two
 * hub instances, and open that driver's own setup dialog. Static ProgId* properties read and write
 * one profile value per device type and instance, keyed by the hub's ID constants and a shared
 * value name. The constructor copies every stored ID into a label, and each Choose handler writes
 * a new pick straight back before updating its label. Each Choose handler hides the TopMost form,
 * runs the platform chooser seeded with the stored ID, drops cancels and the hub's own IDs, then
 * stores the result. Setup handlers build a driver wrapper from the stored ID and call
 * SetupDialog, and a profile failure at startup starts the hub server with "/register" and closes
 * the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ASCOM.DriverAccess;
using ASCOM.Utilities;
using Jalrobex;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using System.Security.Principal;


namespace DriverPicker
{
    /// <summary>
    /// Setup window for the hub's driver choices. Each row has a Choose button that picks a driver
    /// ProgID and a Setup button that opens that driver's own setup dialog. Tab "Server 1" edits
    /// the hub IDs in the first identifier group, and tab "Server 2" edits the second group. All
    /// state lives in the profile store; the form keeps no copy apart from the label texts.
    /// </summary>
    public class Form1 : System.Windows.Forms.Form
    {

        /// <summary>
        /// These fields hold the driver last opened through a Setup button on the Server 1 tab.
        /// Each Setup click overwrites the matching field.
        /// </summary>
        private Rotator myRotator = null;
        /// <summary>
        /// The Telescope, Dome and ObservingConditions fields have no instance-2 counterpart below.
        /// This matches the three device types that only the Server 1 tab offers.
        /// </summary>
        private Telescope myTelescope = null;
        private Focuser myFocuser = null;
        private FilterWheel myFilterWheel = null;
        private Camera myCamera = null;
        private Switch mySwitch = null;
        private Dome myDome = null;
        private Video myVideo = null;
        private SafetyMonitor mySafetyMonitor = null;
        private ObservingConditions myObservingConditions = null;

        /// <summary>
        /// These are the same as above, but for the Server 2 tab.
        /// </summary>
        private Rotator myRotator2 = null;
        private Focuser myFocuser2 = null;
        private FilterWheel myFilterWheel2 = null;
        private Camera myCamera2 = null;
        private Switch mySwitch2 = null;
        private Video myVideo2 = null;
        private SafetyMonitor mySafetyMonitor2 = null;

        #region Identifiers



        /// <summary>
        /// Each of these IDs is the hub's own ProgID. The chosen real driver is stored as a value
        /// under this ID, not under the real driver's ID. The *_ID_KEY constant beside it is the
        /// value name inside that entry.
        /// </summary>
        const string AADS_ROT_ID = "ASCOM.MeldaVo.Rotator";      //ASCOM DeviceID (COM ProgID) for this driver
        const string ROT_ID_KEY = "RotatorDriverID";

        /// <summary>
        /// Telescope has no instance-2 constant, so only the first hub instance ever stores a
        /// telescope choice.
        /// </summary>
        const string AADS_TELE_ID = "ASCOM.MeldaVo.Telescope";      //ASCOM DeviceID (COM ProgID) for this driver
        const string TELE_ID_KEY = "TelescopeDriverID";

        const string AADS_FOC_ID = "ASCOM.MeldaVo.Focuser";      //ASCOM DeviceID (COM ProgID) for this driver
        const string FOC_ID_KEY = "FocuserDriverID";
        
        const string AADS_FW_ID = "ASCOM.MeldaVo.FilterWheel";      //ASCOM DeviceID (COM ProgID) for this driver
        const string FW_ID_KEY = "FilterWheelDriverID";
        
        const string AADS_CAM_ID = "ASCOM.MeldaVo.Camera";      //ASCOM DeviceID (COM ProgID) for this driver
        const string CAM_ID_KEY = "CameraDriverID";

        const string AADS_SWI_ID = "ASCOM.MeldaVo.Switch";      //ASCOM DeviceID (COM ProgID) for this driver
        const string SWI_ID_KEY = "SwitchDriverID";

        /// <summary>
        /// Dome, like Telescope and Observing Conditions, exists only in this first identifier
        /// group.
        /// </summary>
        const string AADS_DOME_ID = "ASCOM.MeldaVo.Dome";      //ASCOM DeviceID (COM ProgID) for this driver
        const string DOME_ID_KEY = "DomeDriverID";

        const string AADS_VID_ID = "ASCOM.MeldaVo.Video";      //ASCOM DeviceID (COM ProgID) for this driver
        const string VID_ID_KEY = "VideoDriverID";

        const string AADS_SAFE_ID = "ASCOM.MeldaVo.SafetyMonitor";      //ASCOM DeviceID (COM ProgID) for this driver
        const string SAFE_ID_KEY = "SafetyMonitorDriverID";

        /// <summary>
        /// This is the last instance-1 pair. Its property, ProgIdObservingConditions, sits after
        /// the instance-2 properties in the properties region.
        /// </summary>
        const string AADS_OBSCON_ID = "ASCOM.MeldaVo.ObservingConditions";      //ASCOM DeviceID (COM ProgID) for this driver
        const string OBSCON_ID_KEY = "ObservingConditionsDriverID";




        /// <summary>
        /// Each instance-2 ID inserts " 2" after the shared hub prefix. Only seven device types
        /// have one: rotator, focuser, filter wheel, camera, switch, video and safety monitor.
        /// </summary>
        const string OAS_ROT2_ID = "ASCOM.MeldaVo 2.Rotator";      //ASCOM DeviceID (COM ProgID) for this driver
        /// <summary>
        /// This is the same value name as ROT_ID_KEY. The two hub instances are told apart only by
        /// the driver ID passed next to it, never by the value name.
        /// </summary>
        const string ROT2_ID_KEY = "RotatorDriverID";
        
        const string OAS_FOC2_ID = "ASCOM.MeldaVo 2.Focuser";      //ASCOM DeviceID (COM ProgID) for this driver
        const string FOC2_ID_KEY = "FocuserDriverID";
        
        const string OAS_FW2_ID = "ASCOM.MeldaVo 2.FilterWheel";      //ASCOM DeviceID (COM ProgID) for this driver
        const string FW2_ID_KEY = "FilterWheelDriverID";
        
        const string OAS_CAM2_ID = "ASCOM.MeldaVo 2.Camera";      //ASCOM DeviceID (COM ProgID) for this driver
        const string CAM2_ID_KEY = "CameraDriverID";

        const string OAS_SWI2_ID = "ASCOM.MeldaVo 2.Switch";      //ASCOM DeviceID (COM ProgID) for this driver
        const string SWI2_ID_KEY = "SwitchDriverID";

        const string OAS_VID2_ID = "ASCOM.MeldaVo 2.Video";      //ASCOM DeviceID (COM ProgID) for this driver
        const string VID2_ID_KEY = "VideoDriverID";

        const string OAS_SAFE2_ID = "ASCOM.MeldaVo 2.SafetyMonitor";      //ASCOM DeviceID (COM ProgID) for this driver
        const string SAFE2_ID_KEY = "SafetyMonitorDriverID";
        #endregion


        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem HelpBox;
        private System.Windows.Forms.ToolStripMenuItem AboutBox;
        private System.Windows.Forms.Label FocuserInfo;
        private System.Windows.Forms.Button FocuserSetup;
        private System.Windows.Forms.Button FocuserChoose;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label FilterWheelInfo;
        private System.Windows.Forms.Button FilterWheelSetup;
        private System.Windows.Forms.Button FilterWheelChoose;
        private System.Windows.Forms.Label CameraInfo;
        private System.Windows.Forms.Button CameraSetup;
        private System.Windows.Forms.Button CameraChoose;
        private System.Windows.Forms.Label TelescopeInfo;
        private System.Windows.Forms.Button TelescopeSetup;
        private System.Windows.Forms.Button TelescopeChoose;
        private System.Windows.Forms.Label RotatorInfo;
        private System.Windows.Forms.Button RotatorSetup;
        private System.Windows.Forms.Button RotatorChoose;
        private System.Windows.Forms.Button Closer;
        private System.Windows.Forms.PictureBox JalrobexLogo;
        private System.Windows.Forms.PictureBox ASCOMLogo;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel10;
        private System.Windows.Forms.Label VideoInfo;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Button VideoSetup;
        private System.Windows.Forms.Button VideoChoose;
        private System.Windows.Forms.Panel panel9;
        private System.Windows.Forms.Label DomeInfo;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Button DomeSetup;
        private System.Windows.Forms.Button DomeChoose;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.Label SwitchInfo;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Button SwitchSetup;
        private System.Windows.Forms.Button SwitchChoose;
        private System.Windows.Forms.Panel panel11;
        private System.Windows.Forms.Label SafetyInfo;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Button SafetySetup;
        private System.Windows.Forms.Button SafetyChoose;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem checkForUpdatesToolStripMenuItem;
        /// <summary>
        /// This holds the Server 1 and Server 2 pages. No handler reads the selected tab, because
        /// each button is already bound to a handler for one fixed instance.
        /// </summary>
        private TabControl tabControl1;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private Panel panel12;
        private Panel panel13;
        private Label SafetyMonitorInfo2;
        private Label label9;
        private Button SafetyMonitorSetup2;
        private Button SafetyMonitorChoose2;
        private Panel panel14;
        private Label VideoInfo2;
        private Label label13;
        private Button VideoSetup2;
        private Button VideoChoose2;
        private Panel panel16;
        private Label SwitchInfo2;
        private Label label18;
        private Button SwitchSetup2;
        private Button SwitchChoose2;
        private Panel panel17;
        private Label RotatorInfo2;
        private Label label20;
        private Button RotatorSetup2;
        private Button RotatorChoose2;
        private Panel panel18;
        private Label FilterWheelInfo2;
        private Label label22;
        private Button FilterWheelSetup2;
        private Button FilterWheelChoose2;
        private Panel panel19;
        private Label FocuserInfo2;
        private Label label24;
        private Button FocuserSetup2;
        private Button FocuserChoose2;
        private Panel panel20;
        private Label CameraInfo2;
        private Label label26;
        private Button CameraSetup2;
        private Button CameraChoose2;
        private Label label29;
        private Panel panel15;
        private Label ObsInfo;
        private Label label11;
        private Button ObsSetup;
        private Button ObsChoose;
        private ToolStripMenuItem licenseToolStripMenuItem;

        /// <summary>
        /// Builds all controls and then fills the seventeen driver labels from the profile, ten for
        /// instance 1 and seven for instance 2.
        /// </summary>
        public Form1()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Every property read below goes to the profile store. The first exception skips the
            // remaining labels and goes to the repair path.
            try
            {
                // These assignments replace the designer's placeholder label texts with the stored
                // ProgIDs. Only instance 1 has Telescope, Dome and Observing Conditions rows.
                CameraInfo.Text = ProgIdCamera;
                FocuserInfo.Text = ProgIdFocuser;
                TelescopeInfo.Text = ProgIdTelescope;
                FilterWheelInfo.Text = ProgIdFilterWheel;
                RotatorInfo.Text = ProgIdRotator;
                SwitchInfo.Text = ProgIdSwitch;
                DomeInfo.Text = ProgIdDome;
                VideoInfo.Text = ProgIdVideo;
                SafetyInfo.Text = ProgIdSafetyMonitor;
                ObsInfo.Text = ProgIdObservingConditions;
                // The instance-2 labels follow. Each getter pairs an OAS_ driver ID with the value
                // name that instance 1 also uses.
                CameraInfo2.Text = ProgIdCamera2;
                FocuserInfo2.Text = ProgIdFocuser2;
                FilterWheelInfo2.Text = ProgIdFilterWheel2;
                RotatorInfo2.Text = ProgIdRotator2;
                SwitchInfo2.Text = ProgIdSwitch2;
                VideoInfo2.Text = ProgIdVideo2;
                SafetyMonitorInfo2.Text = ProgIdSafetyMonitor2;


                }
            catch
            {

                // MessageBox.Show blocks until the user dismisses it, so the repair process starts
                // only after the message has been acknowledged.
                MessageBox.Show("Error starting drivers. Attempting repairs. The server will now shutdown. Contact Jalrobex for support if this problem persists.");
                // Repair re-registers the hub by starting its server executable with "/register".
                // The executable is expected in the same folder as this assembly.
                System.Diagnostics.Process.Start(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\ASCOM.MeldaVo.Server.exe", "/register");
                // The form closes whether or not the process above could be started.
                this.Close();
            }
           
        }

        private void label1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Replaces the instance-1 focuser choice. For example, if the stored value is "None
        /// Selected" and the user picks "ASCOM.Simulator.Focuser", both checks pass, the profile
        /// gets that ID and FocuserInfo shows it. If the user picks OAS_FOC2_ID instead, the prefix
        /// test rejects it and nothing is written.
        /// </summary>
        private void FocuserChoose_Click(object sender, EventArgs e)
        {
            try
            {
                // Disable and hide before opening the chooser. The form is TopMost (set in
                // InitializeComponent), and hiding it keeps it from covering the chooser window.
                // Disabling also blocks a second click while the chooser is open.
                this.Enabled = false;
                this.Hide();
                // The current stored ProgID, or "None Selected" when nothing is stored, is passed
                // as the chooser's starting selection. The returned string is the chosen ProgID.
                string driverID = Focuser.Choose(ProgIdFocuser);
                // Null or empty means no selection was made, and the stored value is left as it
                // was. This handler has no finally, so each early return must re-enable and
                // re-show the form itself.
                if ((driverID == null) || (driverID == ""))
                {
                    this.Enabled = true;
                    this.Show();
                    return;
                }

                // This rejects the hub itself. Every ID in the Identifiers region contains this
                // substring, and the instance-2 IDs only add " 2" after it, so one test rejects
                // either hub instance. The match is ordinal and case-sensitive.
                if (driverID.Contains("ASCOM.MeldaVo"))
                {
                    MessageBox.Show("You cannot select the MeldaVo Server here. Select the actual driver that you want the MeldaVo Server to use.", "Unacceptable Choice");
                    this.Enabled = true;
                    this.Show();
                    return;
                }

                
                // The form is re-shown before the write, and the write happens only after both
                // checks. Neither an empty result nor the hub's own ID ever reaches the profile.
                this.Enabled = true;
                this.Show();
                // The setter writes to the profile at once. There is no separate save step, so
                // every accepted choice is already stored when the form closes.
                ProgIdFocuser = driverID;
                FocuserInfo.Text = driverID;

            }
            catch (Exception ee)
            {
                // Only the exception's Message text is shown, not its type or stack trace.
                MessageBox.Show(ee.Message);
            }


        }

        /// <summary>
        /// Opens the setup dialog of the driver stored for the instance-1 focuser, not the hub's
        /// own dialog. The getter rereads the profile on each click, so a driver picked a moment
        /// earlier with Choose is the one whose dialog appears.
        /// </summary>
        private void FocuserSetup_Click(object sender, EventArgs e)
        {

            try
            {
                this.Enabled = false;
                this.Hide();
                
                // A new driver object is created on every click and replaces the previous
                // reference in the field. Only SetupDialog is called on it; Connected is never set
                // here. Any exception from construction or from the dialog, including one for a
                // ProgID that is still "None Selected", goes to the catch below.
                myFocuser = new Focuser(ProgIdFocuser);
                myFocuser.SetupDialog();
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message);
            }
            finally
            {
                // This runs in finally so the form comes back after the setup dialog whether it
                // succeeded or threw.
                this.Enabled = true;
                this.Show();
            }
            
        }

        /// <summary>
        /// Follows the same flow as FocuserChoose_Click against the FilterWheel device type. The
        /// chooser is seeded with ProgIdFilterWheel, a cancel or a hub ID returns early, and an
        /// accepted ID is written before the label changes.
        /// </summary>
        private void FilterWheelChoose_Click(object sender, EventArgs e)
        {
            try
            {
                this.Enabled = false;
                this.Hide();
                // The FilterWheel wrapper's Choose opens the platform chooser for filter wheel
                // drivers, so the returned ProgID belongs to that device type.
                string driverID = FilterWheel.Choose(ProgIdFilterWheel);
                if ((driverID == null) || (driverID == ""))
                {
                    this.Enabled = true;
                    this.Show();
                    return;
                }

                if (driverID.Contains("ASCOM.MeldaVo"))
                {
                    MessageBox.Show("You cannot select the MeldaVo Server here. Select the actual driver that you want the MeldaVo Server to use.", "Unacceptable Choice");
                    this.Enabled = true;
                    this.Show();
                    return;
                }

                
                this.Enabled = true;
                this.Show();
                // The write comes before the label update. If the setter throws, the catch shows
                // the message and FilterWheelInfo keeps its old text, so the label never shows an
                // unsaved ID.
                ProgIdFilterWheel = driverID;
                FilterWheelInfo.Text = driverID;


            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message);
            }
        }

        /// <summary>
        /// Rereads ProgIdFilterWheel on each click. The dialog therefore belongs to the driver
        /// stored at that moment, including one chosen just before.
        /// </summary>
        private void FilterWheelSetup_Click(object sender, EventArgs e)
        {
            try
            {
                this.Enabled = false;
                this.Hide();
                
                myFilterWheel = new FilterWheel(ProgIdFilterWheel);
                myFilterWheel.SetupDialog();
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message);
            }
            finally
            {
                this.Enabled = true;
                this.Show();
            }
        }

        /// <summary>
        /// Picks the instance-1 camera. For example, on cancel the chooser returns an empty string,
        /// so the first check returns early and both the stored camera ID and the CameraInfo text
        /// stay as they were.
        /// </summary>
        private void CameraChoose_Click(object sender, EventArgs e)
        {
            try
            {
                this.Enabled = false;
                this.Hide();
                string driverID = Camera.Choose(ProgIdCamera);
                if ((driverID == null) || (driverID == ""))
                {
                    this.Enabled = true;
                    this.Show();
                    return;
                }

                if (driverID.Contains("ASCOM.MeldaVo"))
                {
                    MessageBox.Show("You cannot select the MeldaVo Server here. Select the actual driver that you want the MeldaVo Server to use.", "Unacceptable Choice");
                    this.Enabled = true;
                    this.Show();
                    return;
                }

                
                this.Enabled = true;
                this.Show();
                // The setter opens its own Profile with DeviceType "Camera" and writes under
                // AADS_CAM_ID with the value name CAM_ID_KEY.
                ProgIdCamera = driverID;
                CameraInfo.Text = driverID;

            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message);
            }

        }

        /// <summary>
        /// Builds a Camera wrapper from the stored instance-1 ID on each click, and the new object
        /// takes the place of the previous one in myCamera.
        /// </summary>
        private void CameraSetup_Click(object sender, EventArgs e)
        {
            try
            {
                this.Enabled = false;
                this.Hide();
                myCamera = new Camera(ProgIdCamera);
                myCamera.SetupDialog();
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message);
            }
            finally
            {
                this.Enabled = true;
                this.Show();
            }
        }

        /// <summary>
        /// Only the Server 1 tab offers a telescope, so this is the only handler that writes
        /// ProgIdTelescope.
        /// </summary>
        private void TelescopeChoose_Click(object sender, EventArgs e)
        {
            try
            {
                this.Enabled = false;
                this.Hide();
                string driverID = Telescope.Choose(ProgIdTelescope);
                if ((driverID == null) || (driverID == ""))
                {
                    this.Enabled = true;
                    this.Show();
                    return;
                }

                // AADS_TELE_ID itself would fail this test, because it begins with the tested
                // prefix.
                if (driverID.Contains("ASCOM.MeldaVo"))
                {
                    MessageBox.Show("You cannot select the MeldaVo Server here. Select the actual driver that you want the MeldaVo Server to use.", "Unacceptable Choice");
                    this.Enabled = true;
                    this.Show();
                    return;
                }


                this.Enabled = true;
                this.Show();
                ProgIdTelescope = driverID;
                TelescopeInfo.Text = driverID;

            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message);
            }


        }

        /// <summary>
        /// Opens the dialog of the chosen telescope driver through the Telescope wrapper, which is
        /// built from the ProgID stored under AADS_TELE_ID.
        /// </summary>
        private void TelescopeSetup_Click(object sender, EventArgs e)
        {
            try
            {
                this.Enabled = false;
                this.Hide();
                myTelescope = new Telescope(ProgIdTelescope);
                myTelescope.SetupDialog();
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message);
            }
            finally
            {
                this.Enabled = true;
                this.Show();
            }
        }

        /// <summary>
        /// Picks the rotator for instance 1. Instance 2 has its own handler and property,
        /// RotatorChoose2_Click and ProgIdRotator2, which use a different driver ID.
        /// </summary>
        private void RotatorChoose_Click(object sender, EventArgs e)
        {
            try
            {
                this.Enabled = false;
                this.Hide();
                string driverID = Rotator.Choose(ProgIdRotator);
                if ((driverID == null) || (driverID == ""))
                {
                    this.Enabled = true;
                    this.Show();
                    return;
                }

                if (driverID.Contains("ASCOM.MeldaVo"))
                {
                    MessageBox.Show("You cannot select the MeldaVo Server here. Select the actual driver that you want the MeldaVo Server to use.", "Unacceptable Choice");
                    this.Enabled = true;
                    this.Show();
                    return;
                }


                this.Enabled = true;
                this.Show();
                // ProgIdRotator writes under AADS_ROT_ID. Its getter shows how a missing value
                // reads back.
                ProgIdRotator = driverID;
                RotatorInfo.Text = driverID;

            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message);
            }

        }

        /// <summary>
        /// Opens the setup dialog of the rotator driver stored for instance 1. Each click creates a
        /// new Rotator wrapper.
        /// </summary>
        private void RotatorSetup_Click(object sender, EventArgs e)
        {
            try
            {
                this.Enabled = false;
                this.Hide();
                myRotator = new Rotator(ProgIdRotator);
                myRotator.SetupDialog();
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message);
            }
            finally
            {
                this.Enabled = true;
                this.Show();
            }
        }

        /// <summary>
        /// Picks the switch for instance 1. For example, a returned ProgID that is neither null nor
        /// empty and lacks the hub prefix is stored through ProgIdSwitch and shown in SwitchInfo.
        /// </summary>
        private void SwitchChoose_Click(object sender, EventArgs e)
        {
            this.Enabled = false;
            this.Hide();
            // The result is stored under the Switch device type for instance 1. The flow is the
            // same as the other Choose handlers: cancel, self-check, then write.
            string driverID = Switch.Choose(ProgIdSwitch); 
            if ((driverID == null) || (driverID == ""))
            {
                this.Enabled = true;
                this.Show();
                return;
            }

            if (driverID.Contains("ASCOM.MeldaVo"))
            {
                MessageBox.Show("You cannot select the MeldaVo Server here. Select the actual driver that you want the MeldaVo Server to use.", "Unacceptable Choice");
                this.Enabled = true;
                this.Show();
                return;
            }

            
            this.Enabled = true;
            this.Show();
            ProgIdSwitch = driverID;
            SwitchInfo.Text = driverID;
        }

        /// <summary>
        /// Opens the setup dialog of the switch driver stored for instance 1. The form is restored
        /// in finally whatever the dialog does.
        /// </summary>
        private void SwitchSetup_Click(object sender, EventArgs e)
        {
            try
            {
                this.Enabled = false;
                this.Hide();
                mySwitch = new Switch(ProgIdSwitch);
                mySwitch.SetupDialog();
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message);
            }
            finally
            {
                this.Enabled = true;
                this.Show();
            }
        }

        /// <summary>
        /// Picks the dome for instance 1. The cancel check, the prefix check and the write match
        /// the other Choose handlers; only the device type, the property and the label differ.
        /// </summary>
        private void DomeChoose_Click(object sender, EventArgs e)
        {
            this.Enabled = false;
            this.Hide();
            // Dome exists only for instance 1. Its value is kept under AADS_DOME_ID.
            string driverID = Dome.Choose(ProgIdDome); 
            if ((driverID == null) || (driverID == ""))
            {
                this.Enabled = true;
                this.Show();
                return;
            }


            if (driverID.Contains("ASCOM.MeldaVo"))
            {
                MessageBox.Show("You cannot select the Jalrobex ASCOM Server here. Select the actual driver that you want the Jalrobex ASCOM Server to use.", "Unacceptable Choice");
                this.Enabled = true;
                this.Show();
                return;
            }

            
            this.Enabled = true;
            this.Show();
            ProgIdDome = driverID;
            DomeInfo.Text = driverID;
        }

        /// <summary>
        /// Only instance 1 has a Dome row, so myDome is the only Dome wrapper this form creates.
        /// </summary>
        private void DomeSetup_Click(object sender, EventArgs e)
        {
            try
            {
                this.Enabled = false;
                this.Hide();
                myDome = new Dome(ProgIdDome);
                myDome.SetupDialog();
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message);
            }
            finally
            {
                this.Enabled = true;
                this.Show();
            }
        }

        /// <summary>
        /// Picks the video driver for instance 1, seeded from ProgIdVideo. VideoChoose2_Click does
        /// the same for the entry under OAS_VID2_ID.
        /// </summary>
        private void VideoChoose_Click(object sender, EventArgs e)
        {
            this.Enabled = false;
            this.Hide();
            string driverID = Video.Choose(ProgIdVideo);
            if ((driverID == null) || (driverID == ""))
            {
                this.Enabled = true;
                this.Show();
                return;
            }

            if (driverID.Contains("ASCOM.MeldaVo"))
            {
                MessageBox.Show("You cannot select the Jalrobex ASCOM Server here. Select the actual driver that you want the Jalrobex ASCOM Server to use.", "Unacceptable Choice");
                this.Enabled = true;
                this.Show();
                return;
            }

            
            this.Enabled = true;
            this.Show();
            // The value is stored under device type "Video" with the driver ID AADS_VID_ID.
            ProgIdVideo = driverID;
            VideoInfo.Text = driverID;
        }

        /// <summary>
        /// Opens the setup dialog of the video driver stored for instance 1, using a new Video
        /// wrapper on each click.
        /// </summary>
        private void VideoSetup_Click(object sender, EventArgs e)
        {
            try
            {
                this.Enabled = false;
                this.Hide();
                myVideo = new Video(ProgIdVideo);
                myVideo.SetupDialog();
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message);
            }
            finally
            {
                this.Enabled = true;
                this.Show();
            }
        }

        /// <summary>
        /// Picks the safety monitor for instance 1. Its label is SafetyInfo, while the instance-2
        /// label is SafetyMonitorInfo2.
        /// </summary>
        private void SafetyChoose_Click(object sender, EventArgs e)
        {
            this.Enabled = false;
            this.Hide();
            string driverID = SafetyMonitor.Choose(ProgIdSafetyMonitor); 
            if ((driverID == null) || (driverID == ""))
            {
                this.Enabled = true;
                this.Show();
                return;
            }

            if (driverID.Contains("ASCOM.MeldaVo"))
            {
                MessageBox.Show("You cannot select the Jalrobex ASCOM Server here. Select the actual driver that you want the Jalrobex ASCOM Server to use.", "Unacceptable Choice");
                this.Enabled = true;
                this.Show();
                return;
            }


            this.Enabled = true;
            this.Show();
            ProgIdSafetyMonitor = driverID;
            SafetyInfo.Text = driverID;
        }

        /// <summary>
        /// Opens the setup dialog of the safety monitor driver stored for instance 1. Exceptions
        /// are shown, and finally restores the form.
        /// </summary>
        private void SafetySetup_Click(object sender, EventArgs e)
        {
            try
            {
                this.Enabled = false;
                this.Hide();
                mySafetyMonitor = new SafetyMonitor(ProgIdSafetyMonitor);
                mySafetyMonitor.SetupDialog();
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message);
            }
            finally
            {
                this.Enabled = true;
                this.Show();
            }
        }

        /// <summary>
        /// Picks the observing conditions driver. The row sits on the Server 1 tab, and its label
        /// is ObsInfo.
        /// </summary>
        private void ObsChoose_Click(object sender, EventArgs e)
        {
            this.Enabled = false;
            this.Hide();
            // Observing Conditions exists only for instance 1. Its value is kept under
            // AADS_OBSCON_ID.
            string driverID = ObservingConditions.Choose(ProgIdObservingConditions); 
            if ((driverID == null) || (driverID == ""))
            {
                this.Enabled = true;
                this.Show();
                return;
            }

            if (driverID.Contains("ASCOM.MeldaVo"))
            {
                MessageBox.Show("You cannot select the Jalrobex ASCOM Server here. Select the actual driver that you want the Jalrobex ASCOM Server to use.", "Unacceptable Choice");
                this.Enabled = true;
                this.Show();
                return;
            }


            this.Enabled = true;
            this.Show();
            ProgIdObservingConditions = driverID;
            ObsInfo.Text = driverID;
        }

        /// <summary>
        /// Opens the setup dialog of the chosen observing conditions driver. Only instance 1 has
        /// this row, so myObservingConditions has no instance-2 twin.
        /// </summary>
        private void ObsSetup_Click(object sender, EventArgs e)
        {
            try
            {
                this.Enabled = false;
                this.Hide();
                myObservingConditions = new ObservingConditions(ProgIdObservingConditions);
                myObservingConditions.SetupDialog();
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message);
            }
            finally
            {
                this.Enabled = true;
                this.Show();
            }
        }

        /// <summary>
        /// Picks the camera for instance 2 on the Server 2 tab. For example, if instance 1 stores A
        /// and instance 2 stores nothing, the chooser opens seeded with "None Selected". A new pick
        /// B is then written only under OAS_CAM2_ID, so instance 1 keeps A.
        /// </summary>
        private void CameraChoose2_Click(object sender, EventArgs e)
        {
            try
            {
                this.Enabled = false;
                this.Hide();
                // This reads and writes the instance-2 entry. The substring test below rejects
                // both hub instances.
                string driverID = Camera.Choose(ProgIdCamera2);
                if ((driverID == null) || (driverID == ""))
                {
                    this.Enabled = true;
                    this.Show();
                    return;
                }

                if (driverID.Contains("ASCOM.MeldaVo"))
                {
                    MessageBox.Show("You cannot select the MeldaVo Server here. Select the actual driver that you want the MeldaVo Server to use.", "Unacceptable Choice");
                    this.Enabled = true;
                    this.Show();
                    return;
                }


                this.Enabled = true;
                this.Show();
                ProgIdCamera2 = driverID;
                CameraInfo2.Text = driverID;

            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message);
            }
        }

        /// <summary>
        /// Opens the setup dialog of the driver stored for instance 2's camera. It can differ from
        /// the instance-1 camera driver.
        /// </summary>
        private void CameraSetup2_Click(object sender, EventArgs e)
        {
            try
            {
                this.Enabled = false;
                this.Hide();
                myCamera2 = new Camera(ProgIdCamera2);
                myCamera2.SetupDialog();
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message);
            }
            finally
            {
                this.Enabled = true;
                this.Show();
            }
        }

        /// <summary>
        /// Picks the focuser for instance 2. The flow is the same as FocuserChoose_Click, but it
        /// reads and writes ProgIdFocuser2 and updates FocuserInfo2.
        /// </summary>
        private void FocuserChoose2_Click(object sender, EventArgs e)
        {
            try
            {
                this.Enabled = false;
                this.Hide();
                string driverID = Focuser.Choose(ProgIdFocuser2);
                if ((driverID == null) || (driverID == ""))
                {
                    this.Enabled = true;
                    this.Show();
                    return;
                }

                if (driverID.Contains("ASCOM.MeldaVo"))
                {
                    MessageBox.Show("You cannot select the MeldaVo Server here. Select the actual driver that you want the MeldaVo Server to use.", "Unacceptable Choice");
                    this.Enabled = true;
                    this.Show();
                    return;
                }


                this.Enabled = true;
                this.Show();
                ProgIdFocuser2 = driverID;
                FocuserInfo2.Text = driverID;

            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message);
            }


        }

        /// <summary>
        /// Opens the setup dialog of the focuser driver stored for instance 2. The form is restored
        /// in finally.
        /// </summary>
        private void FocuserSetup2_Click(object sender, EventArgs e)
        {

            try
            {
                this.Enabled = false;
                this.Hide();

                // Uses the instance-2 ProgID, so the setup dialog shown belongs to whatever driver
                // the second hub instance forwards to.
                myFocuser2 = new Focuser(ProgIdFocuser2);
                myFocuser2.SetupDialog();
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message);
            }
            finally
            {
                this.Enabled = true;
                this.Show();
            }

        }

        /// <summary>
        /// Picks the filter wheel for instance 2. It writes through ProgIdFilterWheel2, whose entry
        /// sits under OAS_FW2_ID with the same value name as instance 1.
        /// </summary>
        private void FilterWheelChoose2_Click(object sender, EventArgs e)
        {
            try
            {
                this.Enabled = false;
                this.Hide();
                string driverID = FilterWheel.Choose(ProgIdFilterWheel2);
                if ((driverID == null) || (driverID == ""))
                {
                    this.Enabled = true;
                    this.Show();
                    return;
                }

                if (driverID.Contains("ASCOM.MeldaVo"))
                {
                    MessageBox.Show("You cannot select the MeldaVo Server here. Select the actual driver that you want the MeldaVo Server to use.", "Unacceptable Choice");
                    this.Enabled = true;
                    this.Show();
                    return;
                }


                this.Enabled = true;
                this.Show();
                // The write comes before the label update, so FilterWheelInfo2 changes only after
                // the profile accepted the value.
                ProgIdFilterWheel2 = driverID;
                FilterWheelInfo2.Text = driverID;


            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message);
            }
        }

        /// <summary>
        /// Opens the setup dialog of the filter wheel driver stored for instance 2, with a fresh
        /// FilterWheel wrapper on each click.
        /// </summary>
        private void FilterWheelSetup2_Click(object sender, EventArgs e)
        {
            try
            {
                this.Enabled = false;
                this.Hide();

                myFilterWheel2 = new FilterWheel(ProgIdFilterWheel2);
                myFilterWheel2.SetupDialog();
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message);
            }
            finally
            {
                this.Enabled = true;
                this.Show();
            }
        }

        /// <summary>
        /// Picks the rotator for instance 2. An accepted ID is stored through ProgIdRotator2 and
        /// shown in RotatorInfo2.
        /// </summary>
        private void RotatorChoose2_Click(object sender, EventArgs e)
        {
            try
            {
                this.Enabled = false;
                this.Hide();
                string driverID = Rotator.Choose(ProgIdRotator2);
                if ((driverID == null) || (driverID == ""))
                {
                    this.Enabled = true;
                    this.Show();
                    return;
                }

                if (driverID.Contains("ASCOM.MeldaVo"))
                {
                    MessageBox.Show("You cannot select the MeldaVo Server here. Select the actual driver that you want the MeldaVo Server to use.", "Unacceptable Choice");
                    this.Enabled = true;
                    this.Show();
                    return;
                }


                this.Enabled = true;
                this.Show();
                ProgIdRotator2 = driverID;
                RotatorInfo2.Text = driverID;

            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message);
            }

        }

        /// <summary>
        /// Opens the setup dialog of the rotator driver stored for instance 2.
        /// </summary>
        private void RotatorSetup2_Click(object sender, EventArgs e)
        {
            try
            {
                this.Enabled = false;
                this.Hide();
                myRotator2 = new Rotator(ProgIdRotator2);
                myRotator2.SetupDialog();
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message);
            }
            finally
            {
                this.Enabled = true;
                this.Show();
            }
        }

        /// <summary>
        /// Picks the switch for instance 2. The flow is the same as SwitchChoose_Click, but it uses
        /// ProgIdSwitch2 and SwitchInfo2.
        /// </summary>
        private void SwitchChoose2_Click(object sender, EventArgs e)
        {
            this.Enabled = false;
            this.Hide();
            string driverID = Switch.Choose(ProgIdSwitch2);
            if ((driverID == null) || (driverID == ""))
            {
                this.Enabled = true;
                this.Show();
                return;
            }

            if (driverID.Contains("ASCOM.MeldaVo"))
            {
                MessageBox.Show("You cannot select the MeldaVo Server here. Select the actual driver that you want the MeldaVo Server to use.", "Unacceptable Choice");
                this.Enabled = true;
                this.Show();
                return;
            }


            this.Enabled = true;
            this.Show();
            // Stored under device type "Switch" with OAS_SWI2_ID, so the instance-1 switch value
            // is left unchanged.
            ProgIdSwitch2 = driverID;
            SwitchInfo2.Text = driverID;
        }

        /// <summary>
        /// Opens the setup dialog of the switch driver stored for instance 2.
        /// </summary>
        private void SwitchSetup2_Click(object sender, EventArgs e)
        {
            try
            {
                this.Enabled = false;
                this.Hide();
                mySwitch2 = new Switch(ProgIdSwitch2);
                mySwitch2.SetupDialog();
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message);
            }
            finally
            {
                this.Enabled = true;
                this.Show();
            }
        }

        /// <summary>
        /// Picks the video driver for instance 2, seeded from ProgIdVideo2. It rejects any ID that
        /// contains the hub prefix.
        /// </summary>
        private void VideoChoose2_Click(object sender, EventArgs e)
        {
            this.Enabled = false;
            this.Hide();
            string driverID = Video.Choose(ProgIdVideo2);
            if ((driverID == null) || (driverID == ""))
            {
                this.Enabled = true;
                this.Show();
                return;
            }

            if (driverID.Contains("ASCOM.MeldaVo"))
            {
                MessageBox.Show("You cannot select the Jalrobex ASCOM Server here. Select the actual driver that you want the Jalrobex ASCOM Server to use.", "Unacceptable Choice");
                this.Enabled = true;
                this.Show();
                return;
            }


            this.Enabled = true;
            this.Show();
            ProgIdVideo2 = driverID;
            VideoInfo2.Text = driverID;
        }

        /// <summary>
        /// Opens the setup dialog of the video driver stored for instance 2.
        /// </summary>
        private void VideoSetup2_Click(object sender, EventArgs e)
        {
            try
            {
                this.Enabled = false;
                this.Hide();
                myVideo2 = new Video(ProgIdVideo2);
                myVideo2.SetupDialog();
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message);
            }
            finally
            {
                this.Enabled = true;
                this.Show();
            }
        }

        /// <summary>
        /// Picks the safety monitor for instance 2. An accepted ID goes to ProgIdSafetyMonitor2 and
        /// then to SafetyMonitorInfo2.
        /// </summary>
        private void SafetyMonitorChoose2_Click(object sender, EventArgs e)
        {
            this.Enabled = false;
            this.Hide();
            string driverID = SafetyMonitor.Choose(ProgIdSafetyMonitor2);
            if ((driverID == null) || (driverID == ""))
            {
                this.Enabled = true;
                this.Show();
                return;
            }

            if (driverID.Contains("ASCOM.MeldaVo"))
            {
                MessageBox.Show("You cannot select the Jalrobex ASCOM Server here. Select the actual driver that you want the Jalrobex ASCOM Server to use.", "Unacceptable Choice");
                this.Enabled = true;
                this.Show();
                return;
            }


            this.Enabled = true;
            this.Show();
            ProgIdSafetyMonitor2 = driverID;
            SafetyMonitorInfo2.Text = driverID;
        }

        /// <summary>
        /// Opens the setup dialog of the safety monitor driver stored for instance 2. Exceptions
        /// are shown, and finally restores the form.
        /// </summary>
        private void SafetyMonitorSetup2_Click(object sender, EventArgs e)
        {
            try
            {
                this.Enabled = false;
                this.Hide();
                mySafetyMonitor2 = new SafetyMonitor(ProgIdSafetyMonitor2);
                mySafetyMonitor2.SetupDialog();
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message);
            }
            finally
            {
                this.Enabled = true;
                this.Show();
            }
        }


        /// <summary>
        /// No save is needed on close, because each choice was written to the profile when it was
        /// made.
        /// </summary>
        private void Close_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Opens the help PDF that ships beside the assembly in an outside viewer, and lets that
        /// viewer come up above this form.
        /// </summary>
        private void HelpBox_Click(object sender, EventArgs e)
        {

            try
            {
                // TopMost is dropped so the PDF viewer can come up above this window.
                TopMost = false;

                // Location is the full path of the assembly file. GetDirectoryName strips the file
                // name so that the documentation path can be appended to the folder.
                string location = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                // The help file is looked up relative to the folder of the running assembly, not
                // the current directory.
                location += @"\Documentation\Jalrobex ASCOM Server Help.pdf";



                // With only FileName set, .NET Framework's default shell execute opens the PDF in
                // whatever program is associated with the file type.
                Process pdfprocess = new Process();
                pdfprocess.StartInfo.FileName = location;
                // Start throws when the file is missing or no program is associated with it, and
                // that exception is caught below.
                pdfprocess.Start();
            }
            catch (Exception ee1)
            {
                // The full exception text, not only its message, is shown.
                MessageBox.Show("Documentation Load Failure " + ee1);
            }
            finally
            {
                // TopMost is restored in finally, even when launching the viewer failed.
                TopMost = true;
            }
        }

        private void AboutBox_Click(object sender, EventArgs e)
        {
            // The version shown is a literal. It does not follow the assembly version and has to
            // be changed by hand.
            MessageBox.Show("This is the Jalrobex ASCOM Server, a generic hub, version 1.0.1.\nContact Jalrobex Support with questions or concerns\nCopyright 2016, Jalrobex, Inc.");
        }


        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// This handler is bound to the logo's Click event in InitializeComponent. Removing the
        /// method also needs that binding removed.
        /// </summary>
        private void ASCOMLogo_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// This handler is bound to the Help menu's Click event in InitializeComponent. The submenu
        /// items have their own handlers.
        /// </summary>
        private void helpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            
        }

        #region ProfileProgID properties

        /// <summary>
        /// Static, so the value can be read without creating the form. It has no backing field, and
        /// every get returns what the profile holds at that moment.
        /// </summary>
        public static string ProgIdRotator
        {
            get
            {
                string ret;
                // Each access opens and disposes its own Profile, and nothing is cached. The
                // constructor's 17 label assignments are therefore 17 separate profile opens.
                using (Profile profile = new Profile(true))
                {
                    // DeviceType must be set before GetValue or WriteValue. The same driver ID
                    // under a different device type addresses a different entry.
                    profile.DeviceType = "Rotator";
                    // String.Empty as the subkey keeps the value directly under the driver ID's
                    // entry. When no value exists, "None Selected" is returned. That text is then
                    // shown in the label and passed on to Choose and to the driver constructor.
                    ret = profile.GetValue(AADS_ROT_ID, ROT_ID_KEY, String.Empty, "None Selected");
                }

                return ret;
            }
            // Each set writes through at once. No change check is made, so setting the same ID
            // again simply rewrites the same value.
            set
            {
                using (Profile profile = new Profile(true))
                {
                    profile.DeviceType = "Rotator";
                    // Value is written unchecked. The Choose handlers are the only callers shown,
                    // and they never pass null, empty, or the hub's own ID.
                    profile.WriteValue(AADS_ROT_ID, ROT_ID_KEY, value);
                }
            }
        }

        /// <summary>
        /// Uses device type "Telescope", driver ID AADS_TELE_ID and value name TELE_ID_KEY. The
        /// constructor and both telescope handlers read it.
        /// </summary>
        public static string ProgIdTelescope
        {
            get
            {
                string ret;
                using (Profile profile = new Profile(true))
                {
                    profile.DeviceType = "Telescope";
                    // The telescope choice exists only for instance 1. Its value is kept under
                    // AADS_TELE_ID.
                    ret = profile.GetValue(AADS_TELE_ID, TELE_ID_KEY, String.Empty, "None Selected");
                }

                return ret;
            }
            set
            {
                using (Profile profile = new Profile(true))
                {
                    profile.DeviceType = "Telescope";
                    profile.WriteValue(AADS_TELE_ID, TELE_ID_KEY, value);
                }
            }
        }

        /// <summary>
        /// Read by the constructor, by FocuserChoose_Click to seed the chooser, and by
        /// FocuserSetup_Click. Only FocuserChoose_Click writes it.
        /// </summary>
        public static string ProgIdFocuser
        {
            get
            {
                string ret;
                using (Profile profile = new Profile(true))
                {
                    profile.DeviceType = "Focuser";
                    ret = profile.GetValue(AADS_FOC_ID, FOC_ID_KEY, String.Empty, "None Selected");
                }

                return ret;
            }
            set
            {
                using (Profile profile = new Profile(true))
                {
                    profile.DeviceType = "Focuser";
                    profile.WriteValue(AADS_FOC_ID, FOC_ID_KEY, value);
                }
            }
        }

        /// <summary>
        /// Maps the instance-1 filter wheel choice to device type "FilterWheel", driver ID
        /// AADS_FW_ID and value name FW_ID_KEY.
        /// </summary>
        public static string ProgIdFilterWheel
        {
            get
            {
                string ret;
                using (Profile profile = new Profile(true))
                {
                    profile.DeviceType = "FilterWheel";
                    ret = profile.GetValue(AADS_FW_ID, FW_ID_KEY, String.Empty, "None Selected");
                }

                return ret;
            }
            set
            {
                using (Profile profile = new Profile(true))
                {
                    profile.DeviceType = "FilterWheel";
                    profile.WriteValue(AADS_FW_ID, FW_ID_KEY, value);
                }
            }
        }

        /// <summary>
        /// Maps the instance-1 camera choice to device type "Camera" under AADS_CAM_ID. Only
        /// CameraChoose_Click writes it.
        /// </summary>
        public static string ProgIdCamera
        {
            get
            {
                string ret;
                using (Profile profile = new Profile(true))
                {
                    profile.DeviceType = "Camera";
                    ret = profile.GetValue(AADS_CAM_ID, CAM_ID_KEY, String.Empty, "None Selected");
                }

                return ret;
            }
            set
            {
                using (Profile profile = new Profile(true))
                {
                    profile.DeviceType = "Camera";
                    profile.WriteValue(AADS_CAM_ID, CAM_ID_KEY, value);
                }
            }
        }

        /// <summary>
        /// Maps the instance-1 switch choice to device type "Switch" under AADS_SWI_ID.
        /// </summary>
        public static string ProgIdSwitch
        {
            get
            {
                string ret;
                using (Profile profile = new Profile(true))
                {
                    profile.DeviceType = "Switch";
                    ret = profile.GetValue(AADS_SWI_ID, SWI_ID_KEY, String.Empty, "None Selected");
                }

                return ret;
            }
            set
            {
                using (Profile profile = new Profile(true))
                {
                    profile.DeviceType = "Switch";
                    profile.WriteValue(AADS_SWI_ID, SWI_ID_KEY, value);
                }
            }
        }

        /// <summary>
        /// Maps the dome choice to device type "Dome" under AADS_DOME_ID. Only instance 1 has one.
        /// </summary>
        public static string ProgIdDome
        {
            get
            {
                string ret;
                using (Profile profile = new Profile(true))
                {
                    profile.DeviceType = "Dome";
                    ret = profile.GetValue(AADS_DOME_ID, DOME_ID_KEY, String.Empty, "None Selected");
                }

                return ret;
            }
            set
            {
                using (Profile profile = new Profile(true))
                {
                    profile.DeviceType = "Dome";
                    profile.WriteValue(AADS_DOME_ID, DOME_ID_KEY, value);
                }
            }
        }

        /// <summary>
        /// Maps the instance-1 video choice to device type "Video" under AADS_VID_ID.
        /// </summary>
        public static string ProgIdVideo
        {
            get
            {
                string ret;
                using (Profile profile = new Profile(true))
                {
                    profile.DeviceType = "Video";
                    ret = profile.GetValue(AADS_VID_ID, VID_ID_KEY, String.Empty, "None Selected");
                }

                return ret;
            }
            set
            {
                using (Profile profile = new Profile(true))
                {
                    profile.DeviceType = "Video";
                    profile.WriteValue(AADS_VID_ID, VID_ID_KEY, value);
                }
            }
        }

        /// <summary>
        /// Maps the instance-1 safety monitor choice to device type "SafetyMonitor" under
        /// AADS_SAFE_ID.
        /// </summary>
        public static string ProgIdSafetyMonitor
        {
            get
            {
                string ret;
                using (Profile profile = new Profile(true))
                {
                    profile.DeviceType = "SafetyMonitor";
                    ret = profile.GetValue(AADS_SAFE_ID, SAFE_ID_KEY, String.Empty, "None Selected");
                }

                return ret;
            }
            set
            {
                using (Profile profile = new Profile(true))
                {
                    profile.DeviceType = "SafetyMonitor";
                    profile.WriteValue(AADS_SAFE_ID, SAFE_ID_KEY, value);
                }
            }
        }



        /// <summary>
        /// Instance-2 properties use the same device type and the same value name as their
        /// instance-1 counterparts. Only the driver ID differs, so pairing an OAS_ constant with an
        /// AADS_ property would read or overwrite the other hub's choice.
        /// </summary>
        public static string ProgIdRotator2
        {
            // For example, with no value yet under OAS_ROT2_ID, this returns "None Selected" even
            // when instance 1 has a rotator stored, because the driver IDs differ.
            get
            {
                string ret;
                using (Profile profile = new Profile(true))
                {
                    profile.DeviceType = "Rotator";
                    ret = profile.GetValue(OAS_ROT2_ID, ROT2_ID_KEY, String.Empty, "None Selected");
                }

                return ret;
            }
            set
            {
                using (Profile profile = new Profile(true))
                {
                    profile.DeviceType = "Rotator";
                    profile.WriteValue(OAS_ROT2_ID, ROT2_ID_KEY, value);
                }
            }
        }

        /// <summary>
        /// Maps the instance-2 focuser choice to device type "Focuser" under OAS_FOC2_ID.
        /// FocuserChoose2_Click and FocuserSetup2_Click read it.
        /// </summary>
        public static string ProgIdFocuser2
        {
            get
            {
                string ret;
                using (Profile profile = new Profile(true))
                {
                    profile.DeviceType = "Focuser";
                    ret = profile.GetValue(OAS_FOC2_ID, FOC2_ID_KEY, String.Empty, "None Selected");
                }

                return ret;
            }
            set
            {
                using (Profile profile = new Profile(true))
                {
                    profile.DeviceType = "Focuser";
                    profile.WriteValue(OAS_FOC2_ID, FOC2_ID_KEY, value);
                }
            }
        }

        /// <summary>
        /// Maps the instance-2 filter wheel choice to device type "FilterWheel" under OAS_FW2_ID.
        /// </summary>
        public static string ProgIdFilterWheel2
        {
            get
            {
                string ret;
                using (Profile profile = new Profile(true))
                {
                    profile.DeviceType = "FilterWheel";
                    ret = profile.GetValue(OAS_FW2_ID, FW2_ID_KEY, String.Empty, "None Selected");
                }

                return ret;
            }
            set
            {
                using (Profile profile = new Profile(true))
                {
                    profile.DeviceType = "FilterWheel";
                    profile.WriteValue(OAS_FW2_ID, FW2_ID_KEY, value);
                }
            }
        }

        /// <summary>
        /// Maps the instance-2 camera choice to device type "Camera" under OAS_CAM2_ID.
        /// </summary>
        public static string ProgIdCamera2
        {
            get
            {
                string ret;
                using (Profile profile = new Profile(true))
                {
                    profile.DeviceType = "Camera";
                    ret = profile.GetValue(OAS_CAM2_ID, CAM2_ID_KEY, String.Empty, "None Selected");
                }

                return ret;
            }
            set
            {
                using (Profile profile = new Profile(true))
                {
                    profile.DeviceType = "Camera";
                    profile.WriteValue(OAS_CAM2_ID, CAM2_ID_KEY, value);
                }
            }
        }

        /// <summary>
        /// Maps the instance-2 switch choice to device type "Switch" under OAS_SWI2_ID.
        /// </summary>
        public static string ProgIdSwitch2
        {
            get
            {
                string ret;
                using (Profile profile = new Profile(true))
                {
                    profile.DeviceType = "Switch";
                    ret = profile.GetValue(OAS_SWI2_ID, SWI2_ID_KEY, String.Empty, "None Selected");
                }

                return ret;
            }
            set
            {
                using (Profile profile = new Profile(true))
                {
                    profile.DeviceType = "Switch";
                    profile.WriteValue(OAS_SWI2_ID, SWI2_ID_KEY, value);
                }
            }
        }

        /// <summary>
        /// Maps the instance-2 video choice to device type "Video" under OAS_VID2_ID.
        /// </summary>
        public static string ProgIdVideo2
        {
            get
            {
                string ret;
                using (Profile profile = new Profile(true))
                {
                    profile.DeviceType = "Video";
                    ret = profile.GetValue(OAS_VID2_ID, VID2_ID_KEY, String.Empty, "None Selected");
                }

                return ret;
            }
            set
            {
                using (Profile profile = new Profile(true))
                {
                    profile.DeviceType = "Video";
                    profile.WriteValue(OAS_VID2_ID, VID2_ID_KEY, value);
                }
            }
        }

        /// <summary>
        /// Maps the instance-2 safety monitor choice to device type "SafetyMonitor" under
        /// OAS_SAFE2_ID.
        /// </summary>
        public static string ProgIdSafetyMonitor2
        {
            get
            {
                string ret;
                using (Profile profile = new Profile(true))
                {
                    profile.DeviceType = "SafetyMonitor";
                    // This value is stored under the SafetyMonitor device type with the instance-2
                    // driver ID. It is the last of the seven instance-2 entries.
                    ret = profile.GetValue(OAS_SAFE2_ID, SAFE2_ID_KEY, String.Empty, "None Selected");
                }

                return ret;
            }
            set
            {
                using (Profile profile = new Profile(true))
                {
                    profile.DeviceType = "SafetyMonitor";
                    profile.WriteValue(OAS_SAFE2_ID, SAFE2_ID_KEY, value);
                }
            }
        }


        /// <summary>
        /// Only ObsChoose_Click writes this. The constructor, ObsChoose_Click and ObsSetup_Click
        /// read it.
        /// </summary>
        public static string ProgIdObservingConditions
        {
            get
            {
                string ret;
                using (Profile profile = new Profile(true))
                {
                    profile.DeviceType = "ObservingConditions";
                    // This is the instance-1 Observing Conditions entry. It comes after the
                    // instance-2 block but belongs to the first identifier group.
                    ret = profile.GetValue(AADS_OBSCON_ID, OBSCON_ID_KEY, String.Empty, "None Selected");
                }

                return ret;
            }
            set
            {
                using (Profile profile = new Profile(true))
                {
                    profile.DeviceType = "ObservingConditions";
                    profile.WriteValue(AADS_OBSCON_ID, OBSCON_ID_KEY, value);
                }
            }
        }
        #endregion



        /// <summary>
        /// This handler is bound to the form's Load event in InitializeComponent. All startup work
        /// happens in the constructor instead.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Bound to the top-level Exit menu item. It closes the form the same way the Close button
        /// does.
        /// </summary>
        private void exitToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void checkForUpdatesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Any exception from the version check is caught here and shown, so it never
                // escapes the menu handler.
                new NewVersionChecker().CheckForNewVersion(Assembly.GetExecutingAssembly(), "MeldaVoServer", true, global::DriverPicker.Properties.Resources.JalrobexLogo);
            }
            catch (Exception ee)
            {
                // The whole exception text is appended after the connection hint, so its type and
                // stack trace are shown as well as its message.
                MessageBox.Show("Error preforming version check. Are you connected to the internet? \n" + ee);
            }
        }

        /// <summary>
        /// The Shown event runs once, the first time the form is displayed, which is after the
        /// constructor and the Load handler.
        /// </summary>
        private void Form1_Shown(object sender, EventArgs e)
        {
            //Hack to bring the form to the front
            this.WindowState = FormWindowState.Minimized;
            // Show between the two state changes keeps the form visible while its state goes from
            // Minimized back to Normal.
            this.Show();
            this.WindowState = FormWindowState.Normal;
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Dispose of resources
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The null check is needed because InitializeComponent never creates components, so
            // the field stays null.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            // base.Dispose(disposing) runs whether disposing is true or false, so the Form's own
            // cleanup happens on both paths.
            base.Dispose(disposing);
        }

        /// <summary>
        /// This sets TopMost = true, which the hide and show steps in the Choose and Setup handlers
        /// depend on. It binds each Choose and Setup button to its handler. The "Choosen ..." label
        /// texts are placeholders that the constructor replaces.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.FocuserInfo = new System.Windows.Forms.Label();
            this.FocuserSetup = new System.Windows.Forms.Button();
            this.FocuserChoose = new System.Windows.Forms.Button();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.HelpBox = new System.Windows.Forms.ToolStripMenuItem();
            this.AboutBox = new System.Windows.Forms.ToolStripMenuItem();
            this.licenseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.checkForUpdatesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.label2 = new System.Windows.Forms.Label();
            this.FilterWheelInfo = new System.Windows.Forms.Label();
            this.FilterWheelSetup = new System.Windows.Forms.Button();
            this.FilterWheelChoose = new System.Windows.Forms.Button();
            this.CameraInfo = new System.Windows.Forms.Label();
            this.CameraSetup = new System.Windows.Forms.Button();
            this.CameraChoose = new System.Windows.Forms.Button();
            this.TelescopeInfo = new System.Windows.Forms.Label();
            this.TelescopeSetup = new System.Windows.Forms.Button();
            this.TelescopeChoose = new System.Windows.Forms.Button();
            this.RotatorInfo = new System.Windows.Forms.Label();
            this.RotatorSetup = new System.Windows.Forms.Button();
            this.RotatorChoose = new System.Windows.Forms.Button();
            this.Closer = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel15 = new System.Windows.Forms.Panel();
            this.ObsInfo = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.ObsSetup = new System.Windows.Forms.Button();
            this.ObsChoose = new System.Windows.Forms.Button();
            this.panel11 = new System.Windows.Forms.Panel();
            this.SafetyInfo = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.SafetySetup = new System.Windows.Forms.Button();
            this.SafetyChoose = new System.Windows.Forms.Button();
            this.panel10 = new System.Windows.Forms.Panel();
            this.VideoInfo = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.VideoSetup = new System.Windows.Forms.Button();
            this.VideoChoose = new System.Windows.Forms.Button();
            this.panel9 = new System.Windows.Forms.Panel();
            this.DomeInfo = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.DomeSetup = new System.Windows.Forms.Button();
            this.DomeChoose = new System.Windows.Forms.Button();
            this.panel8 = new System.Windows.Forms.Panel();
            this.SwitchInfo = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.SwitchSetup = new System.Windows.Forms.Button();
            this.SwitchChoose = new System.Windows.Forms.Button();
            this.panel7 = new System.Windows.Forms.Panel();
            this.label6 = new System.Windows.Forms.Label();
            this.panel6 = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.panel5 = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.ASCOMLogo = new System.Windows.Forms.PictureBox();
            this.JalrobexLogo = new System.Windows.Forms.PictureBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.panel12 = new System.Windows.Forms.Panel();
            this.panel13 = new System.Windows.Forms.Panel();
            this.SafetyMonitorInfo2 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.SafetyMonitorSetup2 = new System.Windows.Forms.Button();
            this.SafetyMonitorChoose2 = new System.Windows.Forms.Button();
            this.panel14 = new System.Windows.Forms.Panel();
            this.VideoInfo2 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.VideoSetup2 = new System.Windows.Forms.Button();
            this.VideoChoose2 = new System.Windows.Forms.Button();
            this.panel16 = new System.Windows.Forms.Panel();
            this.SwitchInfo2 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.SwitchSetup2 = new System.Windows.Forms.Button();
            this.SwitchChoose2 = new System.Windows.Forms.Button();
            this.panel17 = new System.Windows.Forms.Panel();
            this.RotatorInfo2 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.RotatorSetup2 = new System.Windows.Forms.Button();
            this.RotatorChoose2 = new System.Windows.Forms.Button();
            this.panel18 = new System.Windows.Forms.Panel();
            this.FilterWheelInfo2 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.FilterWheelSetup2 = new System.Windows.Forms.Button();
            this.FilterWheelChoose2 = new System.Windows.Forms.Button();
            this.panel19 = new System.Windows.Forms.Panel();
            this.FocuserInfo2 = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.FocuserSetup2 = new System.Windows.Forms.Button();
            this.FocuserChoose2 = new System.Windows.Forms.Button();
            this.panel20 = new System.Windows.Forms.Panel();
            this.CameraInfo2 = new System.Windows.Forms.Label();
            this.label26 = new System.Windows.Forms.Label();
            this.CameraSetup2 = new System.Windows.Forms.Button();
            this.CameraChoose2 = new System.Windows.Forms.Button();
            this.label29 = new System.Windows.Forms.Label();
            this.menuStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel15.SuspendLayout();
            this.panel11.SuspendLayout();
            this.panel10.SuspendLayout();
            this.panel9.SuspendLayout();
            this.panel8.SuspendLayout();
            this.panel7.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ASCOMLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.JalrobexLogo)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.panel12.SuspendLayout();
            this.panel13.SuspendLayout();
            this.panel14.SuspendLayout();
            this.panel16.SuspendLayout();
            this.panel17.SuspendLayout();
            this.panel18.SuspendLayout();
            this.panel19.SuspendLayout();
            this.panel20.SuspendLayout();
            this.SuspendLayout();
            // 
            // FocuserInfo
            // 
            this.FocuserInfo.AutoSize = true;
            this.FocuserInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FocuserInfo.Location = new System.Drawing.Point(242, 9);
            this.FocuserInfo.Name = "FocuserInfo";
            this.FocuserInfo.Size = new System.Drawing.Size(104, 13);
            this.FocuserInfo.TabIndex = 3;
            this.FocuserInfo.Text = "Choosen Focuser";
            // 
            // FocuserSetup
            // 
            this.FocuserSetup.Location = new System.Drawing.Point(161, 3);
            this.FocuserSetup.Name = "FocuserSetup";
            this.FocuserSetup.Size = new System.Drawing.Size(75, 23);
            this.FocuserSetup.TabIndex = 2;
            this.FocuserSetup.Text = "Setup";
            this.FocuserSetup.UseVisualStyleBackColor = true;
            this.FocuserSetup.Click += new System.EventHandler(this.FocuserSetup_Click);
            // 
            // FocuserChoose
            // 
            this.FocuserChoose.Location = new System.Drawing.Point(80, 2);
            this.FocuserChoose.Name = "FocuserChoose";
            this.FocuserChoose.Size = new System.Drawing.Size(75, 23);
            this.FocuserChoose.TabIndex = 0;
            this.FocuserChoose.Text = "Choose";
            this.FocuserChoose.UseVisualStyleBackColor = true;
            this.FocuserChoose.Click += new System.EventHandler(this.FocuserChoose_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpToolStripMenuItem,
            this.exitToolStripMenuItem1});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(573, 24);
            this.menuStrip1.TabIndex = 2;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.HelpBox,
            this.AboutBox,
            this.licenseToolStripMenuItem,
            this.checkForUpdatesToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.helpToolStripMenuItem.Text = "Help";
            this.helpToolStripMenuItem.Click += new System.EventHandler(this.helpToolStripMenuItem_Click);
            // 
            // HelpBox
            // 
            this.HelpBox.Name = "HelpBox";
            this.HelpBox.Size = new System.Drawing.Size(173, 22);
            this.HelpBox.Text = "Help";
            this.HelpBox.Click += new System.EventHandler(this.HelpBox_Click);
            // 
            // AboutBox
            // 
            this.AboutBox.Name = "AboutBox";
            this.AboutBox.Size = new System.Drawing.Size(173, 22);
            this.AboutBox.Text = "About";
            this.AboutBox.Click += new System.EventHandler(this.AboutBox_Click);
            // 
            // licenseToolStripMenuItem
            // 
            this.licenseToolStripMenuItem.Name = "licenseToolStripMenuItem";
            this.licenseToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.licenseToolStripMenuItem.Text = "License";
            // 
            // checkForUpdatesToolStripMenuItem
            // 
            this.checkForUpdatesToolStripMenuItem.Name = "checkForUpdatesToolStripMenuItem";
            this.checkForUpdatesToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.checkForUpdatesToolStripMenuItem.Text = "Check For Updates";
            this.checkForUpdatesToolStripMenuItem.Click += new System.EventHandler(this.checkForUpdatesToolStripMenuItem_Click);
            // 
            // exitToolStripMenuItem1
            // 
            this.exitToolStripMenuItem1.Name = "exitToolStripMenuItem1";
            this.exitToolStripMenuItem1.Size = new System.Drawing.Size(37, 20);
            this.exitToolStripMenuItem1.Text = "Exit";
            this.exitToolStripMenuItem1.Click += new System.EventHandler(this.exitToolStripMenuItem1_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.label2.Location = new System.Drawing.Point(17, 5);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(316, 17);
            this.label2.TabIndex = 4;
            this.label2.Text = "Do not choose Jalrobex ASCOM Server here.";
            // 
            // FilterWheelInfo
            // 
            this.FilterWheelInfo.AutoSize = true;
            this.FilterWheelInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FilterWheelInfo.Location = new System.Drawing.Point(242, 9);
            this.FilterWheelInfo.Name = "FilterWheelInfo";
            this.FilterWheelInfo.Size = new System.Drawing.Size(126, 13);
            this.FilterWheelInfo.TabIndex = 3;
            this.FilterWheelInfo.Text = "Choosen Filter Wheel";
            // 
            // FilterWheelSetup
            // 
            this.FilterWheelSetup.Location = new System.Drawing.Point(161, 3);
            this.FilterWheelSetup.Name = "FilterWheelSetup";
            this.FilterWheelSetup.Size = new System.Drawing.Size(75, 23);
            this.FilterWheelSetup.TabIndex = 2;
            this.FilterWheelSetup.Text = "Setup";
            this.FilterWheelSetup.UseVisualStyleBackColor = true;
            this.FilterWheelSetup.Click += new System.EventHandler(this.FilterWheelSetup_Click);
            // 
            // FilterWheelChoose
            // 
            this.FilterWheelChoose.Location = new System.Drawing.Point(80, 3);
            this.FilterWheelChoose.Name = "FilterWheelChoose";
            this.FilterWheelChoose.Size = new System.Drawing.Size(75, 23);
            this.FilterWheelChoose.TabIndex = 0;
            this.FilterWheelChoose.Text = "Choose";
            this.FilterWheelChoose.UseVisualStyleBackColor = true;
            this.FilterWheelChoose.Click += new System.EventHandler(this.FilterWheelChoose_Click);
            // 
            // CameraInfo
            // 
            this.CameraInfo.AutoSize = true;
            this.CameraInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CameraInfo.Location = new System.Drawing.Point(242, 9);
            this.CameraInfo.Name = "CameraInfo";
            this.CameraInfo.Size = new System.Drawing.Size(102, 13);
            this.CameraInfo.TabIndex = 3;
            this.CameraInfo.Text = "Choosen Camera";
            // 
            // CameraSetup
            // 
            this.CameraSetup.Location = new System.Drawing.Point(161, 3);
            this.CameraSetup.Name = "CameraSetup";
            this.CameraSetup.Size = new System.Drawing.Size(75, 23);
            this.CameraSetup.TabIndex = 2;
            this.CameraSetup.Text = "Setup";
            this.CameraSetup.UseVisualStyleBackColor = true;
            this.CameraSetup.Click += new System.EventHandler(this.CameraSetup_Click);
            // 
            // CameraChoose
            // 
            this.CameraChoose.Location = new System.Drawing.Point(80, 3);
            this.CameraChoose.Name = "CameraChoose";
            this.CameraChoose.Size = new System.Drawing.Size(75, 23);
            this.CameraChoose.TabIndex = 0;
            this.CameraChoose.Text = "Choose";
            this.CameraChoose.UseVisualStyleBackColor = true;
            this.CameraChoose.Click += new System.EventHandler(this.CameraChoose_Click);
            // 
            // TelescopeInfo
            // 
            this.TelescopeInfo.AutoSize = true;
            this.TelescopeInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TelescopeInfo.Location = new System.Drawing.Point(242, 9);
            this.TelescopeInfo.Name = "TelescopeInfo";
            this.TelescopeInfo.Size = new System.Drawing.Size(116, 13);
            this.TelescopeInfo.TabIndex = 3;
            this.TelescopeInfo.Text = "Choosen Telescope";
            // 
            // TelescopeSetup
            // 
            this.TelescopeSetup.Location = new System.Drawing.Point(161, 3);
            this.TelescopeSetup.Name = "TelescopeSetup";
            this.TelescopeSetup.Size = new System.Drawing.Size(75, 23);
            this.TelescopeSetup.TabIndex = 2;
            this.TelescopeSetup.Text = "Setup";
            this.TelescopeSetup.UseVisualStyleBackColor = true;
            this.TelescopeSetup.Click += new System.EventHandler(this.TelescopeSetup_Click);
            // 
            // TelescopeChoose
            // 
            this.TelescopeChoose.Location = new System.Drawing.Point(80, 3);
            this.TelescopeChoose.Name = "TelescopeChoose";
            this.TelescopeChoose.Size = new System.Drawing.Size(75, 23);
            this.TelescopeChoose.TabIndex = 0;
            this.TelescopeChoose.Text = "Choose";
            this.TelescopeChoose.UseVisualStyleBackColor = true;
            this.TelescopeChoose.Click += new System.EventHandler(this.TelescopeChoose_Click);
            // 
            // RotatorInfo
            // 
            this.RotatorInfo.AutoSize = true;
            this.RotatorInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.RotatorInfo.Location = new System.Drawing.Point(242, 9);
            this.RotatorInfo.Name = "RotatorInfo";
            this.RotatorInfo.Size = new System.Drawing.Size(101, 13);
            this.RotatorInfo.TabIndex = 3;
            this.RotatorInfo.Text = "Choosen Rotator";
            // 
            // RotatorSetup
            // 
            this.RotatorSetup.Location = new System.Drawing.Point(161, 3);
            this.RotatorSetup.Name = "RotatorSetup";
            this.RotatorSetup.Size = new System.Drawing.Size(75, 23);
            this.RotatorSetup.TabIndex = 2;
            this.RotatorSetup.Text = "Setup";
            this.RotatorSetup.UseVisualStyleBackColor = true;
            this.RotatorSetup.Click += new System.EventHandler(this.RotatorSetup_Click);
            // 
            // RotatorChoose
            // 
            this.RotatorChoose.Location = new System.Drawing.Point(80, 3);
            this.RotatorChoose.Name = "RotatorChoose";
            this.RotatorChoose.Size = new System.Drawing.Size(75, 23);
            this.RotatorChoose.TabIndex = 0;
            this.RotatorChoose.Text = "Choose";
            this.RotatorChoose.UseVisualStyleBackColor = true;
            this.RotatorChoose.Click += new System.EventHandler(this.RotatorChoose_Click);
            // 
            // Closer
            // 
            this.Closer.Location = new System.Drawing.Point(493, 519);
            this.Closer.Name = "Closer";
            this.Closer.Size = new System.Drawing.Size(75, 23);
            this.Closer.TabIndex = 9;
            this.Closer.Text = "Close";
            this.Closer.UseVisualStyleBackColor = true;
            this.Closer.Click += new System.EventHandler(this.Close_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panel15);
            this.panel1.Controls.Add(this.panel11);
            this.panel1.Controls.Add(this.panel10);
            this.panel1.Controls.Add(this.panel9);
            this.panel1.Controls.Add(this.panel8);
            this.panel1.Controls.Add(this.panel7);
            this.panel1.Controls.Add(this.panel6);
            this.panel1.Controls.Add(this.panel5);
            this.panel1.Controls.Add(this.panel4);
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Location = new System.Drawing.Point(2, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(550, 394);
            this.panel1.TabIndex = 12;
            // 
            // panel15
            // 
            this.panel15.Controls.Add(this.ObsInfo);
            this.panel15.Controls.Add(this.label11);
            this.panel15.Controls.Add(this.ObsSetup);
            this.panel15.Controls.Add(this.ObsChoose);
            this.panel15.Location = new System.Drawing.Point(4, 353);
            this.panel15.Name = "panel15";
            this.panel15.Size = new System.Drawing.Size(544, 32);
            this.panel15.TabIndex = 12;
            // 
            // ObsInfo
            // 
            this.ObsInfo.AutoSize = true;
            this.ObsInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ObsInfo.Location = new System.Drawing.Point(242, 9);
            this.ObsInfo.Name = "ObsInfo";
            this.ObsInfo.Size = new System.Drawing.Size(108, 13);
            this.ObsInfo.TabIndex = 3;
            this.ObsInfo.Text = "Choosen Obs Con";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(2, 8);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(57, 13);
            this.label11.TabIndex = 0;
            this.label11.Text = "Obs Cond:";
            // 
            // ObsSetup
            // 
            this.ObsSetup.Location = new System.Drawing.Point(161, 3);
            this.ObsSetup.Name = "ObsSetup";
            this.ObsSetup.Size = new System.Drawing.Size(75, 23);
            this.ObsSetup.TabIndex = 2;
            this.ObsSetup.Text = "Setup";
            this.ObsSetup.UseVisualStyleBackColor = true;
            this.ObsSetup.Click += new System.EventHandler(this.ObsSetup_Click);
            // 
            // ObsChoose
            // 
            this.ObsChoose.Location = new System.Drawing.Point(80, 3);
            this.ObsChoose.Name = "ObsChoose";
            this.ObsChoose.Size = new System.Drawing.Size(75, 23);
            this.ObsChoose.TabIndex = 0;
            this.ObsChoose.Text = "Choose";
            this.ObsChoose.UseVisualStyleBackColor = true;
            this.ObsChoose.Click += new System.EventHandler(this.ObsChoose_Click);
            // 
            // panel11
            // 
            this.panel11.Controls.Add(this.SafetyInfo);
            this.panel11.Controls.Add(this.label14);
            this.panel11.Controls.Add(this.SafetySetup);
            this.panel11.Controls.Add(this.SafetyChoose);
            this.panel11.Location = new System.Drawing.Point(4, 317);
            this.panel11.Name = "panel11";
            this.panel11.Size = new System.Drawing.Size(544, 32);
            this.panel11.TabIndex = 11;
            // 
            // SafetyInfo
            // 
            this.SafetyInfo.AutoSize = true;
            this.SafetyInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SafetyInfo.Location = new System.Drawing.Point(242, 9);
            this.SafetyInfo.Name = "SafetyInfo";
            this.SafetyInfo.Size = new System.Drawing.Size(142, 13);
            this.SafetyInfo.TabIndex = 3;
            this.SafetyInfo.Text = "Choosen Safety Monitor";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(2, 8);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(78, 13);
            this.label14.TabIndex = 0;
            this.label14.Text = "Safety Monitor:";
            // 
            // SafetySetup
            // 
            this.SafetySetup.Location = new System.Drawing.Point(161, 3);
            this.SafetySetup.Name = "SafetySetup";
            this.SafetySetup.Size = new System.Drawing.Size(75, 23);
            this.SafetySetup.TabIndex = 2;
            this.SafetySetup.Text = "Setup";
            this.SafetySetup.UseVisualStyleBackColor = true;
            this.SafetySetup.Click += new System.EventHandler(this.SafetySetup_Click);
            // 
            // SafetyChoose
            // 
            this.SafetyChoose.Location = new System.Drawing.Point(80, 3);
            this.SafetyChoose.Name = "SafetyChoose";
            this.SafetyChoose.Size = new System.Drawing.Size(75, 23);
            this.SafetyChoose.TabIndex = 0;
            this.SafetyChoose.Text = "Choose";
            this.SafetyChoose.UseVisualStyleBackColor = true;
            this.SafetyChoose.Click += new System.EventHandler(this.SafetyChoose_Click);
            // 
            // panel10
            // 
            this.panel10.Controls.Add(this.VideoInfo);
            this.panel10.Controls.Add(this.label12);
            this.panel10.Controls.Add(this.VideoSetup);
            this.panel10.Controls.Add(this.VideoChoose);
            this.panel10.Location = new System.Drawing.Point(4, 281);
            this.panel10.Name = "panel10";
            this.panel10.Size = new System.Drawing.Size(544, 32);
            this.panel10.TabIndex = 13;
            // 
            // VideoInfo
            // 
            this.VideoInfo.AutoSize = true;
            this.VideoInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.VideoInfo.Location = new System.Drawing.Point(242, 9);
            this.VideoInfo.Name = "VideoInfo";
            this.VideoInfo.Size = new System.Drawing.Size(92, 13);
            this.VideoInfo.TabIndex = 3;
            this.VideoInfo.Text = "Choosen Video";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(2, 8);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(37, 13);
            this.label12.TabIndex = 0;
            this.label12.Text = "Video:";
            // 
            // VideoSetup
            // 
            this.VideoSetup.Location = new System.Drawing.Point(161, 3);
            this.VideoSetup.Name = "VideoSetup";
            this.VideoSetup.Size = new System.Drawing.Size(75, 23);
            this.VideoSetup.TabIndex = 2;
            this.VideoSetup.Text = "Setup";
            this.VideoSetup.UseVisualStyleBackColor = true;
            this.VideoSetup.Click += new System.EventHandler(this.VideoSetup_Click);
            // 
            // VideoChoose
            // 
            this.VideoChoose.Location = new System.Drawing.Point(80, 3);
            this.VideoChoose.Name = "VideoChoose";
            this.VideoChoose.Size = new System.Drawing.Size(75, 23);
            this.VideoChoose.TabIndex = 0;
            this.VideoChoose.Text = "Choose";
            this.VideoChoose.UseVisualStyleBackColor = true;
            this.VideoChoose.Click += new System.EventHandler(this.VideoChoose_Click);
            // 
            // panel9
            // 
            this.panel9.Controls.Add(this.DomeInfo);
            this.panel9.Controls.Add(this.label10);
            this.panel9.Controls.Add(this.DomeSetup);
            this.panel9.Controls.Add(this.DomeChoose);
            this.panel9.Location = new System.Drawing.Point(3, 246);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(544, 32);
            this.panel9.TabIndex = 12;
            // 
            // DomeInfo
            // 
            this.DomeInfo.AutoSize = true;
            this.DomeInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DomeInfo.Location = new System.Drawing.Point(242, 9);
            this.DomeInfo.Name = "DomeInfo";
            this.DomeInfo.Size = new System.Drawing.Size(92, 13);
            this.DomeInfo.TabIndex = 3;
            this.DomeInfo.Text = "Choosen Dome";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(3, 8);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(38, 13);
            this.label10.TabIndex = 0;
            this.label10.Text = "Dome:";
            // 
            // DomeSetup
            // 
            this.DomeSetup.Location = new System.Drawing.Point(161, 3);
            this.DomeSetup.Name = "DomeSetup";
            this.DomeSetup.Size = new System.Drawing.Size(75, 23);
            this.DomeSetup.TabIndex = 2;
            this.DomeSetup.Text = "Setup";
            this.DomeSetup.UseVisualStyleBackColor = true;
            this.DomeSetup.Click += new System.EventHandler(this.DomeSetup_Click);
            // 
            // DomeChoose
            // 
            this.DomeChoose.Location = new System.Drawing.Point(80, 3);
            this.DomeChoose.Name = "DomeChoose";
            this.DomeChoose.Size = new System.Drawing.Size(75, 23);
            this.DomeChoose.TabIndex = 0;
            this.DomeChoose.Text = "Choose";
            this.DomeChoose.UseVisualStyleBackColor = true;
            this.DomeChoose.Click += new System.EventHandler(this.DomeChoose_Click);
            // 
            // panel8
            // 
            this.panel8.Controls.Add(this.SwitchInfo);
            this.panel8.Controls.Add(this.label8);
            this.panel8.Controls.Add(this.SwitchSetup);
            this.panel8.Controls.Add(this.SwitchChoose);
            this.panel8.Location = new System.Drawing.Point(3, 211);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(544, 32);
            this.panel8.TabIndex = 11;
            // 
            // SwitchInfo
            // 
            this.SwitchInfo.AutoSize = true;
            this.SwitchInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SwitchInfo.Location = new System.Drawing.Point(242, 9);
            this.SwitchInfo.Name = "SwitchInfo";
            this.SwitchInfo.Size = new System.Drawing.Size(97, 13);
            this.SwitchInfo.TabIndex = 3;
            this.SwitchInfo.Text = "Choosen Switch";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(3, 8);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(42, 13);
            this.label8.TabIndex = 0;
            this.label8.Text = "Switch:";
            // 
            // SwitchSetup
            // 
            this.SwitchSetup.Location = new System.Drawing.Point(161, 3);
            this.SwitchSetup.Name = "SwitchSetup";
            this.SwitchSetup.Size = new System.Drawing.Size(75, 23);
            this.SwitchSetup.TabIndex = 2;
            this.SwitchSetup.Text = "Setup";
            this.SwitchSetup.UseVisualStyleBackColor = true;
            this.SwitchSetup.Click += new System.EventHandler(this.SwitchSetup_Click);
            // 
            // SwitchChoose
            // 
            this.SwitchChoose.Location = new System.Drawing.Point(80, 3);
            this.SwitchChoose.Name = "SwitchChoose";
            this.SwitchChoose.Size = new System.Drawing.Size(75, 23);
            this.SwitchChoose.TabIndex = 0;
            this.SwitchChoose.Text = "Choose";
            this.SwitchChoose.UseVisualStyleBackColor = true;
            this.SwitchChoose.Click += new System.EventHandler(this.SwitchChoose_Click);
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.RotatorInfo);
            this.panel7.Controls.Add(this.label6);
            this.panel7.Controls.Add(this.RotatorSetup);
            this.panel7.Controls.Add(this.RotatorChoose);
            this.panel7.Location = new System.Drawing.Point(3, 176);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(544, 32);
            this.panel7.TabIndex = 10;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(3, 8);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(45, 13);
            this.label6.TabIndex = 0;
            this.label6.Text = "Rotator:";
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.FilterWheelInfo);
            this.panel6.Controls.Add(this.label5);
            this.panel6.Controls.Add(this.FilterWheelSetup);
            this.panel6.Controls.Add(this.FilterWheelChoose);
            this.panel6.Location = new System.Drawing.Point(3, 141);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(544, 31);
            this.panel6.TabIndex = 9;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(3, 8);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(66, 13);
            this.label5.TabIndex = 0;
            this.label5.Text = "Filter Wheel:";
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.FocuserInfo);
            this.panel5.Controls.Add(this.label4);
            this.panel5.Controls.Add(this.FocuserSetup);
            this.panel5.Controls.Add(this.FocuserChoose);
            this.panel5.Location = new System.Drawing.Point(3, 107);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(544, 30);
            this.panel5.TabIndex = 8;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(3, 8);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(48, 13);
            this.label4.TabIndex = 0;
            this.label4.Text = "Focuser:";
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.CameraInfo);
            this.panel4.Controls.Add(this.label3);
            this.panel4.Controls.Add(this.CameraSetup);
            this.panel4.Controls.Add(this.CameraChoose);
            this.panel4.Location = new System.Drawing.Point(3, 73);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(544, 30);
            this.panel4.TabIndex = 7;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 8);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(46, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "Camera:";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.TelescopeInfo);
            this.panel3.Controls.Add(this.label1);
            this.panel3.Controls.Add(this.TelescopeSetup);
            this.panel3.Controls.Add(this.TelescopeChoose);
            this.panel3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.panel3.Location = new System.Drawing.Point(3, 40);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(544, 30);
            this.panel3.TabIndex = 6;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(60, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Telescope:";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.ASCOMLogo);
            this.panel2.Controls.Add(this.JalrobexLogo);
            this.panel2.Location = new System.Drawing.Point(6, 22);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(562, 52);
            this.panel2.TabIndex = 13;
            // 
            // ASCOMLogo
            // 
            this.ASCOMLogo.Image = global::DriverPicker.Properties.Resources.ASCOM;
            this.ASCOMLogo.Location = new System.Drawing.Point(525, 3);
            this.ASCOMLogo.Name = "ASCOMLogo";
            this.ASCOMLogo.Size = new System.Drawing.Size(37, 45);
            this.ASCOMLogo.TabIndex = 11;
            this.ASCOMLogo.TabStop = false;
            this.ASCOMLogo.Click += new System.EventHandler(this.ASCOMLogo_Click);
            // 
            // JalrobexLogo
            // 
            this.JalrobexLogo.Image = global::DriverPicker.Properties.Resources.Jalrobex_Logo_medium_png1;
            this.JalrobexLogo.Location = new System.Drawing.Point(6, 3);
            this.JalrobexLogo.Name = "JalrobexLogo";
            this.JalrobexLogo.Size = new System.Drawing.Size(152, 45);
            this.JalrobexLogo.TabIndex = 10;
            this.JalrobexLogo.TabStop = false;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Location = new System.Drawing.Point(6, 80);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(562, 433);
            this.tabControl1.TabIndex = 14;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.panel1);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(554, 407);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Server 1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.panel12);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(554, 407);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Server 2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // panel12
            // 
            this.panel12.Controls.Add(this.panel13);
            this.panel12.Controls.Add(this.panel14);
            this.panel12.Controls.Add(this.panel16);
            this.panel12.Controls.Add(this.panel17);
            this.panel12.Controls.Add(this.panel18);
            this.panel12.Controls.Add(this.panel19);
            this.panel12.Controls.Add(this.panel20);
            this.panel12.Controls.Add(this.label29);
            this.panel12.Location = new System.Drawing.Point(2, 3);
            this.panel12.Name = "panel12";
            this.panel12.Size = new System.Drawing.Size(550, 356);
            this.panel12.TabIndex = 15;
            // 
            // panel13
            // 
            this.panel13.Controls.Add(this.SafetyMonitorInfo2);
            this.panel13.Controls.Add(this.label9);
            this.panel13.Controls.Add(this.SafetyMonitorSetup2);
            this.panel13.Controls.Add(this.SafetyMonitorChoose2);
            this.panel13.Location = new System.Drawing.Point(4, 250);
            this.panel13.Name = "panel13";
            this.panel13.Size = new System.Drawing.Size(544, 32);
            this.panel13.TabIndex = 11;
            // 
            // SafetyMonitorInfo2
            // 
            this.SafetyMonitorInfo2.AutoSize = true;
            this.SafetyMonitorInfo2.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SafetyMonitorInfo2.Location = new System.Drawing.Point(250, 9);
            this.SafetyMonitorInfo2.Name = "SafetyMonitorInfo2";
            this.SafetyMonitorInfo2.Size = new System.Drawing.Size(142, 13);
            this.SafetyMonitorInfo2.TabIndex = 3;
            this.SafetyMonitorInfo2.Text = "Choosen Safety Monitor";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(2, 8);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(87, 13);
            this.label9.TabIndex = 0;
            this.label9.Text = "Safety Monitor 2:";
            // 
            // SafetyMonitorSetup2
            // 
            this.SafetyMonitorSetup2.Location = new System.Drawing.Point(169, 3);
            this.SafetyMonitorSetup2.Name = "SafetyMonitorSetup2";
            this.SafetyMonitorSetup2.Size = new System.Drawing.Size(75, 23);
            this.SafetyMonitorSetup2.TabIndex = 2;
            this.SafetyMonitorSetup2.Text = "Setup";
            this.SafetyMonitorSetup2.UseVisualStyleBackColor = true;
            this.SafetyMonitorSetup2.Click += new System.EventHandler(this.SafetyMonitorSetup2_Click);
            // 
            // SafetyMonitorChoose2
            // 
            this.SafetyMonitorChoose2.Location = new System.Drawing.Point(88, 3);
            this.SafetyMonitorChoose2.Name = "SafetyMonitorChoose2";
            this.SafetyMonitorChoose2.Size = new System.Drawing.Size(75, 23);
            this.SafetyMonitorChoose2.TabIndex = 0;
            this.SafetyMonitorChoose2.Text = "Choose";
            this.SafetyMonitorChoose2.UseVisualStyleBackColor = true;
            this.SafetyMonitorChoose2.Click += new System.EventHandler(this.SafetyMonitorChoose2_Click);
            // 
            // panel14
            // 
            this.panel14.Controls.Add(this.VideoInfo2);
            this.panel14.Controls.Add(this.label13);
            this.panel14.Controls.Add(this.VideoSetup2);
            this.panel14.Controls.Add(this.VideoChoose2);
            this.panel14.Location = new System.Drawing.Point(4, 214);
            this.panel14.Name = "panel14";
            this.panel14.Size = new System.Drawing.Size(544, 32);
            this.panel14.TabIndex = 13;
            // 
            // VideoInfo2
            // 
            this.VideoInfo2.AutoSize = true;
            this.VideoInfo2.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.VideoInfo2.Location = new System.Drawing.Point(250, 9);
            this.VideoInfo2.Name = "VideoInfo2";
            this.VideoInfo2.Size = new System.Drawing.Size(92, 13);
            this.VideoInfo2.TabIndex = 3;
            this.VideoInfo2.Text = "Choosen Video";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(2, 8);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(46, 13);
            this.label13.TabIndex = 0;
            this.label13.Text = "Video 2:";
            // 
            // VideoSetup2
            // 
            this.VideoSetup2.Location = new System.Drawing.Point(169, 3);
            this.VideoSetup2.Name = "VideoSetup2";
            this.VideoSetup2.Size = new System.Drawing.Size(75, 23);
            this.VideoSetup2.TabIndex = 2;
            this.VideoSetup2.Text = "Setup";
            this.VideoSetup2.UseVisualStyleBackColor = true;
            this.VideoSetup2.Click += new System.EventHandler(this.VideoSetup2_Click);
            // 
            // VideoChoose2
            // 
            this.VideoChoose2.Location = new System.Drawing.Point(88, 3);
            this.VideoChoose2.Name = "VideoChoose2";
            this.VideoChoose2.Size = new System.Drawing.Size(75, 23);
            this.VideoChoose2.TabIndex = 0;
            this.VideoChoose2.Text = "Choose";
            this.VideoChoose2.UseVisualStyleBackColor = true;
            this.VideoChoose2.Click += new System.EventHandler(this.VideoChoose2_Click);
            // 
            // panel16
            // 
            this.panel16.Controls.Add(this.SwitchInfo2);
            this.panel16.Controls.Add(this.label18);
            this.panel16.Controls.Add(this.SwitchSetup2);
            this.panel16.Controls.Add(this.SwitchChoose2);
            this.panel16.Location = new System.Drawing.Point(3, 178);
            this.panel16.Name = "panel16";
            this.panel16.Size = new System.Drawing.Size(544, 32);
            this.panel16.TabIndex = 11;
            // 
            // SwitchInfo2
            // 
            this.SwitchInfo2.AutoSize = true;
            this.SwitchInfo2.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SwitchInfo2.Location = new System.Drawing.Point(251, 9);
            this.SwitchInfo2.Name = "SwitchInfo2";
            this.SwitchInfo2.Size = new System.Drawing.Size(97, 13);
            this.SwitchInfo2.TabIndex = 3;
            this.SwitchInfo2.Text = "Choosen Switch";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(3, 8);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(51, 13);
            this.label18.TabIndex = 0;
            this.label18.Text = "Switch 2:";
            // 
            // SwitchSetup2
            // 
            this.SwitchSetup2.Location = new System.Drawing.Point(170, 3);
            this.SwitchSetup2.Name = "SwitchSetup2";
            this.SwitchSetup2.Size = new System.Drawing.Size(75, 23);
            this.SwitchSetup2.TabIndex = 2;
            this.SwitchSetup2.Text = "Setup";
            this.SwitchSetup2.UseVisualStyleBackColor = true;
            this.SwitchSetup2.Click += new System.EventHandler(this.SwitchSetup2_Click);
            // 
            // SwitchChoose2
            // 
            this.SwitchChoose2.Location = new System.Drawing.Point(89, 3);
            this.SwitchChoose2.Name = "SwitchChoose2";
            this.SwitchChoose2.Size = new System.Drawing.Size(75, 23);
            this.SwitchChoose2.TabIndex = 0;
            this.SwitchChoose2.Text = "Choose";
            this.SwitchChoose2.UseVisualStyleBackColor = true;
            this.SwitchChoose2.Click += new System.EventHandler(this.SwitchChoose2_Click);
            // 
            // panel17
            // 
            this.panel17.Controls.Add(this.RotatorInfo2);
            this.panel17.Controls.Add(this.label20);
            this.panel17.Controls.Add(this.RotatorSetup2);
            this.panel17.Controls.Add(this.RotatorChoose2);
            this.panel17.Location = new System.Drawing.Point(3, 143);
            this.panel17.Name = "panel17";
            this.panel17.Size = new System.Drawing.Size(544, 32);
            this.panel17.TabIndex = 10;
            // 
            // RotatorInfo2
            // 
            this.RotatorInfo2.AutoSize = true;
            this.RotatorInfo2.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.RotatorInfo2.Location = new System.Drawing.Point(251, 9);
            this.RotatorInfo2.Name = "RotatorInfo2";
            this.RotatorInfo2.Size = new System.Drawing.Size(101, 13);
            this.RotatorInfo2.TabIndex = 3;
            this.RotatorInfo2.Text = "Choosen Rotator";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(3, 8);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(54, 13);
            this.label20.TabIndex = 0;
            this.label20.Text = "Rotator 2:";
            // 
            // RotatorSetup2
            // 
            this.RotatorSetup2.Location = new System.Drawing.Point(170, 3);
            this.RotatorSetup2.Name = "RotatorSetup2";
            this.RotatorSetup2.Size = new System.Drawing.Size(75, 23);
            this.RotatorSetup2.TabIndex = 2;
            this.RotatorSetup2.Text = "Setup";
            this.RotatorSetup2.UseVisualStyleBackColor = true;
            this.RotatorSetup2.Click += new System.EventHandler(this.RotatorSetup2_Click);
            // 
            // RotatorChoose2
            // 
            this.RotatorChoose2.Location = new System.Drawing.Point(89, 3);
            this.RotatorChoose2.Name = "RotatorChoose2";
            this.RotatorChoose2.Size = new System.Drawing.Size(75, 23);
            this.RotatorChoose2.TabIndex = 0;
            this.RotatorChoose2.Text = "Choose";
            this.RotatorChoose2.UseVisualStyleBackColor = true;
            this.RotatorChoose2.Click += new System.EventHandler(this.RotatorChoose2_Click);
            // 
            // panel18
            // 
            this.panel18.Controls.Add(this.FilterWheelInfo2);
            this.panel18.Controls.Add(this.label22);
            this.panel18.Controls.Add(this.FilterWheelSetup2);
            this.panel18.Controls.Add(this.FilterWheelChoose2);
            this.panel18.Location = new System.Drawing.Point(3, 108);
            this.panel18.Name = "panel18";
            this.panel18.Size = new System.Drawing.Size(544, 31);
            this.panel18.TabIndex = 9;
            // 
            // FilterWheelInfo2
            // 
            this.FilterWheelInfo2.AutoSize = true;
            this.FilterWheelInfo2.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FilterWheelInfo2.Location = new System.Drawing.Point(251, 9);
            this.FilterWheelInfo2.Name = "FilterWheelInfo2";
            this.FilterWheelInfo2.Size = new System.Drawing.Size(126, 13);
            this.FilterWheelInfo2.TabIndex = 3;
            this.FilterWheelInfo2.Text = "Choosen Filter Wheel";
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(3, 8);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(75, 13);
            this.label22.TabIndex = 0;
            this.label22.Text = "Filter Wheel 2:";
            // 
            // FilterWheelSetup2
            // 
            this.FilterWheelSetup2.Location = new System.Drawing.Point(170, 3);
            this.FilterWheelSetup2.Name = "FilterWheelSetup2";
            this.FilterWheelSetup2.Size = new System.Drawing.Size(75, 23);
            this.FilterWheelSetup2.TabIndex = 2;
            this.FilterWheelSetup2.Text = "Setup";
            this.FilterWheelSetup2.UseVisualStyleBackColor = true;
            this.FilterWheelSetup2.Click += new System.EventHandler(this.FilterWheelSetup2_Click);
            // 
            // FilterWheelChoose2
            // 
            this.FilterWheelChoose2.Location = new System.Drawing.Point(89, 3);
            this.FilterWheelChoose2.Name = "FilterWheelChoose2";
            this.FilterWheelChoose2.Size = new System.Drawing.Size(75, 23);
            this.FilterWheelChoose2.TabIndex = 0;
            this.FilterWheelChoose2.Text = "Choose";
            this.FilterWheelChoose2.UseVisualStyleBackColor = true;
            this.FilterWheelChoose2.Click += new System.EventHandler(this.FilterWheelChoose2_Click);
            // 
            // panel19
            // 
            this.panel19.Controls.Add(this.FocuserInfo2);
            this.panel19.Controls.Add(this.label24);
            this.panel19.Controls.Add(this.FocuserSetup2);
            this.panel19.Controls.Add(this.FocuserChoose2);
            this.panel19.Location = new System.Drawing.Point(3, 74);
            this.panel19.Name = "panel19";
            this.panel19.Size = new System.Drawing.Size(544, 30);
            this.panel19.TabIndex = 8;
            // 
            // FocuserInfo2
            // 
            this.FocuserInfo2.AutoSize = true;
            this.FocuserInfo2.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FocuserInfo2.Location = new System.Drawing.Point(251, 9);
            this.FocuserInfo2.Name = "FocuserInfo2";
            this.FocuserInfo2.Size = new System.Drawing.Size(104, 13);
            this.FocuserInfo2.TabIndex = 3;
            this.FocuserInfo2.Text = "Choosen Focuser";
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(3, 8);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(57, 13);
            this.label24.TabIndex = 0;
            this.label24.Text = "Focuser 2:";
            // 
            // FocuserSetup2
            // 
            this.FocuserSetup2.Location = new System.Drawing.Point(170, 3);
            this.FocuserSetup2.Name = "FocuserSetup2";
            this.FocuserSetup2.Size = new System.Drawing.Size(75, 23);
            this.FocuserSetup2.TabIndex = 2;
            this.FocuserSetup2.Text = "Setup";
            this.FocuserSetup2.UseVisualStyleBackColor = true;
            this.FocuserSetup2.Click += new System.EventHandler(this.FocuserSetup2_Click);
            // 
            // FocuserChoose2
            // 
            this.FocuserChoose2.Location = new System.Drawing.Point(89, 2);
            this.FocuserChoose2.Name = "FocuserChoose2";
            this.FocuserChoose2.Size = new System.Drawing.Size(75, 23);
            this.FocuserChoose2.TabIndex = 0;
            this.FocuserChoose2.Text = "Choose";
            this.FocuserChoose2.UseVisualStyleBackColor = true;
            this.FocuserChoose2.Click += new System.EventHandler(this.FocuserChoose2_Click);
            // 
            // panel20
            // 
            this.panel20.Controls.Add(this.CameraInfo2);
            this.panel20.Controls.Add(this.label26);
            this.panel20.Controls.Add(this.CameraSetup2);
            this.panel20.Controls.Add(this.CameraChoose2);
            this.panel20.Location = new System.Drawing.Point(3, 40);
            this.panel20.Name = "panel20";
            this.panel20.Size = new System.Drawing.Size(544, 30);
            this.panel20.TabIndex = 7;
            // 
            // CameraInfo2
            // 
            this.CameraInfo2.AutoSize = true;
            this.CameraInfo2.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CameraInfo2.Location = new System.Drawing.Point(251, 9);
            this.CameraInfo2.Name = "CameraInfo2";
            this.CameraInfo2.Size = new System.Drawing.Size(102, 13);
            this.CameraInfo2.TabIndex = 3;
            this.CameraInfo2.Text = "Choosen Camera";
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(3, 8);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(55, 13);
            this.label26.TabIndex = 0;
            this.label26.Text = "Camera 2:";
            // 
            // CameraSetup2
            // 
            this.CameraSetup2.Location = new System.Drawing.Point(170, 4);
            this.CameraSetup2.Name = "CameraSetup2";
            this.CameraSetup2.Size = new System.Drawing.Size(75, 23);
            this.CameraSetup2.TabIndex = 2;
            this.CameraSetup2.Text = "Setup";
            this.CameraSetup2.UseVisualStyleBackColor = true;
            this.CameraSetup2.Click += new System.EventHandler(this.CameraSetup2_Click);
            // 
            // CameraChoose2
            // 
            this.CameraChoose2.Location = new System.Drawing.Point(89, 3);
            this.CameraChoose2.Name = "CameraChoose2";
            this.CameraChoose2.Size = new System.Drawing.Size(75, 23);
            this.CameraChoose2.TabIndex = 0;
            this.CameraChoose2.Text = "Choose";
            this.CameraChoose2.UseVisualStyleBackColor = true;
            this.CameraChoose2.Click += new System.EventHandler(this.CameraChoose2_Click);
            // 
            // label29
            // 
            this.label29.AutoSize = true;
            this.label29.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label29.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.label29.Location = new System.Drawing.Point(17, 5);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(316, 17);
            this.label29.TabIndex = 4;
            this.label29.Text = "Do not choose Jalrobex ASCOM Server here.";
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(573, 549);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.Closer);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "Form1";
            this.Text = "Driver Selection for Jalrobex ASCOM Server";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.Form1_Load);
            this.Shown += new System.EventHandler(this.Form1_Shown);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel15.ResumeLayout(false);
            this.panel15.PerformLayout();
            this.panel11.ResumeLayout(false);
            this.panel11.PerformLayout();
            this.panel10.ResumeLayout(false);
            this.panel10.PerformLayout();
            this.panel9.ResumeLayout(false);
            this.panel9.PerformLayout();
            this.panel8.ResumeLayout(false);
            this.panel8.PerformLayout();
            this.panel7.ResumeLayout(false);
            this.panel7.PerformLayout();
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ASCOMLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.JalrobexLogo)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.panel12.ResumeLayout(false);
            this.panel12.PerformLayout();
            this.panel13.ResumeLayout(false);
            this.panel13.PerformLayout();
            this.panel14.ResumeLayout(false);
            this.panel14.PerformLayout();
            this.panel16.ResumeLayout(false);
            this.panel16.PerformLayout();
            this.panel17.ResumeLayout(false);
            this.panel17.PerformLayout();
            this.panel18.ResumeLayout(false);
            this.panel18.PerformLayout();
            this.panel19.ResumeLayout(false);
            this.panel19.PerformLayout();
            this.panel20.ResumeLayout(false);
            this.panel20.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
