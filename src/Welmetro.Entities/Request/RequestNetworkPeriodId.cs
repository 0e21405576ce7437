namespace Welmetro.Entities.Request
{
    /// <summary>
    /// Body naming a network period, as recalculations and reports take it.
    /// </summary>
    public class RequestNetworkPeriodId
    {
        public int NetworkPeriodId { get; set; }
    }
}
