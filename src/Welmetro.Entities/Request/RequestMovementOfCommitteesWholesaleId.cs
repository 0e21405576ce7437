/*
 * Identifies one wholesale commission movement by its id.
 */
namespace Welmetro.Entities.Request
{
    public class RequestMovementOfCommitteesWholesaleId
    {
        public int MovementId { get; set; }
    }
}
