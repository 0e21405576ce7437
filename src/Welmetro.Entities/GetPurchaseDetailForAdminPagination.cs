/*
 * Purchase detail lines as one admin page, with a record count.
 */
namespace Welmetro.Entities
{
    public class GetPurchaseDetailForAdminPagination
    {
        public List<PurchaseDetail> PurchaseDetails { get; set; }
        public int TotalRecords { get; set; }
    }
}
