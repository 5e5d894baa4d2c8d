// Stand-in for SoftActivate.Licensing's LicenseKeyFieldType: the type of a field of a licence key template.
namespace SoftActivate.Licensing
{
    public enum LicenseKeyFieldType
    {
        INT,
        DATE,
        TEXT
    }
}
