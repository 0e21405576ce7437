/*
 * A province, linked to its department by DepartmentId; districts point here through ProvinceId.
 */
namespace Welmetro.Entities
{
    public class Province
    {
        public int Id { get; set; }
        public int DepartmentId { get; set; }
        public string Name { get; set; }
    }
}
