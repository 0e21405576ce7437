/*
 * One product line of a wholesale order: product, quantity, unit price and subtotal as stored.
 */
namespace Welmetro.Entities
{
    public class OrderWholesaleDetail
    {
        public int Id { get; set; }
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        public int Quantity { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal Subtotal { get; set; }
    }
}
