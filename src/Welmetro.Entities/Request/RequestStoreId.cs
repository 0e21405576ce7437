/*
 * Wraps a single store id as a request body.
 */
namespace Welmetro.Entities.Request
{
    public class RequestStoreId
    {
        public int StoreId { get; set; }
    }
}
