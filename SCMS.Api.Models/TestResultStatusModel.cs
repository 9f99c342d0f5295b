/*
 * Holds a test result status and name; the nested enum fixes negative, positive and incomplete as
 * 1, 2 and 3.
 */
namespace SCMS.Api.Models
{
    public class TestResultStatusModel
    {
        public TestResultStatusIds TestResultStatusId { get; set; }

        public string Name { get; set; }

        public enum TestResultStatusIds
        {
            Negative = 1,
            Positive = 2,
            Incomplete = 3
        }
    }
}
