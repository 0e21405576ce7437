/*
 * A purchase loaded for admin editing: buyer, store, the purchase type, payment type and period
 * ids, totals, the order and shipping status texts, payment proof and an observation. DepositDate
 * is nullable, so a purchase may carry none.
 */
namespace Welmetro.Entities
{
    public class EditPurchaseAdmin
    {
        public int Id { get; set; }
        public int UserId { get; set; }
        public string UserFullName { get; set; }
        public int StoreId { get; set; }
        public string StoreName { get; set; }
        public int TypePurchaseId { get; set; }
        public int TypePaymentId { get; set; }
        public int NetworkPeriodId { get; set; }
        public decimal TotalAmount { get; set; }
        public int TotalPoints { get; set; }
        public string Status { get; set; }
        public string ShippingStatus { get; set; }
        public string PaymentImage { get; set; }
        public string OperationNumber { get; set; }
        public DateTime? DepositDate { get; set; }
        public string Observation { get; set; }
        public DateTime CreatedAt { get; set; }
    }
}
