/*
 * Product create input: name, description, image string, Price and WholesalePrice as decimals,
 * integer points and active flag.
 */
namespace Welmetro.Entities
{
    public class SaveProduct
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string Image { get; set; }
        public decimal Price { get; set; }
        public decimal WholesalePrice { get; set; }
        public int Points { get; set; }
        public bool Active { get; set; }
    }
}
