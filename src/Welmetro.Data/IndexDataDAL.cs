/*
 * Builds a member's summary in one query: the active period's name, the member's Approved purchase
 * amount and points in that period, direct and whole-network partner counts, the period's
 * commissions and the movement balance.
 */
using Dapper;
using Melbera.Data;
using Welmetro.Data.Interfaces;
using Welmetro.Entities;

namespace Welmetro.Data
{
    public class IndexDataDAL : IIndexDataDAL
    {
        // The member's figures in the active period, network and balance; null when the user is unknown
        public IndexData GetIndexData(int userId)
        {
            using var connection = Connection.Open();
            // Each figure is a scalar subquery over the users row, and COALESCE turns an empty
            // result into 0. With no active period the CTE is empty, so the name is NULL and every
            // figure tied to the period is 0. In user_network, level 1 counts direct partners and
            // level >= 1 counts every depth. The balance leaves out Rejected movements.
            return connection.QueryFirstOrDefault<IndexData>(@"
                WITH period AS (SELECT id, name FROM active_network_period)
                SELECT (SELECT name FROM period) AS network_period_name,
                       (SELECT COALESCE(SUM(p.total_amount), 0) FROM purchase p
                        WHERE p.user_id = u.id AND p.status = 'Approved' AND p.network_period_id = (SELECT id FROM period)) AS purchase_amount,
                       (SELECT COALESCE(SUM(p.total_points), 0)::int FROM purchase p
                        WHERE p.user_id = u.id AND p.status = 'Approved' AND p.network_period_id = (SELECT id FROM period)) AS purchase_points,
                       (SELECT COUNT(*)::int FROM user_network n WHERE n.ancestor_id = u.id AND n.level = 1) AS direct_partners,
                       (SELECT COUNT(*)::int FROM user_network n WHERE n.ancestor_id = u.id AND n.level >= 1) AS network_partners,
                       (SELECT COALESCE(SUM(c.amount), 0) FROM user_commission c
                        WHERE c.user_id = u.id AND c.network_period_id = (SELECT id FROM period)) AS total_commission,
                       (SELECT COALESCE(SUM(m.amount), 0) FROM movement_of_committees m WHERE m.user_id = u.id AND m.status <> 'Rejected') AS balance
                FROM users u WHERE u.id = @userId", new { userId });
        }
    }
}
