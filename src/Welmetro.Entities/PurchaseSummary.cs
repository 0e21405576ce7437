/*
 * A purchase as one list row: buyer, store, purchase type, payment type and period by name, amount
 * and points totals, order and shipping status texts, and creation time. The admin, user and
 * wholesale purchase pages all use it.
 */
namespace Welmetro.Entities
{
    public class PurchaseSummary
    {
        public int Id { get; set; }
        public int UserId { get; set; }
        public string UserFullName { get; set; }
        public string StoreName { get; set; }
        public string TypePurchaseName { get; set; }
        public string TypePaymentName { get; set; }
        public string NetworkPeriodName { get; set; }
        public decimal TotalAmount { get; set; }
        public int TotalPoints { get; set; }
        public string Status { get; set; }
        public string ShippingStatus { get; set; }
        public DateTime CreatedAt { get; set; }
    }
}
