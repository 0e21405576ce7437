/*
 * Purchase request for a user at a store, with purchase type and payment type ids and the
 * ProductCart items.
 */
namespace Welmetro.Entities.Request
{
    public class RequestPurchases
    {
        public int UserId { get; set; }
        public int StoreId { get; set; }
        public int TypePurchaseId { get; set; }
        public int TypePaymentId { get; set; }
        public List<ProductCart> Products { get; set; }
    }
}
