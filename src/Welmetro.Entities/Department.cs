/*
 * A department, to which Province rows point through DepartmentId.
 */
namespace Welmetro.Entities
{
    public class Department
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
