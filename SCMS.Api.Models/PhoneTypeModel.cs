/*
 * Holds a phone type's id, name and description; the nested enum fixes eight types: work and home
 * land line, mobile and fax, then pager and other.
 */
namespace SCMS.Api.Models
{
    public class PhoneTypeModel
    {
        public int PhoneTypeId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public enum PhoneTypeIds
        {
            WorkLandLine = 1,
            WorkMobile = 2,
            WorkFax = 3,
            HomeLandLine = 4,
            HomeMobile = 5,
            HomeFax = 6,
            Pager = 7,
            Other = 8
        }
    }
}
