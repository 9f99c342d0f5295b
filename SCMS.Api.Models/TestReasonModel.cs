/*
 * Holds a test reason type's numeric id and name.
 */
namespace SCMS.Api.Models
{
    public class TestReasonModel
    {
        public int TestReasonTypeId { get; set; }

        public string Name { get; set; }
    }
}
