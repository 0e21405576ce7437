/*
 * Admin commission listing input: network period id, search text, page number and page size.
 */
namespace Welmetro.Entities.Request
{
    public class RequestUserCommissionForAdmin
    {
        public int NetworkPeriodId { get; set; }
        public string Search { get; set; }
        public int PageNumber { get; set; }
        public int PageSize { get; set; }
    }
}
