/*
 * A product shown on the index page: name, image and price.
 */
namespace Welmetro.Entities
{
    public class ProductsIndexPresentation
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Image { get; set; }
        public decimal Price { get; set; }
    }
}
