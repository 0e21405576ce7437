/*
 * A package with id, name and price for the user edit screen.
 */
namespace Welmetro.Entities
{
    public class PackageForUserEdit
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public decimal Price { get; set; }
    }
}
