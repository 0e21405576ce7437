/*
 * Result of saving a purchase: its id, total amount and total points.
 */
namespace Welmetro.Entities
{
    public class ResponseSavePurchase
    {
        public int PurchaseId { get; set; }
        public decimal TotalAmount { get; set; }
        public int TotalPoints { get; set; }
    }
}
