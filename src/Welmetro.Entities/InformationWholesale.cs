/*
 * A store's wholesale activity in figures: purchase count and amount, plus pending delivery and
 * order counts.
 */
namespace Welmetro.Entities
{
    public class InformationWholesale
    {
        public string StoreName { get; set; }
        public int PurchasesCount { get; set; }
        public decimal PurchasesAmount { get; set; }
        public int PendingDeliveryCount { get; set; }
        public int PendingOrdersCount { get; set; }
    }
}
