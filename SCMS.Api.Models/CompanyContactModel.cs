/*
 * Holds one contact person at a company, with name parts, position, optional prefix and address
 * ids, notes, role and mailing-list flags, and a username.
 */
namespace SCMS.Api.Models
{
    public class CompanyContactModel
    {
        public int CompanyContactId { get; set; }

        public int CompanyId { get; set; }

        public string ContactName { get; set; }

        public int? PrefixId { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string Position { get; set; }

        /// <summary>
        /// Nullable, so a contact need not be linked to any company address.
        /// </summary>
        public int? CompanyAddressId { get; set; }

        public string Notes { get; set; }

        public string Association { get; set; }

        public string Website { get; set; }

        public bool PrimaryContact { get; set; }

        public bool DesignatedRep { get; set; }

        public bool NewsLetter { get; set; }

        public bool ChristmasList { get; set; }

        public string Username { get; set; }
    }
}
