// Stand-in for GetUniqueComputerID.GetComputerID (the hardware id used for licence activation): an
// identifier derived from this machine, the SHA-256 of its machine name and, where there is one, its
// /etc/machine-id.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace GetUniqueComputerID
{
    public static class GetComputerID
    {
        public static string getID()
        {
            string machine = Environment.MachineName;
            if (File.Exists("/etc/machine-id"))
            {
                machine += File.ReadAllText("/etc/machine-id").Trim();
            }
            using (SHA256 sha = SHA256.Create())
            {
                return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(machine))).Replace("-", "");
            }
        }
    }
}
