/*
 * A product for wholesale ordering, with its wholesale price and stock.
 */
namespace Welmetro.Entities
{
    public class ProductWholesale
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Image { get; set; }
        public decimal WholesalePrice { get; set; }
        public int Stock { get; set; }
    }
}
