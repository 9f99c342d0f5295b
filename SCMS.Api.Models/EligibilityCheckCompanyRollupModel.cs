/*
 * Counts eligibility checks for one company, grouped by check type and a resolved status that may
 * be null.
 */
namespace SCMS.Api.Models
{
    public class EligibilityCheckCompanyRollupModel
    {
        public CompanyHeaderModel Company { get; set; }

        public EligibilityCheckTypes CheckType { get; set; }

        public EligibilityStatus? ResolvedStatus { get; set; }

        public int NumberOfChecks { get; set; }
    }
}
