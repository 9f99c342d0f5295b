namespace SCMS.Api.Models
{
    /// <summary>
    /// A collection batch; only referenced as a property type by tests and drug tests.
    /// </summary>
    public class BatchModel
    {
    }
}
