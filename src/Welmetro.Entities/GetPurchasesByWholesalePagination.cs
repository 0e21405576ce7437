/*
 * Purchase summaries for the wholesale listing as a page, with a record count.
 */
namespace Welmetro.Entities
{
    public class GetPurchasesByWholesalePagination
    {
        public List<PurchaseSummary> Purchases { get; set; }
        public int TotalRecords { get; set; }
    }
}
