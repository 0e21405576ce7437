/*
 * Wholesale purchase type row: name, decimal minimum amount and decimal discount percent.
 */
namespace Welmetro.Entities
{
    public class TypePurchaseWholesale
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public decimal MinimumAmount { get; set; }
        public decimal DiscountPercent { get; set; }
    }
}
