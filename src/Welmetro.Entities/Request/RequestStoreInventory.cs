/*
 * Wraps a product id for a store inventory request.
 */
namespace Welmetro.Entities.Request
{
    public class RequestStoreInventory
    {
        public int ProductId { get; set; }
    }
}
