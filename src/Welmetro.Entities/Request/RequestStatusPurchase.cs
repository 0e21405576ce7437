/*
 * Wraps a purchase status string as a request body.
 */
namespace Welmetro.Entities.Request
{
    public class RequestStatusPurchase
    {
        public string Status { get; set; }
    }
}
