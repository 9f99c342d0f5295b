/*
 * Holds only a company's id and name, as a compact reference.
 */
namespace SCMS.Api.Models
{
    public class CompanyHeaderModel
    {
        public int CompanyId { get; set; }

        public string Name { get; set; }
    }
}
