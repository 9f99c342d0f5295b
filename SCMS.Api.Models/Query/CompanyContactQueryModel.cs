/*
 * Adds optional company, primary-contact and designated-rep filters to the paging and sort fields.
 */
namespace SCMS.Api.Models.Query
{
    public class CompanyContactQueryModel : QueryModel
    {
        public int? CompanyId { get; set; }

        public bool? IsPrimaryContact { get; set; }

        public bool? IsDesignatedRep { get; set; }
    }
}
