/*
 * Page number and size for the admin list of network periods.
 */
namespace Welmetro.Entities.Request
{
    public class RequestNetworkPeriodForAdmin
    {
        public int PageNumber { get; set; }
        public int PageSize { get; set; }
    }
}
