/*
 * Bundles login values, firm, year and branch, an OleClass flag, company contact details and a
 * licence date into one serialized object.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    /// <summary>The logged-in user as the client sends it in the AppUser header: database login, firm and year.</summary>
    [Serializable, DataContract]
    public class modUser : IDisposable
    {
        [DataMember] public string UserName { get; set; }
        [DataMember] public string Password { get; set; }
        [DataMember] public string DataString { get; set; }
        [DataMember] public string FirmNumber { get; set; }
        [DataMember] public string FinancialYear { get; set; }
        [DataMember] public string BranchID { get; set; }
        [DataMember] public bool OleClass { get; set; }
        [DataMember] public string FromEmailDisplayName { get; set; }
        [DataMember] public string CompanyPhone { get; set; }
        [DataMember] public string CompanyEmail { get; set; }
        [DataMember] public string WebSite { get; set; }
        [DataMember] public string CompanyAddress { get; set; }

        /// <summary>
        /// The body is empty, so disposing changes no value and the object stays readable after a
        /// using block.
        /// </summary>
        public void Dispose()
        {
        }
        /// <summary>
        /// With no Order set, DataContractSerializer writes members in alphabetical order, so
        /// declaring dLicencedt last does not move it in the output.
        /// </summary>
        [DataMember] public DateTime dLicencedt { get; set; }
    }
}
