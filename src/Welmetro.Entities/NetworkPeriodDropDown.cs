/*
 * A network period reduced to id and name for a selector.
 */
namespace Welmetro.Entities
{
    public class NetworkPeriodDropDown
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
