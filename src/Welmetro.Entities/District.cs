/*
 * A district, linked to its province through ProvinceId.
 */
namespace Welmetro.Entities
{
    public class District
    {
        public int Id { get; set; }
        public int ProvinceId { get; set; }
        public string Name { get; set; }
    }
}
