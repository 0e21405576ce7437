/*
 * A PromotionAmount45 entry: name, amount, the product and quantity it involves, and the start and
 * end dates it runs between.
 */
namespace Welmetro.Entities
{
    public class PromotionAmount45
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public decimal Amount { get; set; }
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        public int Quantity { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
    }
}
