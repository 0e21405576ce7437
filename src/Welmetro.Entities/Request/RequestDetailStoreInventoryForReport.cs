/*
 * Picks the store whose inventory detail goes into a report.
 */
namespace Welmetro.Entities.Request
{
    public class RequestDetailStoreInventoryForReport
    {
        public int StoreId { get; set; }
    }
}
