/*
 * A product as listed in a store, with its description, image, price, points and stock.
 */
namespace Welmetro.Entities
{
    public class ProductStore
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Image { get; set; }
        public decimal Price { get; set; }
        public int Points { get; set; }
        public int Stock { get; set; }
    }
}
