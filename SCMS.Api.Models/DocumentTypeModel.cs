/*
 * Holds a document type's numeric id and its description.
 */
namespace SCMS.Api.Models
{
    public class DocumentTypeModel
    {
        public int DocumentTypeId { get; set; }

        public string Description { get; set; }
    }
}
