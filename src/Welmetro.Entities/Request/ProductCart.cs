/*
 * A product id and quantity forming one cart line in a request.
 */
namespace Welmetro.Entities.Request
{
    public class ProductCart
    {
        public int ProductId { get; set; }
        public int Quantity { get; set; }
    }
}
