/*
 * Admin inventory listing input for one store, with search text, page number and page size.
 */
namespace Welmetro.Entities.Request
{
    public class RequestStoreInventoryForAdmin
    {
        public int StoreId { get; set; }
        public string Search { get; set; }
        public int PageNumber { get; set; }
        public int PageSize { get; set; }
    }
}
