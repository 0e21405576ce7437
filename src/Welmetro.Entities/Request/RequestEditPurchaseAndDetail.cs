/*
 * Loads a purchase for editing together with one page of its lines.
 */
namespace Welmetro.Entities.Request
{
    public class RequestEditPurchaseAndDetail
    {
        public int PurchaseId { get; set; }
        public int PageNumber { get; set; }
        public int PageSize { get; set; }
    }
}
