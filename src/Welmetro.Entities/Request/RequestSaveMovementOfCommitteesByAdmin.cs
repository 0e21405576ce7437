/*
 * Admin input for a movement entry: user id, decimal amount and description.
 */
namespace Welmetro.Entities.Request
{
    public class RequestSaveMovementOfCommitteesByAdmin
    {
        public int UserId { get; set; }
        public decimal Amount { get; set; }
        public string Description { get; set; }
    }
}
