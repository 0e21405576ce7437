/*
 * Paging input for listing the wholesale orders of one store id.
 */
namespace Welmetro.Entities.Request
{
    public class RequestOrderWholesaleByStore
    {
        public int StoreId { get; set; }
        public int PageNumber { get; set; }
        public int PageSize { get; set; }
    }
}
