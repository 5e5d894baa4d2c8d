// Stand-in for the SoftActivate licensing server, which the licensing library SoftActivate.Licensing asks
// over the network. That server cannot be had: every online call of this stand-in library goes through
// this class, and it always refuses, as a licensing server refuses an activation (HTTP 403).
using System.Net;

namespace SoftActivate.Licensing
{
    internal static class LicensingServer
    {
        /// <summary>
        /// Asks for the activation key of a licence key on the computer hardwareId. productId is null
        /// when the caller was not told it. Always refused: no activation key is ever issued.
        /// </summary>
        internal static string Activate(string certificate, int? productId, string licenseKey, string name, string email, string hardwareId)
        {
            throw new WebException("The remote server returned an error: (403) Forbidden.", WebExceptionStatus.ProtocolError);
        }
    }
}
