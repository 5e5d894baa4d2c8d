// Stand-in for SoftActivate.Licensing's AppSettings: named string properties of a product, kept between
// runs in one file per product, <LocalApplicationData>/<product>/settings.txt, a "name=value" line each.
using System;
using System.Collections.Generic;
using System.IO;

namespace SoftActivate.Licensing
{
    public class AppSettings
    {
        private readonly string path;
        private readonly Dictionary<string, string> properties = new Dictionary<string, string>();

        public AppSettings(string product)
        {
            path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), product, "settings.txt");
        }

        public void Load()
        {
            properties.Clear();
            if (!File.Exists(path))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(path))
            {
                int equals = line.IndexOf('=');
                if (equals > 0)
                {
                    properties[line.Substring(0, equals)] = line.Substring(equals + 1);
                }
            }
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> property in properties)
            {
                lines.Add(property.Key + "=" + property.Value);
            }
            File.WriteAllLines(path, lines);
        }

        /// <summary>Returns the property's value, or null when it is not set.</summary>
        public string GetProperty(string name)
        {
            string value;
            properties.TryGetValue(name, out value);
            return value;
        }

        public void SetProperty(string name, string value)
        {
            properties[name] = value;
        }
    }
}
