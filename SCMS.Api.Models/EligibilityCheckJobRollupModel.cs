/*
 * Counts the eligible checks for one job and one check type.
 */
namespace SCMS.Api.Models
{
    public class EligibilityCheckJobRollupModel
    {
        public JobHeaderModel Job { get; set; }

        public EligibilityCheckTypes CheckType { get; set; }

        public int NumberOfEligibleChecks { get; set; }
    }
}
