/*
 * Result of saving a wholesale order: its id and its decimal total amount.
 */
namespace Welmetro.Entities
{
    public class ResponseOrderWholesale
    {
        public int OrderWholesaleId { get; set; }
        public decimal TotalAmount { get; set; }
    }
}
