/*
 * Admin update of a purchase by id: purchase type id, payment type id and observation text.
 */
namespace Welmetro.Entities.Request
{
    public class RequestUpdatePurchaseAdmin
    {
        public int PurchaseId { get; set; }
        public int TypePurchaseId { get; set; }
        public int TypePaymentId { get; set; }
        public string Observation { get; set; }
    }
}
