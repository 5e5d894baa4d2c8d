using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ASCOM.Utilities;

namespace ASCOM.MeldaVo
{
    /// <summary>
    /// The local server's start. With no argument the driver-selection window is its main window;
    /// with /register it registers the served classes in the ASCOM Profile and exits.
    /// </summary>
    static class Server
    {
        [STAThread]
        static void Main(string[] args)
        {
            if (args.Length > 0 && args[0].Equals("/register", StringComparison.OrdinalIgnoreCase))
            {
                RegisterServedClasses();
                return;
            }

            Application.EnableVisualStyles();
            Application.Run(new DriverPicker.Form1());
        }

        /// <summary>
        /// Registers every type carrying [ServedClassName] in the assemblies of the server's folder
        /// under its ProgID, with the attribute's name as the name the Chooser shows. The device
        /// type is the last part of the ProgID ("ASCOM.MeldaVo 2.Focuser" is a Focuser).
        /// </summary>
        static void RegisterServedClasses()
        {
            string folder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            foreach (string file in Directory.GetFiles(folder, "*.dll").Concat(Directory.GetFiles(folder, "*.exe")))
            {
                Type[] types;
                try
                {
                    types = Assembly.LoadFrom(file).GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                catch (Exception)
                {
                    continue;
                }

                foreach (Type type in types)
                {
                    ServedClassNameAttribute served = type.GetCustomAttribute<ServedClassNameAttribute>();
                    if (served == null)
                        continue;
                    string progId = Marshal.GenerateProgIdForType(type);
                    using (Profile profile = new Profile { DeviceType = progId.Substring(progId.LastIndexOf('.') + 1) })
                    {
                        profile.Register(progId, served.DisplayName);
                    }
                }
            }
        }
    }
}
