/*
 * Shows the first licensing window: a read-only message and three buttons to start a trial, buy a
 * license, or activate one. The constructor checks for Administrator rights first, and either
 * relaunches the program elevated or shuts it down. The trial button activates a fixed trial key
 * online through ActivationForm and stores five values (license key, activation key, hardware id,
 * user name, email) in AppSettings. ValidateLicense reads those same five values back and checks
 * them with a LicensingClient built on the template from CreateLicenseKeyTemplate. A failed server
 * connection offers MainActivationForm for offline activation instead.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Security.Principal;
using SoftActivate.Licensing;
using GetUniqueComputerID;

namespace WinFormsAppCS
{
    public class FirstForm : Form
    {
        /// <summary>
        /// Created and filled in Start60DayTrial_Click. ValidateLicense reads the same five
        /// property names back from it.
        /// </summary>
        private AppSettings settings;

        private RichTextBox FriendlyMessage;
        private Button Start60DayTrial;
        private Button ActivateLicense;
        private Button PurchaseLicense;

        /// <summary>
        /// Dispose only disposes this container when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        // Your product public key certificate
        private static string publicKeyCertificate = "AAMGDQEL6SqJnxgxYTaARAWSADn5LIddq3NXsg7ghVdto+cuHAE=";
        // The product Id
        private int productId = 19676;

        // This is the 60 day trial license key 
        private string trialLicenseKey = "5TGR2-HEBKC-Z922U-8JUZF-EGH34";

        /// <summary>
        /// Builds the controls before anything else, because the color settings below touch
        /// FriendlyMessage, which InitializeComponent creates.
        /// </summary>
        public FirstForm()
        {
            InitializeComponent();

            // Default font color to black on white.

            FriendlyMessage.BackColor = System.Drawing.SystemColors.Window;
            FriendlyMessage.ForeColor = System.Drawing.Color.Black;

            if (!IsAdministrator())
            {
                DialogResult questionRestart = MessageBox.Show(this,
                    "I am sorry, you are not running this program as an Administrator. To prevent issues with " +
                    "the licensing process you need to be an Administrator. Would you like to restart the program " +
                    "as an Administrator?",
                    "Permissions Error", MessageBoxButtons.YesNo);

                if (questionRestart == DialogResult.Yes)
                {
                    // Relaunches the same executable. The "runas" verb asks Windows to start it
                    // with elevated rights.
                    string exeName = Process.GetCurrentProcess().MainModule.FileName;
                    ProcessStartInfo startInfo = new ProcessStartInfo(exeName);
                    startInfo.Verb = "runas";
                    try
                    {
                        // If the user refuses the elevation prompt, Process.Start throws; the
                        // empty catch absorbs that.
                        Process.Start(startInfo);
                        Application.Exit();
                    }
                    catch
                    {
                        // ignore
                    }
                    finally
                    {
                        // Runs whether or not the elevated copy started, so this non-elevated
                        // process ends in both cases.
                        Process.GetCurrentProcess().Kill();
                    }

                    return;
                }
                else
                {
                    Close();
                }
            }

            // Reached after a No answer too, because that branch only calls Close. A process still
            // lacking Administrator rights asks the application to exit here.
            if (!IsAdministrator())
            {
                try
                {
                    Application.Exit();
                }
                catch
                {
                    // ignore
                }
            }

        }

        #region Administrator Elevation

        /// <summary>
        /// Checks whether the current Windows identity is in the built-in Administrators role.
        /// </summary>
        internal static bool IsAdministrator()
        {
            return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
        }

        #endregion

        private void Start60DayTrial_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                // The user name "TrialKey" and email "none" passed here are the same values saved
                // below. ValidateLicense needs every one of the five saved values to be non-empty.
                ActivationForm form = new ActivationForm("Acquiring trial license...", trialLicenseKey, "TrialKey", "none");

                // Contacts the licensing server; network and HTTP failures surface as exceptions
                // handled in the outer catch.
                form.ActivateLicense(publicKeyCertificate, productId);

                if (form.IsActivated)
                {
                    try
                    {
                        // Loads existing settings first, so that only the five license properties
                        // are overwritten before saving.
                        settings = new AppSettings("MeldaVoServer");
                        settings.Load();
                        settings.SetProperty("LicenseKey", trialLicenseKey);
                        settings.SetProperty("ActivationKey", form.ActivationKey);
                        settings.SetProperty("ActivationHardwareId", form.HardwareId);
                        settings.SetProperty("UserName", "TrialKey");
                        settings.SetProperty("UserEmail", "none");
                    }
                    catch
                    {
                        // we don't care about errors here
                    }

                    settings.Save();

                    MessageBox.Show("License applied");

                    Close();

                    Cursor.Current = Cursors.Default;
                }
            }
            catch (Exception ex)
            {
                // Server errors are told apart only by their message text. A 403 response is
                // reported as a trial already used on this computer.
                if (ex.Message.Contains("The remote server returned an error: (403) Forbidden."))
                {
                    MessageBox.Show("A trial license has already been used for this computer. You need to purchase a full license from Jalrobex to continue.");
                }
                else if (ex.Message.Contains("Unable to connect to the remote server"))
                {
                    DialogResult questionNetwork = MessageBox.Show(this, "I was unable to connect to the Jalrobex licensing server. " +
                        "Please check your network connection and firewall. Would you like to activate offline?",
                        "Network error", MessageBoxButtons.YesNo);

                    if (questionNetwork == DialogResult.Yes)
                    {
                        // Offline activation reuses the trial key and the same placeholder name
                        // and email.
                        MainActivationForm form = new MainActivationForm(publicKeyCertificate, trialLicenseKey, "TrialKey", "none");

                        form.ShowDialog();
                    }

                    return;
                }
                else
                {
                    // Appends the raw exception message so the user can pass it on to support.
                    MessageBox.Show("I was unable to activate your trial license. Please try again later. If this problem continues please contact Jalrobex support at support@vendor.example. \n\n The error text follows: \n" + ex.Message);
                }
            }
        }

        private void PurchaseLicense_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the purchase page. If starting the browser fails, the catch shows the
                // address as text instead.
                Process.Start("http://www.vendor.example/astronomy/downloads/ascom_server.htm");
            }
            catch
            {
                MessageBox.Show("I was unable to reach the internet. You can purchase MeldaVoServer at: " +
                    "http://www.vendor.example/astronomy/downloads/ascom_server.htm");
            }
        }

        internal delegate void ValidateLicenseCaller();

        /// <summary>
        /// Rebuilds the license state from saved settings. The status stays "NOT REGISTERED" unless
        /// all five stored values are non-empty.
        /// </summary>
        private void ValidateLicense()
        {
            string statusMessage = "NOT REGISTERED";
            bool validLicense = false;
            DateTime expirationDate = new DateTime();

            if (!String.IsNullOrEmpty(settings.GetProperty("ActivationKey")) &&
                !String.IsNullOrEmpty(settings.GetProperty("ActivationHardwareId")) &&
                !String.IsNullOrEmpty(settings.GetProperty("LicenseKey")) &&
                !String.IsNullOrEmpty(settings.GetProperty("UserName")) &&
                !String.IsNullOrEmpty(settings.GetProperty("UserEmail")))
            {
                // retrieve validation data used during activation
                Byte[] vd = null;

                // The name and email are bound to the key as validation data. Only when the key
                // checks out against them is that data queried and passed on; otherwise vd stays
                // null.
                KeyValidator keyValidator = new KeyValidator(CreateLicenseKeyTemplate(), settings.GetProperty("LicenseKey"));
                keyValidator.SetValidationData("RegistrationName", settings.GetProperty("UserName"));
                keyValidator.SetValidationData("RegistrationEmail", settings.GetProperty("UserEmail"));

                if (keyValidator.IsKeyValid())
                {
                    vd = keyValidator.QueryValidationData(null);
                }

                // Combines the key, the validation data, this computer's id and the stored
                // activation key. A key activated on different hardware lands in the
                // LICENSE_BAD_HARDWAREID case.
                LicensingClient licensingClient = new LicensingClient(CreateLicenseKeyTemplate(), settings.GetProperty("LicenseKey"), vd,
                       GetComputerID.getID(), settings.GetProperty("ActivationKey"));

                if (licensingClient.IsLicenseValid())
                {
                    validLicense = true;
                    expirationDate = licensingClient.LicenseExpirationDate;

                    if (settings.GetProperty("LicenseKey") == trialLicenseKey) // trial license
                    {
                        // TimeSpan.Days truncates, so one is added. With 10.5 days left, Days is
                        // 10 and the message shows 11; with 0.3 days left it shows 1.
                        statusMessage = "TRIAL (" + (licensingClient.LicenseExpirationDate.Subtract(DateTime.UtcNow).Days + 1) + " days remaining)";
                    }
                    else // full license
                    {
                        statusMessage = "REGISTERED";
                    }
                }
                else
                {
                    statusMessage = "INVALID LICENSE ";

                    // provide the reason why the license is invalid
                    switch (licensingClient.LicenseStatus)
                    {
                        case LICENSE_STATUS.LICENSE_EXPIRED:
                            // Written as month/day/year with no zero padding.
                            statusMessage += "(expired on " + licensingClient.LicenseExpirationDate.Month + "/" +
                                licensingClient.LicenseExpirationDate.Day + "/" + licensingClient.LicenseExpirationDate.Year + ")";
                            break;
                        case LICENSE_STATUS.LICENSE_BAD_ACTIVATIONKEY:
                            statusMessage += "(invalid activation key)";
                            break;
                        case LICENSE_STATUS.LICENSE_BAD_HARDWAREID:
                            statusMessage += "(invalid hardware id)";
                            break;
                        default:
                            statusMessage += "(unknown reason)";
                            break;
                    }
                }
            }

            // Checks if the system clock has been manipulated to bypass license expiration.
            if (validLicense)
            {
                if (KeyHelper.DetectClockManipulation(expirationDate)) // rolled back the clock
                {

                }
            }
        }

        /// <summary>
        /// A fresh template is made on every call, and ValidateLicense calls it twice. It must
        /// describe the keys the same way activation did, or they will not validate.
        /// </summary>
        private LicenseTemplate CreateLicenseKeyTemplate()
        {
            LicenseTemplate licenseTemplate = new LicenseTemplate();

            // Five groups of five characters, the same shape as the trial key.
            licenseTemplate.CharactersPerGroup = 5;
            licenseTemplate.NumberOfGroups = 5;
            licenseTemplate.SignatureSize = 109; // for elliptical curve key size of 368 bits

            licenseTemplate.SetPublicKeyCertificate(publicKeyCertificate);

            licenseTemplate.DataSize = 16; // bytes
            // ProductID at position 0 with size 2 and ExpirationDate at position 2 with size 14
            // sit side by side: 2 + 14 = 16, filling DataSize.
            licenseTemplate.AddDataField("ProductID", LicenseKeyFieldType.INT, 2, 0);
            licenseTemplate.AddDataField("ExpirationDate", LicenseKeyFieldType.DATE, 14, 2);

            // The name and email fields start at 0 and 800 with size 800 each, so they sit next to
            // each other and do not overlap.
            licenseTemplate.AddValidationField("RegistrationName", LicenseKeyFieldType.TEXT, 800, 0);
            licenseTemplate.AddValidationField("RegistrationEmail", LicenseKeyFieldType.TEXT, 800, 800);

            return licenseTemplate;
        }

        private void ActivateLicense_Click(object sender, EventArgs e)
        {
            MainActivationForm form = new MainActivationForm(publicKeyCertificate);
            form.ShowDialog();
        }

        private void FirstForm_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        // Prevents the Form from first showing at the location of the main form.
        private void FirstForm_Shown(object sender, EventArgs e)
        {
            // Going minimized, then showing, then restoring to Normal makes the form appear at its
            // own position.
            WindowState = FormWindowState.Minimized;
            Show();
            WindowState = FormWindowState.Normal;
        }

        /// <summary>
        /// Standard dispose pattern: managed components are released only when called with
        /// disposing true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Button layout: trial at x=14, purchase at 127, activate at 240, each 107 wide with
        /// 6-pixel gaps. The last ends at 347, the same right edge as the message box (12 + 335).
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FirstForm));
            this.FriendlyMessage = new RichTextBox();
            this.Start60DayTrial = new Button();
            this.ActivateLicense = new Button();
            this.PurchaseLicense = new Button();
            this.SuspendLayout();
            // 
            // FriendlyMessage
            // 
            this.FriendlyMessage.BorderStyle = BorderStyle.None;
            this.FriendlyMessage.Font = new System.Drawing.Font("Comic Sans MS", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FriendlyMessage.Location = new System.Drawing.Point(12, 12);
            this.FriendlyMessage.Name = "FriendlyMessage";
            this.FriendlyMessage.ReadOnly = true;
            this.FriendlyMessage.Size = new System.Drawing.Size(335, 99);
            this.FriendlyMessage.TabIndex = 0;
            this.FriendlyMessage.Text = "Hello,\n      Thank you for your interest in Jalrobex software. This program requires an activated license to run. Please select how you wish to activate this software, and then follow the instructions.";
            // 
            // Start60DayTrial
            // 
            this.Start60DayTrial.Location = new System.Drawing.Point(14, 117);
            this.Start60DayTrial.Name = "Start60DayTrial";
            this.Start60DayTrial.Size = new System.Drawing.Size(107, 37);
            this.Start60DayTrial.TabIndex = 1;
            this.Start60DayTrial.Text = "Start 60-Day Trial";
            this.Start60DayTrial.UseVisualStyleBackColor = true;
            this.Start60DayTrial.Click += new EventHandler(this.Start60DayTrial_Click);
            // 
            // ActivateLicense
            // 
            this.ActivateLicense.Location = new System.Drawing.Point(240, 117);
            this.ActivateLicense.Name = "ActivateLicense";
            this.ActivateLicense.Size = new System.Drawing.Size(107, 37);
            this.ActivateLicense.TabIndex = 2;
            this.ActivateLicense.Text = "Activate License";
            this.ActivateLicense.UseVisualStyleBackColor = true;
            this.ActivateLicense.Click += new EventHandler(this.ActivateLicense_Click);
            // 
            // PurchaseLicense
            // 
            this.PurchaseLicense.Location = new System.Drawing.Point(127, 117);
            this.PurchaseLicense.Name = "PurchaseLicense";
            this.PurchaseLicense.Size = new System.Drawing.Size(107, 37);
            this.PurchaseLicense.TabIndex = 3;
            this.PurchaseLicense.Text = "Purchase License";
            this.PurchaseLicense.UseVisualStyleBackColor = true;
            this.PurchaseLicense.Click += new EventHandler(this.PurchaseLicense_Click);
            // 
            // FirstForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.ClientSize = new System.Drawing.Size(359, 168);
            this.Controls.Add(this.PurchaseLicense);
            this.Controls.Add(this.ActivateLicense);
            this.Controls.Add(this.Start60DayTrial);
            this.Controls.Add(this.FriendlyMessage);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FirstForm";
            this.Text = "License Form";
            this.FormClosing += new FormClosingEventHandler(this.FirstForm_FormClosing);
            this.Shown += new EventHandler(this.FirstForm_Shown);
            this.ResumeLayout(false);
        }
    }
}
