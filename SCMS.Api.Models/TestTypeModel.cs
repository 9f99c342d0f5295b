/*
 * Holds a test type's id and name with the eligibility group it belongs to.
 */
namespace SCMS.Api.Models
{
    public class TestTypeModel
    {
        public int TestTypeId { get; set; }

        public string Name { get; set; }

        public EligibilityGroupTypeModel EligibilityGroupType { get; set; }
    }
}
