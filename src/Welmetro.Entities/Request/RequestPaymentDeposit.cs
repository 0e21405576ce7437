/*
 * Deposit proof for a purchase id: an image string, an operation number and a deposit date that
 * can be null.
 */
namespace Welmetro.Entities.Request
{
    public class RequestPaymentDeposit
    {
        public int PurchaseId { get; set; }
        public string PaymentImage { get; set; }
        public string OperationNumber { get; set; }
        public DateTime? DepositDate { get; set; }
    }
}
