/*
 * Update of a network period by id, giving its name and its start and end dates.
 */
namespace Welmetro.Entities.Request
{
    public class RequestUpdateNetworkPeriod
    {
        public int NetworkPeriodId { get; set; }
        public string Name { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
    }
}
