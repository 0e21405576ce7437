/*
 * Admin update of a wholesale movement by id: a new status string, a voucher file string and
 * observation text.
 */
namespace Welmetro.Entities.Request
{
    public class RequestUpdateMovementOfCommitteesWholesaleByAdmin
    {
        public int MovementId { get; set; }
        public string Status { get; set; }
        public string VoucherFile { get; set; }
        public string Observation { get; set; }
    }
}
