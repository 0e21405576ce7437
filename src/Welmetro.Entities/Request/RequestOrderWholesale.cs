/*
 * Request body naming a store, a wholesale purchase type id and the ProductCart items ordered.
 */
namespace Welmetro.Entities.Request
{
    public class RequestOrderWholesale
    {
        public int StoreId { get; set; }
        public int TypePurchaseWholesaleId { get; set; }
        public List<ProductCart> Products { get; set; }
    }
}
