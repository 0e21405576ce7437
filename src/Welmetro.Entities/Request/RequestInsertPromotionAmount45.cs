/*
 * Fields to create a PromotionAmount45 entry: the same values PromotionAmount45 holds, without the
 * id or product name.
 */
namespace Welmetro.Entities.Request
{
    public class RequestInsertPromotionAmount45
    {
        public string Name { get; set; }
        public decimal Amount { get; set; }
        public int ProductId { get; set; }
        public int Quantity { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
    }
}
