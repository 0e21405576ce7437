/*
 * Stores network periods, each a name with a start and an end date, and reads them for admin
 * paging, detail, the active period and dropdown lists. Every select casts both dates to
 * timestamp, so they arrive at midnight. The active period comes from active_network_period, the
 * same source IndexDataDAL uses.
 */
using Dapper;
using Melbera.Data;
using Welmetro.Data.Interfaces;
using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace Welmetro.Data
{
    public class NetworkPeriodDAL : INetworkPeriodDAL
    {
        public void CreateNetworkPeriod(RequestCreateNetworkPeriod request)
        {
            using var connection = Connection.Open();
            // Inserts the period as given, with no check against other periods.
            connection.Execute("INSERT INTO network_period (name, start_date, end_date) VALUES (@Name, @StartDate, @EndDate)", request);
        }

        // Answers the number of rows updated (0 when the id is unknown)
        public int UpdateNetworkPeriod(RequestUpdateNetworkPeriod request)
        {
            using var connection = Connection.Open();
            return connection.Execute("UPDATE network_period SET name = @Name, start_date = @StartDate, end_date = @EndDate WHERE id = @NetworkPeriodId", request);
        }

        public GetNetworkPeriodForAdminPagination GetNetworkPeriodForAdmin(RequestNetworkPeriodForAdmin request)
        {
            using var connection = Connection.Open();
            // For example, PageNumber 1 with PageSize 10 gives OFFSET 0. The count ignores paging.
            using var results = connection.QueryMultiple(@"
                SELECT id, name, start_date::timestamp AS start_date, end_date::timestamp AS end_date FROM network_period
                ORDER BY start_date DESC, id DESC LIMIT @PageSize OFFSET (@PageNumber - 1) * @PageSize;
                SELECT COUNT(*)::int FROM network_period", request);
            return new GetNetworkPeriodForAdminPagination
            {
                NetworkPeriods = results.Read<NetworkPeriod>().ToList(),
                TotalRecords = results.ReadSingle<int>()
            };
        }

        public NetworkPeriod GetNetworkPeriodDetailForAdmin(int networkPeriodId)
        {
            using var connection = Connection.Open();
            // Null when the id is unknown.
            return connection.QueryFirstOrDefault<NetworkPeriod>("SELECT id, name, start_date::timestamp AS start_date, end_date::timestamp AS end_date FROM network_period WHERE id = @networkPeriodId", new { networkPeriodId });
        }

        // The period whose dates contain today; the latest started when several do
        public NetworkPeriod GetNetworkPeriodActive()
        {
            using var connection = Connection.Open();
            // Null when no row matches.
            return connection.QueryFirstOrDefault<NetworkPeriod>(@"
                SELECT id, name, start_date::timestamp AS start_date, end_date::timestamp AS end_date FROM active_network_period");
        }

        // Periods that have started, newest first
        public List<NetworkPeriodDropDown> GetNetworkPeriodForMLM()
        {
            using var connection = Connection.Open();
            // Includes the active period and past ones, and leaves out periods starting after the
            // database's CURRENT_DATE.
            return connection.Query<NetworkPeriodDropDown>("SELECT id, name FROM network_period WHERE start_date <= CURRENT_DATE ORDER BY start_date DESC, id DESC").ToList();
        }

        public List<NetworkPeriodDropDown> ListAllNetworkPeriod()
        {
            using var connection = Connection.Open();
            // Includes future periods as well, newest start first.
            return connection.Query<NetworkPeriodDropDown>("SELECT id, name FROM network_period ORDER BY start_date DESC, id DESC").ToList();
        }
    }
}
