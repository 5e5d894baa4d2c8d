using System;
using System.Windows.Forms;

namespace WinFormsAppCS
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // Declining the administrator restart closes the form while it is constructed.
            FirstForm form = new FirstForm();
            if (!form.IsDisposed)
                Application.Run(form);
        }
    }
}
