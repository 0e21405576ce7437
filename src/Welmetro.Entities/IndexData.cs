/*
 * Figures for a member's home page in one period: purchase amount and points, direct and network
 * partner counts, total commission and balance.
 */
namespace Welmetro.Entities
{
    public class IndexData
    {
        public string NetworkPeriodName { get; set; }
        public decimal PurchaseAmount { get; set; }
        public int PurchasePoints { get; set; }
        public int DirectPartners { get; set; }
        public int NetworkPartners { get; set; }
        public decimal TotalCommission { get; set; }
        public decimal Balance { get; set; }
    }
}
