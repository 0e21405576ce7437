/*
 * The date range of commission movements to include in a report.
 */
namespace Welmetro.Entities.Request
{
    public class RequestMovementOfCommitteesForReport
    {
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
    }
}
