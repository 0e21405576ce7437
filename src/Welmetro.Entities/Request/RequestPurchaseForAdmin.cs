/*
 * Admin purchase listing input: a status string, a network period id that can be null, and page
 * number and size.
 */
namespace Welmetro.Entities.Request
{
    public class RequestPurchaseForAdmin
    {
        public string Status { get; set; }
        public int? NetworkPeriodId { get; set; }
        public int PageNumber { get; set; }
        public int PageSize { get; set; }
    }
}
