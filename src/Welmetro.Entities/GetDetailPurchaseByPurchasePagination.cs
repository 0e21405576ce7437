/*
 * A purchase's detail lines as one page, plus a record count.
 */
namespace Welmetro.Entities
{
    public class GetDetailPurchaseByPurchasePagination
    {
        public List<PurchaseDetail> PurchaseDetails { get; set; }
        public int TotalRecords { get; set; }
    }
}
