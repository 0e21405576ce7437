/*
 * Deposit proof for a wholesale order: order id, payment image string and operation number.
 */
namespace Welmetro.Entities.Request
{
    public class RequestSavePaymentDepositWholesale
    {
        public int OrderWholesaleId { get; set; }
        public string PaymentImage { get; set; }
        public string OperationNumber { get; set; }
    }
}
