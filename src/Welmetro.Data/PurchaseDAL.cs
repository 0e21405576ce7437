using Dapper;
using Melbera.Data;
using Welmetro.Data.Interfaces;

namespace Welmetro.Data
{
    public class PurchaseDAL : IPurchaseDAL
    {
        // The member's own approved purchase points in the period
        public int GetApprovedPoints(int userId, int networkPeriodId)
        {
            using var connection = Connection.Open();
            return connection.ExecuteScalar<int>("SELECT COALESCE(SUM(total_points), 0)::int FROM purchase WHERE user_id = @userId AND network_period_id = @networkPeriodId AND status = 'Approved'", new { userId, networkPeriodId });
        }
    }
}
