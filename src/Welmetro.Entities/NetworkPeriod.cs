/*
 * A network period with a name and its start and end dates.
 */
namespace Welmetro.Entities
{
    public class NetworkPeriod
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
    }
}
