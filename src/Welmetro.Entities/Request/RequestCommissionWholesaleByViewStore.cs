/*
 * Selects one store's wholesale commission for a given network period.
 */
namespace Welmetro.Entities.Request
{
    public class RequestCommissionWholesaleByViewStore
    {
        public int StoreId { get; set; }
        public int NetworkPeriodId { get; set; }
    }
}
