/*
 * Cart state for a purchase: user, store, purchase type and ProductCart items. Unlike
 * RequestPurchases, it has no payment type.
 */
namespace Welmetro.Entities.Request
{
    public class SessionPurchase
    {
        public int UserId { get; set; }
        public int StoreId { get; set; }
        public int TypePurchaseId { get; set; }
        public List<ProductCart> Products { get; set; }
    }
}
