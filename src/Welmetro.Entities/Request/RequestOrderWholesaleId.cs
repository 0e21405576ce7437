/*
 * Wraps a single wholesale order id as a request body.
 */
namespace Welmetro.Entities.Request
{
    public class RequestOrderWholesaleId
    {
        public int OrderWholesaleId { get; set; }
    }
}
