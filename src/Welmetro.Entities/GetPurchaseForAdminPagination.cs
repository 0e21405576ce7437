/*
 * Purchase summaries as one admin page, with a record count.
 */
namespace Welmetro.Entities
{
    public class GetPurchaseForAdminPagination
    {
        public List<PurchaseSummary> Purchases { get; set; }
        public int TotalRecords { get; set; }
    }
}
