/*
 * User input for a movement entry: user id, decimal amount, bank name and account number.
 */
namespace Welmetro.Entities.Request
{
    public class RequestSaveMovementOfCommitteesByUser
    {
        public int UserId { get; set; }
        public decimal Amount { get; set; }
        public string BankName { get; set; }
        public string AccountNumber { get; set; }
    }
}
