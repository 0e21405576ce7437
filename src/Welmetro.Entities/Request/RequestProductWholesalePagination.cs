/*
 * Paging input only, with page number and page size, for wholesale product listings.
 */
namespace Welmetro.Entities.Request
{
    public class RequestProductWholesalePagination
    {
        public int PageNumber { get; set; }
        public int PageSize { get; set; }
    }
}
