/*
 * Admin input for a wholesale movement entry: store id, decimal amount and description.
 */
namespace Welmetro.Entities.Request
{
    public class RequestSaveMovementOfCommitteesWholesaleByAdmin
    {
        public int StoreId { get; set; }
        public decimal Amount { get; set; }
        public string Description { get; set; }
    }
}
