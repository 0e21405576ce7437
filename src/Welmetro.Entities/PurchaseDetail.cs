/*
 * One product line of a purchase: quantity, unit price, subtotal and points, with a Gift flag on
 * each line.
 */
namespace Welmetro.Entities
{
    public class PurchaseDetail
    {
        public int Id { get; set; }
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        public int Quantity { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal Subtotal { get; set; }
        public int Points { get; set; }
        public bool Gift { get; set; }
    }
}
