/*
 * One page of a purchase's detail lines, selected by purchase id and page settings.
 */
namespace Welmetro.Entities.Request
{
    public class RequestDetailPurchasesByPurchase
    {
        public int PurchaseId { get; set; }
        public int PageNumber { get; set; }
        public int PageSize { get; set; }
    }
}
