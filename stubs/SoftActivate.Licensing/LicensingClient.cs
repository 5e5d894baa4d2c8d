// Stand-in for SoftActivate.Licensing's LicensingClient: checks an activated licence, i.e. a licence key
// together with the activation key the licensing server issued for it on one computer. Activation keys
// come only from the licensing server, whose stand-in (LicensingServer) issues none, so no activation key
// is genuine and a licence is never found valid.
using System;

namespace SoftActivate.Licensing
{
    public class LicensingClient
    {
        public LicensingClient(LicenseTemplate template, string licenseKey, byte[] validationData, string hardwareId, string activationKey)
        {
        }

        /// <summary>The licence's expiry; known only for a valid licence, so never set here.</summary>
        public DateTime LicenseExpirationDate { get; private set; }

        /// <summary>Why the licence is not valid, once IsLicenseValid has been asked.</summary>
        public LICENSE_STATUS LicenseStatus { get; private set; }

        public bool IsLicenseValid()
        {
            LicenseStatus = LICENSE_STATUS.LICENSE_BAD_ACTIVATIONKEY;
            return false;
        }
    }
}
