/*
 * One page of store inventory rows with the total record count.
 */
namespace Welmetro.Entities
{
    public class StoreInventoryPagination
    {
        public List<StoreInventory> StoreInventories { get; set; }
        public int TotalRecords { get; set; }
    }
}
