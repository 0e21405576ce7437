/*
 * Pages through the lines of one store inventory record, identified by its inventory id and store
 * id.
 */
namespace Welmetro.Entities.Request
{
    public class RequestDetailStoreInventoryForAdmin
    {
        public int StoreInventoryId { get; set; }
        public int StoreId { get; set; }
        public int PageNumber { get; set; }
        public int PageSize { get; set; }
    }
}
