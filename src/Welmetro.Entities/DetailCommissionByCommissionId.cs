/*
 * One commission row in detail: who earns it, the period, the purchase it comes from, bonus type,
 * amount, status and time.
 */
namespace Welmetro.Entities
{
    public class DetailCommissionByCommissionId
    {
        public int Id { get; set; }
        public int UserId { get; set; }
        public string FullName { get; set; }
        public string NetworkPeriodName { get; set; }
        public int PurchaseId { get; set; }
        public string BonusType { get; set; }
        public decimal Amount { get; set; }
        public string Status { get; set; }
        public DateTime CreatedAt { get; set; }
    }
}
