namespace SCMS.Api.Models
{
    /// <summary>
    /// A participant's address; only referenced as a property type by participants.
    /// </summary>
    public class AddressModel
    {
    }
}
