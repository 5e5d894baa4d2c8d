// Stand-in for SoftActivate.Licensing's LicenseTemplate: the layout of a product's licence keys (groups of
// characters, signature size, the product's public key certificate, the data fields a key carries and the
// validation fields it is checked against).
using System.Collections.Generic;

namespace SoftActivate.Licensing
{
    public class LicenseTemplate
    {
        public int CharactersPerGroup { get; set; }

        public int NumberOfGroups { get; set; }

        public int SignatureSize { get; set; }

        public int DataSize { get; set; }

        /// <summary>Names of the validation fields, in the order they were added.</summary>
        internal List<string> ValidationFields { get; } = new List<string>();

        private string publicKeyCertificate;
        private readonly List<string> dataFields = new List<string>();

        public void SetPublicKeyCertificate(string certificate)
        {
            publicKeyCertificate = certificate;
        }

        public void AddDataField(string name, LicenseKeyFieldType type, int size, int offset)
        {
            dataFields.Add(name);
        }

        public void AddValidationField(string name, LicenseKeyFieldType type, int size, int offset)
        {
            ValidationFields.Add(name);
        }
    }
}
