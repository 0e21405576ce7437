/*
 * Wraps a single purchase id as a request body.
 */
namespace Welmetro.Entities.Request
{
    public class RequestPurchaseId
    {
        public int PurchaseId { get; set; }
    }
}
