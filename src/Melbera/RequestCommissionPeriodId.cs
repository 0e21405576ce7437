namespace Melbera.Entities.Request
{
    /// <summary>
    /// Request body carrying only the id of a network period.
    /// </summary>
    public class RequestCommissionPeriodId
    {
        public int NetworkPeriodId { get; set; }
    }
}
