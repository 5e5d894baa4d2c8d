// Stand-in for SoftActivate.Licensing's KeyValidator: checks a licence key against a LicenseTemplate and
// the validation data (registration name, email) it was issued for. A key is valid only when it carries
// the maker's signature over that data; the maker's signing scheme cannot be had, so this stand-in can
// verify no signature and never finds a key valid.
using System.Collections.Generic;
using System.Text;

namespace SoftActivate.Licensing
{
    public class KeyValidator
    {
        private readonly LicenseTemplate template;
        private readonly Dictionary<string, string> validationData = new Dictionary<string, string>();

        public KeyValidator(LicenseTemplate template, string licenseKey)
        {
            this.template = template;
        }

        public void SetValidationData(string fieldName, string value)
        {
            validationData[fieldName] = value;
        }

        /// <summary>Always false: the key's signature cannot be verified (see the top of this file).</summary>
        public bool IsKeyValid()
        {
            return false;
        }

        /// <summary>
        /// The validation data set for fieldName, as UTF-8 bytes; for null, that of every validation field
        /// of the template, in the template's order.
        /// </summary>
        public byte[] QueryValidationData(string fieldName)
        {
            List<string> fields = fieldName == null ? template.ValidationFields : new List<string> { fieldName };
            StringBuilder data = new StringBuilder();
            foreach (string field in fields)
            {
                string value;
                validationData.TryGetValue(field, out value);
                data.Append(value);
            }
            return Encoding.UTF8.GetBytes(data.ToString());
        }
    }
}
