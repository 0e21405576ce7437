/*
 * One stock movement line for an inventory row: quantity, stock after the movement, description,
 * product name and creation time.
 */
namespace Welmetro.Entities
{
    public class StoreInventoryDetail
    {
        public int Id { get; set; }
        public int StoreInventoryId { get; set; }
        public string ProductName { get; set; }
        public int Quantity { get; set; }
        public int StockAfter { get; set; }
        public string Description { get; set; }
        public DateTime CreatedAt { get; set; }
    }
}
