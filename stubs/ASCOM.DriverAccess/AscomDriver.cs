// Stand-in for the ASCOM Platform's ASCOM.DriverAccess.AscomDriver: the members common to every device.
// There is no COM here: the constructor creates the class whose [ProgId] attribute equals the ProgID,
// from the assemblies in the program's folder, and each member is forwarded to it late-bound, by name,
// as COM's IDispatch would, whatever interface version that class declares.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace ASCOM.DriverAccess
{
    public class AscomDriver : IDisposable
    {
        /// <summary>
        /// ProgID to class, filled by the first scan of the program's folder.
        /// </summary>
        static Dictionary<string, Type> progIdTypes;
        static readonly object scanLock = new object();

        /// <summary>
        /// The driver object every member is forwarded to.
        /// </summary>
        protected readonly dynamic device;

        public AscomDriver(string progId)
        {
            Type type = FindType(progId);
            if (type == null)
                throw new ApplicationException("No driver with ProgID '" + progId + "' is installed.");
            device = Activator.CreateInstance(type);
        }

        /// <summary>
        /// The class carrying [ProgId(progId)] in the *.dll and *.exe files of the program's folder,
        /// or null. Files that are no .NET assembly are skipped; of a partly loadable one the
        /// types that loaded are used.
        /// </summary>
        static Type FindType(string progId)
        {
            lock (scanLock)
            {
                if (progIdTypes == null)
                {
                    progIdTypes = new Dictionary<string, Type>();
                    string folder = AppDomain.CurrentDomain.BaseDirectory;
                    IEnumerable<string> files = Directory.GetFiles(folder, "*.dll").Concat(Directory.GetFiles(folder, "*.exe"));
                    foreach (string file in files)
                    {
                        Type[] types;
                        try
                        {
                            types = Assembly.LoadFrom(file).GetTypes();
                        }
                        catch (ReflectionTypeLoadException e)
                        {
                            types = e.Types;
                        }
                        catch (Exception)
                        {
                            continue;
                        }
                        foreach (Type t in types)
                        {
                            if (t == null)
                                continue;
                            try
                            {
                                ProgIdAttribute attribute = (ProgIdAttribute)Attribute.GetCustomAttribute(t, typeof(ProgIdAttribute), false);
                                if (attribute != null && !progIdTypes.ContainsKey(attribute.Value))
                                    progIdTypes.Add(attribute.Value, t);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
                Type type;
                progIdTypes.TryGetValue(progId ?? "", out type);
                return type;
            }
        }

        public string Action(string actionName, string actionParameters)
        {
            return device.Action(actionName, actionParameters);
        }

        public void CommandBlind(string command, bool raw)
        {
            device.CommandBlind(command, raw);
        }

        public bool CommandBool(string command, bool raw)
        {
            return device.CommandBool(command, raw);
        }

        public string CommandString(string command, bool raw)
        {
            return device.CommandString(command, raw);
        }

        public bool Connected
        {
            get { return device.Connected; }
            set { device.Connected = value; }
        }

        public string Description
        {
            get { return device.Description; }
        }

        public string DriverInfo
        {
            get { return device.DriverInfo; }
        }

        public string DriverVersion
        {
            get { return device.DriverVersion; }
        }

        public short InterfaceVersion
        {
            get { return device.InterfaceVersion; }
        }

        public string Name
        {
            get { return device.Name; }
        }

        public ArrayList SupportedActions
        {
            get { return device.SupportedActions; }
        }

        public void SetupDialog()
        {
            device.SetupDialog();
        }

        /// <summary>
        /// Forwards Dispose to the driver object when it has one.
        /// </summary>
        public void Dispose()
        {
            object target = device;
            if (target.GetType().GetMethod("Dispose", Type.EmptyTypes) != null)
                device.Dispose();
            else if (target is IDisposable)
                ((IDisposable)target).Dispose();
        }
    }
}
