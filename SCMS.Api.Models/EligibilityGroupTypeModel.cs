/*
 * Holds an eligibility group type id and description; the nested enum fixes four groups: drug,
 * health, training and background check.
 */
namespace SCMS.Api.Models
{
    public class EligibilityGroupTypeModel
    {
        public EligibilityGroupTypeIDs EligibilityGroupTypeID { get; set; }

        public string Description { get; set; }

        public enum EligibilityGroupTypeIDs
        {
            Drug = 1,
            Health = 2,
            Training = 3,
            BackgroundCheck = 4
        }
    }
}
