/*
 * A request to add a quantity of a product, tied to one store.
 */
namespace Welmetro.Entities.Request
{
    public class RequestAddProductCart
    {
        public int StoreId { get; set; }
        public int ProductId { get; set; }
        public int Quantity { get; set; }
    }
}
