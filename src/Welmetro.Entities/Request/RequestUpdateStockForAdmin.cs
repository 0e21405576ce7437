/*
 * Admin stock change for one product in one store, with a quantity and a description.
 */
namespace Welmetro.Entities.Request
{
    public class RequestUpdateStockForAdmin
    {
        public int StoreId { get; set; }
        public int ProductId { get; set; }
        public int Quantity { get; set; }
        public string Description { get; set; }
    }
}
