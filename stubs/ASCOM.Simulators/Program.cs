// Stand-in for the ASCOM Platform's simulator servers: started with /register it registers each
// stand-in device in the ASCOM Profile under its ProgID, as the platform registers its own simulators,
// so that the Chooser lists them.
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using ASCOM.Utilities;

namespace ASCOM.Simulator
{
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length > 0 && args[0].Equals("/register", StringComparison.OrdinalIgnoreCase))
            {
                Register();
                return 0;
            }
            Console.WriteLine("Usage: ASCOM.Simulators.exe /register");
            return 1;
        }

        /// <summary>
        /// Registers every device class of this assembly (each carries [ProgId]) under its ProgID, with
        /// "<Type> Simulator" as the name the Chooser shows; the device type is the class name.
        /// </summary>
        public static void Register()
        {
            foreach (Type type in Assembly.GetExecutingAssembly().GetTypes())
            {
                ProgIdAttribute progId = (ProgIdAttribute)Attribute.GetCustomAttribute(type, typeof(ProgIdAttribute));
                if (progId == null)
                    continue;
                using (Profile profile = new Profile())
                {
                    profile.DeviceType = type.Name;
                    profile.Register(progId.Value, type.Name + " Simulator");
                }
                Console.WriteLine("Registered " + progId.Value + " as " + type.Name + " Simulator");
            }
        }
    }
}
