// Stand-in for SoftActivate.Licensing's ActivationForm: a small window showing a message while a licence
// key is activated online for this computer. The activation goes through LicensingServer, which refuses,
// so ActivateLicense throws the server's refusal and IsActivated stays false.
using System.Drawing;
using System.Windows.Forms;
using GetUniqueComputerID;

namespace SoftActivate.Licensing
{
    public class ActivationForm : Form
    {
        private readonly string licenseKey;
        private readonly string name;
        private readonly string email;

        public ActivationForm(string message, string licenseKey, string name, string email)
        {
            this.licenseKey = licenseKey;
            this.name = name;
            this.email = email;
            HardwareId = GetComputerID.getID();

            Text = "Activation";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(280, 60);
            Controls.Add(new Label { Text = message, Location = new Point(12, 20), AutoSize = true });
        }

        public bool IsActivated { get; private set; }

        public string ActivationKey { get; private set; }

        public string HardwareId { get; private set; }

        /// <summary>
        /// Shows the message while the licensing server is asked for the activation key. The server's
        /// refusal is thrown to the caller.
        /// </summary>
        public void ActivateLicense(string certificate, int productId)
        {
            Show();
            Refresh();
            try
            {
                ActivationKey = LicensingServer.Activate(certificate, productId, licenseKey, name, email, HardwareId);
                IsActivated = true;
            }
            finally
            {
                Close();
            }
        }
    }
}
