/*
 * Wraps a single promotion amount id as a request body.
 */
namespace Welmetro.Entities.Request
{
    public class RequestPromotionAmountId
    {
        public int PromotionAmountId { get; set; }
    }
}
