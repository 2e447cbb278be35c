/*
 * Holds a company's contact and production details and renders them as a plain-text block of
 * "Label: value" lines for an email. The constructor creates an empty Associations list, so
 * GetEmailText can loop over it and count it without a null check.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace EvneVan.PrecisionLaserTemplator.View
{
    /// <summary>
    /// Marked serializable so the .NET serializers that require the attribute can persist or
    /// transfer instances.
    /// </summary>
    [Serializable]
    public class CompanyInformation
    {
        public CompanyInformation()
        {
            Associations = new List<string>();
        }

        public string CompanyName { get; set; }

        public string ContactName { get; set; }

        public string AddressLine1 { get; set; }

        public string AddressLine2 { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string Zip { get; set; }

        public string EMailAddress { get; set; }

        public string PhoneNumber { get; set; }

        public string Fax { get; set; }

        public string Website { get; set; }

        public string ProductionMethod { get; set; }

        /// <summary>
        /// Kept as text, so no numeric range is enforced and the value is printed as entered.
        /// </summary>
        public string JobsPerWeek { get; set; }

        public List<string> Associations { get; set; }

        public string GetEmailText()
        {
            StringBuilder sb = new StringBuilder();

            // A null property formats as empty text; for example, a null Fax gives "Fax: ".
            sb.AppendLine(string.Format("Company Name: {0}", CompanyName));
            sb.AppendLine(string.Format("Contact Name: {0}", ContactName));
            sb.AppendLine(string.Format("Address Line 1: {0}", AddressLine1));
            sb.AppendLine(string.Format("Address Line 2: {0}", AddressLine2));
            sb.AppendLine(string.Format("City: {0}", City));
            sb.AppendLine(string.Format("State: {0}", State));
            sb.AppendLine(string.Format("Zip: {0}", Zip));
            sb.AppendLine(string.Format("EMail Address: {0}", EMailAddress));
            sb.AppendLine(string.Format("Phone Number: {0}", PhoneNumber));
            sb.AppendLine(string.Format("Fax: {0}", Fax));
            sb.AppendLine(string.Format("Website: {0}", Website));
            sb.AppendLine(string.Format("ProductionMethod: {0}", ProductionMethod));
            sb.AppendLine(string.Format("JobsPerWeek: {0}", JobsPerWeek));
            // Each association gets its own line in list order, and duplicates are repeated.
            foreach (string association in Associations)
            {
                sb.AppendLine(string.Format("Association: {0}", association));
            }
            // An empty list still produces one Association line.
            if( Associations.Count == 0 )
            {
                // "{None}" is passed as an argument, so its braces are printed literally rather
                // than read as a format placeholder.
                sb.AppendLine(string.Format("Association: {0}", "{None}") );
            }
            return sb.ToString();
        }
    }
}
