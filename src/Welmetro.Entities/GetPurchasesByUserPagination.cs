/*
 * One user's purchase summaries as a page, with a record count.
 */
namespace Welmetro.Entities
{
    public class GetPurchasesByUserPagination
    {
        public List<PurchaseSummary> Purchases { get; set; }
        public int TotalRecords { get; set; }
    }
}
