/*
 * Identifies one commission movement by its id.
 */
namespace Welmetro.Entities.Request
{
    public class RequestMovementOfCommitteesId
    {
        public int MovementId { get; set; }
    }
}
