/*
 * Filter and paging input for listing wholesale orders by a status string.
 */
namespace Welmetro.Entities.Request
{
    public class RequestOrderWholesaleByAdmin
    {
        public string Status { get; set; }
        public int PageNumber { get; set; }
        public int PageSize { get; set; }
    }
}
