using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Client
{
    /// <summary>
    /// The client's part and no more: opens served drivers by ProgID through ASCOM.DriverAccess and
    /// runs the steps named on the command line, printing each result or the error it raised.
    ///   Client.exe ASCOM.MeldaVo.Focuser Connected=true "Move(500)" Position 1:Connected=false
    /// An argument with a '.' and neither '=' nor '(' opens one more client of that ProgID; the steps
    /// after it go to that client, or to the N-th client opened when they start with "N:".
    /// </summary>
    static class Program
    {
        static readonly List<object> clients = new List<object>();
        static readonly List<string> labels = new List<string>();

        [STAThread]
        static int Main(string[] args)
        {
            int failures = 0;
            object client = null;
            string label = "(no client)";
            foreach (string arg in args)
            {
                string step = arg;
                object target = client;
                string name = label;
                try
                {
                    if (arg.Contains('.') && !arg.Contains('=') && !arg.Contains('('))
                    {
                        // Until the client is open, the steps after it have no client.
                        client = null;
                        step = "open";
                        label = name = arg + "#" + (clients.Count + 1);
                        client = Open(arg);
                        clients.Add(client);
                        labels.Add(label);
                        Console.WriteLine(label + " opened as " + client.GetType().FullName);
                        continue;
                    }

                    Match numbered = Regex.Match(arg, @"^(\d+):(.*)$");
                    if (numbered.Success)
                    {
                        int n = int.Parse(numbered.Groups[1].Value);
                        step = numbered.Groups[2].Value;
                        name = "#" + n;
                        if (n < 1 || n > clients.Count)
                            throw new ArgumentException("no client #" + n + " has been opened");
                        target = clients[n - 1];
                        name = labels[n - 1];
                    }
                    if (target == null)
                        throw new ArgumentException("no client is open");

                    Console.WriteLine(name + " " + Run(target, step));
                }
                catch (Exception e)
                {
                    failures++;
                    Console.WriteLine(name + " " + step + " -> error: " + Message(e));
                }
            }

            for (int i = 0; i < clients.Count; i++)
            {
                try
                {
                    (clients[i] as IDisposable)?.Dispose();
                    Console.WriteLine(labels[i] + " disposed");
                }
                catch (Exception e)
                {
                    failures++;
                    Console.WriteLine(labels[i] + " Dispose -> error: " + Message(e));
                }
            }
            return failures == 0 ? 0 : 1;
        }

        /// <summary>
        /// new ASCOM.DriverAccess.&lt;DeviceType&gt;(progId), the device type being the ProgID's last
        /// part ("ASCOM.MeldaVo 2.Focuser" is a Focuser).
        /// </summary>
        static object Open(string progId)
        {
            string deviceType = progId.Substring(progId.LastIndexOf('.') + 1);
            Type type = typeof(ASCOM.DriverAccess.AscomDriver).Assembly.GetType("ASCOM.DriverAccess." + deviceType);
            if (type == null)
                throw new ArgumentException("ASCOM.DriverAccess has no device type " + deviceType);
            return Activator.CreateInstance(type, progId);
        }

        /// <summary>
        /// Runs one step on a client: "Name" reads a property or calls a method without arguments,
        /// "Name=value" sets a property, "Name(a,b)" calls a method with arguments.
        /// </summary>
        static string Run(object client, string step)
        {
            Type type = client.GetType();
            int equals = step.IndexOf('=');
            int open = step.IndexOf('(');
            if (equals > 0 && (open < 0 || equals < open))
            {
                string name = step.Substring(0, equals).Trim();
                string value = step.Substring(equals + 1).Trim();
                PropertyInfo property = Find(type, t => t.GetProperty(name, Declared));
                if (property == null || !property.CanWrite)
                    throw new MissingMemberException(type.Name + " has no settable property " + name);
                property.SetValue(client, ConvertTo(value, property.PropertyType));
                return name + "=" + value + " -> ok";
            }

            string[] texts = new string[0];
            string member = step.Trim();
            if (open > 0)
            {
                member = step.Substring(0, open).Trim();
                string inside = step.Substring(open + 1).TrimEnd().TrimEnd(')');
                if (inside.Trim() != "")
                    texts = inside.Split(',').Select(s => s.Trim()).ToArray();
            }
            else
            {
                PropertyInfo property = Find(type, t => t.GetProperty(member, Declared));
                if (property != null && property.CanRead && property.GetIndexParameters().Length == 0)
                    return member + " = " + Format(property.GetValue(client));
            }

            MethodInfo method = Find(type, t => t.GetMethods(Declared).FirstOrDefault(m => m.Name == member && m.GetParameters().Length == texts.Length));
            if (method == null)
                throw new MissingMemberException(type.Name + " has no property or method " + member + " taking " + texts.Length + " argument(s)");
            ParameterInfo[] parameters = method.GetParameters();
            object[] values = new object[texts.Length];
            for (int i = 0; i < texts.Length; i++)
                values[i] = ConvertTo(texts[i], parameters[i].ParameterType);
            object result = method.Invoke(client, values);
            string call = member + "(" + string.Join(",", texts) + ")";
            return method.ReturnType == typeof(void) ? call + " -> ok" : call + " -> " + Format(result);
        }

        const BindingFlags Declared = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;

        /// <summary>The member of the most derived type that has one (so a hiding member wins).</summary>
        static T Find<T>(Type type, Func<Type, T> lookup) where T : class
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                T found = lookup(t);
                if (found != null)
                    return found;
            }
            return null;
        }

        static object ConvertTo(string text, Type type)
        {
            if (type == typeof(string) || type == typeof(object))
                return text;
            if (type.IsEnum)
                return Enum.Parse(type, text, true);
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A result, readably: arrays of more than one dimension by their dimensions, other arrays
        /// and enumerables by their first items and count, objects without their own ToString by
        /// their properties.
        /// </summary>
        static string Format(object value)
        {
            if (value == null)
                return "null";
            if (value is string s)
                return s;
            if (value is Array array && array.Rank > 1)
                return array.GetType().GetElementType().Name + "[" + string.Join(",", Enumerable.Range(0, array.Rank).Select(d => array.GetLength(d))) + "]";
            if (value is IEnumerable items)
            {
                List<object> all = items.Cast<object>().ToList();
                return "[" + string.Join(", ", all.Take(10).Select(Format)) + (all.Count > 10 ? ", ..." : "") + "] (" + all.Count + " items)";
            }
            if (value is IFormattable formattable)
                return formattable.ToString(null, CultureInfo.InvariantCulture);
            Type type = value.GetType();
            if (type.IsPrimitive || type.GetMethod("ToString", Type.EmptyTypes).DeclaringType != typeof(object))
                return value.ToString();
            return "{" + string.Join(", ", type.GetProperties().Where(p => p.GetIndexParameters().Length == 0)
                .Select(p => p.Name + "=" + Format(p.GetValue(value)))) + "}";
        }

        /// <summary>The message of the error a member raised, not of the reflection wrapper.</summary>
        static string Message(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null)
                e = e.InnerException;
            return e.Message;
        }
    }
}
