/*
 * Name, start date and end date for a new network period.
 */
namespace Welmetro.Entities.Request
{
    public class RequestCreateNetworkPeriod
    {
        public string Name { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
    }
}
