/*
 * Pricing of a cart for a purchase type: products, total amount and points, and a MinimumAmount.
 */
namespace Welmetro.Entities
{
    public class CalculationByTypePurchase
    {
        public List<CalculationProduct> Products { get; set; }
        public decimal TotalAmount { get; set; }
        public int TotalPoints { get; set; }
        public decimal MinimumAmount { get; set; }
    }
}
