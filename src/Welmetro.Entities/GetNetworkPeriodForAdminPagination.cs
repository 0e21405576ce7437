/*
 * A page of network periods for the admin list, with a record count.
 */
namespace Welmetro.Entities
{
    public class GetNetworkPeriodForAdminPagination
    {
        public List<NetworkPeriod> NetworkPeriods { get; set; }
        public int TotalRecords { get; set; }
    }
}
