// Stand-in for SoftActivate.Licensing's KeyHelper: DetectClockManipulation, whether the system clock has
// been set back to escape a licence's expiry. It has when the clock reads before the expiration date, yet
// a file in the temporary folder was written after that date.
using System;
using System.IO;

namespace SoftActivate.Licensing
{
    public static class KeyHelper
    {
        public static bool DetectClockManipulation(DateTime expirationDate)
        {
            DateTime expiration = expirationDate.ToUniversalTime();
            if (DateTime.UtcNow >= expiration)
            {
                return false;
            }
            foreach (string file in Directory.GetFiles(Path.GetTempPath()))
            {
                if (File.GetLastWriteTimeUtc(file) > expiration)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
