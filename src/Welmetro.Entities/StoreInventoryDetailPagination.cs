/*
 * One page of inventory detail rows with the total record count.
 */
namespace Welmetro.Entities
{
    public class StoreInventoryDetailPagination
    {
        public List<StoreInventoryDetail> StoreInventoryDetails { get; set; }
        public int TotalRecords { get; set; }
    }
}
