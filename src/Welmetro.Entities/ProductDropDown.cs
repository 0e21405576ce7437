/*
 * A product reduced to id and name for selection lists.
 */
namespace Welmetro.Entities
{
    public class ProductDropDown
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
