/*
 * Paging input for searching the products of one store by name.
 */
namespace Welmetro.Entities.Request
{
    public class RequestProductByNamePagination
    {
        public int StoreId { get; set; }
        public string Name { get; set; }
        public int PageNumber { get; set; }
        public int PageSize { get; set; }
    }
}
