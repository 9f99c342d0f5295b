/*
 * Holds a country's numeric id and name.
 */
namespace SCMS.Api.Models
{
    public class CountryModel
    {
        public int CountryId { get; set; }

        public string Name { get; set; }
    }
}
