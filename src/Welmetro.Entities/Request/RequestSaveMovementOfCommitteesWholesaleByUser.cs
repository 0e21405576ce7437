/*
 * Store-side input for a wholesale movement entry: store id, decimal amount, bank name and account
 * number.
 */
namespace Welmetro.Entities.Request
{
    public class RequestSaveMovementOfCommitteesWholesaleByUser
    {
        public int StoreId { get; set; }
        public decimal Amount { get; set; }
        public string BankName { get; set; }
        public string AccountNumber { get; set; }
    }
}
