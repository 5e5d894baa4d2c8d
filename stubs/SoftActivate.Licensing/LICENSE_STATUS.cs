// Stand-in for SoftActivate.Licensing's LICENSE_STATUS: why LicensingClient found a licence not valid.
namespace SoftActivate.Licensing
{
    public enum LICENSE_STATUS
    {
        LICENSE_EXPIRED,
        LICENSE_BAD_ACTIVATIONKEY,
        LICENSE_BAD_HARDWAREID
    }
}
