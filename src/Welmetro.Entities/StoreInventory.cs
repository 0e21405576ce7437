/*
 * One store inventory row: the stock count of a product in a store, plus the product name.
 */
namespace Welmetro.Entities
{
    public class StoreInventory
    {
        public int Id { get; set; }
        public int StoreId { get; set; }
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        public int Stock { get; set; }
    }
}
