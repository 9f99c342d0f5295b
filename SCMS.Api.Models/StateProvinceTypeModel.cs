/*
 * Holds a state or province type's numeric id and name.
 */
namespace SCMS.Api.Models
{
    public class StateProvinceTypeModel
    {
        public int StateProvinceTypeId { get; set; }

        public string Name { get; set; }
    }
}
