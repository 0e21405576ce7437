/*
 * A store's wholesale order as one row: store, the wholesale purchase type by name, total, order
 * and shipping status texts, payment image, operation number and creation time.
 */
namespace Welmetro.Entities
{
    public class OrderWholesale
    {
        public int Id { get; set; }
        public int StoreId { get; set; }
        public string StoreName { get; set; }
        public string TypePurchaseWholesaleName { get; set; }
        public decimal TotalAmount { get; set; }
        public string Status { get; set; }
        public string ShippingStatus { get; set; }
        public string PaymentImage { get; set; }
        public string OperationNumber { get; set; }
        public DateTime CreatedAt { get; set; }
    }
}
