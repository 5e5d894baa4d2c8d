// Stand-in for the maker's library Jalrobex: NewVersionChecker, the "Check For Updates" job. The maker's
// update server cannot be had, so the update source is named by the environment variable
// JALROBEX_UPDATE_SOURCE: a URL (http://..., file://...) or a file path. The source is plain text:
// a line "productName=version" for the product, or else a line holding only the newest version.
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Reflection;
using System.Windows.Forms;

namespace Jalrobex
{
    public class NewVersionChecker
    {
        private const string UpdateSourceVariable = "JALROBEX_UPDATE_SOURCE";

        /// <summary>
        /// Reads the newest version of productName from the update source and compares it with the
        /// assembly's version. A newer version is always shown to the user; when showIfCurrent is
        /// true (the user asked, as from a menu) the answer is shown also when the version is current.
        /// Throws when no source is set or it cannot be read.
        /// </summary>
        public void CheckForNewVersion(Assembly assembly, string productName, bool showIfCurrent, Image logo)
        {
            Version installed = assembly.GetName().Version;
            Version newest = ReadNewestVersion(productName);

            string message;
            if (newest > installed)
            {
                message = "A newer version of " + productName + " (" + newest + ") is available. You have " + installed + ".";
            }
            else if (showIfCurrent)
            {
                message = productName + " " + installed + " is the current version.";
            }
            else
            {
                return;
            }

            ShowAnswer(productName, message, logo);
        }

        private static Version ReadNewestVersion(string productName)
        {
            string source = Environment.GetEnvironmentVariable(UpdateSourceVariable);
            if (string.IsNullOrEmpty(source))
            {
                throw new InvalidOperationException("No update source is set (environment variable " + UpdateSourceVariable + ").");
            }

            string text;
            if (source.Contains("://"))
            {
                using (WebClient client = new WebClient())
                {
                    text = client.DownloadString(source);
                }
            }
            else
            {
                text = File.ReadAllText(source);
            }

            string plainVersion = null;
            foreach (string rawLine in text.Split('\n'))
            {
                string line = rawLine.Trim();
                int equals = line.IndexOf('=');
                if (equals < 0)
                {
                    if (plainVersion == null && line.Length > 0)
                    {
                        plainVersion = line;
                    }
                }
                else if (line.Substring(0, equals).Trim() == productName)
                {
                    return Version.Parse(line.Substring(equals + 1).Trim());
                }
            }

            if (plainVersion == null)
            {
                throw new InvalidDataException("The update source " + source + " names no version of " + productName + ".");
            }
            return Version.Parse(plainVersion);
        }

        private static void ShowAnswer(string productName, string message, Image logo)
        {
            using (Form dialog = new Form())
            {
                PictureBox picture = new PictureBox();
                picture.Image = logo;
                picture.SizeMode = PictureBoxSizeMode.Zoom;
                picture.Location = new Point(12, 12);
                picture.Size = new Size(152, 45);

                Label label = new Label();
                label.Text = message;
                label.Location = new Point(12, 66);
                label.Size = new Size(360, 40);

                Button ok = new Button();
                ok.Text = "OK";
                ok.DialogResult = DialogResult.OK;
                ok.Location = new Point(297, 112);

                dialog.Text = productName + " Update Check";
                dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
                dialog.MaximizeBox = false;
                dialog.MinimizeBox = false;
                dialog.StartPosition = FormStartPosition.CenterScreen;
                dialog.ClientSize = new Size(384, 147);
                dialog.Controls.Add(picture);
                dialog.Controls.Add(label);
                dialog.Controls.Add(ok);
                dialog.AcceptButton = ok;
                dialog.ShowDialog();
            }
        }
    }
}
