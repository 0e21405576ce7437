/*
 * A purchase detail line flattened for reporting, carrying the purchase id, date and buyer's name
 * so that each row stands alone.
 */
namespace Welmetro.Entities
{
    public class PurchaseDetailReport
    {
        public int PurchaseId { get; set; }
        public DateTime CreatedAt { get; set; }
        public string UserFullName { get; set; }
        public string ProductName { get; set; }
        public int Quantity { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal Subtotal { get; set; }
        public int Points { get; set; }
        public bool Gift { get; set; }
    }
}
