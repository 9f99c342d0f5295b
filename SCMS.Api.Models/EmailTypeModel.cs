/*
 * Holds an email type's id, name and description.
 */
namespace SCMS.Api.Models
{
    public class EmailTypeModel
    {
        public int EmailTypeId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }
    }
}
