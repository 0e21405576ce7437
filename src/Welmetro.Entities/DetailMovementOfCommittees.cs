/*
 * One commission movement line: the member, amount and description, a bank name and account
 * number, a voucher file, its status and an observation, with creation time.
 */
namespace Welmetro.Entities
{
    public class DetailMovementOfCommittees
    {
        public int Id { get; set; }
        public int UserId { get; set; }
        public string FullName { get; set; }
        public decimal Amount { get; set; }
        public string Description { get; set; }
        public string BankName { get; set; }
        public string AccountNumber { get; set; }
        public string VoucherFile { get; set; }
        public string Status { get; set; }
        public string Observation { get; set; }
        public DateTime CreatedAt { get; set; }
    }
}
