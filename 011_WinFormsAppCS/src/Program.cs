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
            Application.Run(new FirstForm());
        }
    }
}
