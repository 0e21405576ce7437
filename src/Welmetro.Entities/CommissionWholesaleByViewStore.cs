/*
 * One store's row in the wholesale commission view: sales amount, percent, commission amount and
 * balance.
 */
namespace Welmetro.Entities
{
    public class CommissionWholesaleByViewStore
    {
        public int StoreId { get; set; }
        public string StoreName { get; set; }
        public decimal SalesAmount { get; set; }
        public decimal Percent { get; set; }
        public decimal Amount { get; set; }
        public decimal Balance { get; set; }
    }
}
