/*
 * Holds a document's id, file name, description and document type.
 */
namespace SCMS.Api.Models
{
    public class DocumentModel
    {
        public int DocumentId { get; set;}

        public string FileName { get; set; }

        public string Description { get; set; }

        public DocumentTypeModel DocumentType { get; set; }
    }
}
