/*
 * Writes and reads member commissions in user_commission. InsertCommissions derives rows from
 * approved purchases, the user_network ancestry table and the commission rules.
 * DeletePendingCommissions clears a period's Pending rows of one bonus type so that a later
 * InsertCommissions call can rebuild them, while rows in other statuses stay and block
 * reinsertion. The other methods sum or list these rows per member, per period or per row for
 * member and admin views, and an admin can change a Pending amount.
 */
using Dapper;
using Melbera.Data;
using Welmetro.Data.Interfaces;
using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace Welmetro.Data
{
    public class UserCommissionDAL : IUserCommissionDAL
    {
        public bool HasCommissions(int userId)
        {
            using var connection = Connection.Open();
            // Any row counts, in any period or status.
            return connection.ExecuteScalar<bool>("SELECT EXISTS (SELECT 1 FROM user_commission WHERE user_id = @userId)", new { userId });
        }

        // The commission engine: for approved purchases, each up-line user whose level matches a rule of the purchase type
        // gets a Pending row of total × percent / 100 in the purchase's period; filters are optional (null = all);
        // a (purchase, bonus type, user) that already has a row is skipped. Answers the rows written.
        public int InsertCommissions(int? purchaseId, int? networkPeriodId, string bonusType)
        {
            using var connection = Connection.Open();
            // user_network has a level 0 row for each user itself (see RegisterUser), so a rule at
            // level 0 pays the buyer. For example, a total of 150.00 at 7.5 percent gives 11.25
            // after rounding to two places. The NOT EXISTS check looks at rows of every status, so
            // a rerun adds only the rows still missing, and Execute returns that count.
            return connection.Execute(@"
                INSERT INTO user_commission (user_id, network_period_id, purchase_id, bonus_type, amount, status)
                SELECT n.ancestor_id, p.network_period_id, p.id, r.bonus_type, ROUND(p.total_amount * r.percent / 100, 2), 'Pending'
                FROM purchase p
                JOIN user_network n ON n.user_id = p.user_id
                JOIN commission_rule r ON r.type_purchase_id = p.type_purchase_id AND r.level = n.level
                WHERE p.status = 'Approved'
                  AND (@purchaseId IS NULL OR p.id = @purchaseId)
                  AND (@networkPeriodId IS NULL OR p.network_period_id = @networkPeriodId)
                  AND (@bonusType IS NULL OR r.bonus_type = @bonusType)
                  AND NOT EXISTS (SELECT 1 FROM user_commission c
                                  WHERE c.purchase_id = p.id AND c.bonus_type = r.bonus_type AND c.user_id = n.ancestor_id)",
                new { purchaseId, networkPeriodId, bonusType });
        }

        public bool ExistsNetworkPeriod(int networkPeriodId)
        {
            using var connection = Connection.Open();
            return connection.ExecuteScalar<bool>("SELECT EXISTS (SELECT 1 FROM network_period WHERE id = @networkPeriodId)", new { networkPeriodId });
        }

        // Before a recalculation: the bonus type's Pending rows of the period (ToBeReceived rows stay)
        public void DeletePendingCommissions(int networkPeriodId, string bonusType)
        {
            using var connection = Connection.Open();
            // Only rows whose status is exactly Pending are removed; other bonus types are
            // untouched.
            connection.Execute("DELETE FROM user_commission WHERE network_period_id = @networkPeriodId AND bonus_type = @bonusType AND status = 'Pending'", new { networkPeriodId, bonusType });
        }

        // The member's totals of the period by bonus type
        public CommissionByUser GetCommissionByUser(int userId, int networkPeriodId)
        {
            using var connection = Connection.Open();
            // An aggregate without GROUP BY yields exactly one row, so QuerySingle holds even when
            // the member has no commissions, and COALESCE turns the empty sums into 0. Bonus types
            // other than the four named ones still count in total_commission.
            return connection.QuerySingle<CommissionByUser>(@"
                SELECT COALESCE(SUM(amount) FILTER (WHERE bonus_type = 'PatronBonus'), 0) AS patron_bonus,
                       COALESCE(SUM(amount) FILTER (WHERE bonus_type = 'TeamBonus'), 0) AS team_bonus,
                       COALESCE(SUM(amount) FILTER (WHERE bonus_type = 'RTIBonus'), 0) AS rti_bonus,
                       COALESCE(SUM(amount) FILTER (WHERE bonus_type = 'RetirementBonus'), 0) AS retirement_bonus,
                       COALESCE(SUM(amount), 0) AS total_commission
                FROM user_commission WHERE user_id = @userId AND network_period_id = @networkPeriodId", new { userId, networkPeriodId });
        }

        // Per member totals of the period, optionally searched on names, document or email
        public GetUserCommissionPagination GetUserCommissionForAdmin(RequestUserCommissionForAdmin request)
        {
            using var connection = Connection.Open();
            // The FROM/WHERE text is shared by both statements, so the page and the count see the
            // same members. A null Search turns off the text match, which ignores case and covers
            // full name, document number and email.
            const string filter = @"
                FROM user_commission c JOIN users u ON u.id = c.user_id
                WHERE c.network_period_id = @NetworkPeriodId
                  AND (@Search IS NULL OR u.first_name || ' ' || u.last_name ILIKE '%' || @Search || '%'
                       OR u.document_number ILIKE '%' || @Search || '%' OR u.email ILIKE '%' || @Search || '%')";
            // Parameters bind by name from the request's properties. Members are ranked by total,
            // with ties broken by id so pages stay stable. COUNT(DISTINCT u.id) counts groups
            // rather than rows, ::int turns PostgreSQL's bigint count into int, and the two
            // results must be read in statement order.
            using var results = connection.QueryMultiple(@"
                SELECT u.id AS user_id, u.first_name || ' ' || u.last_name AS full_name, u.document_number, SUM(c.amount) AS total_commission" + filter + @"
                GROUP BY u.id ORDER BY total_commission DESC, u.id LIMIT @PageSize OFFSET (@PageNumber - 1) * @PageSize;
                SELECT COUNT(DISTINCT u.id)::int" + filter, request);
            return new GetUserCommissionPagination
            {
                UserCommissions = results.Read<UserCommissionForAdmin>().ToList(),
                TotalRecords = results.ReadSingle<int>()
            };
        }

        public DetailCommissionByCommissionId GetDetailCommissionByCommissionId(int commissionId)
        {
            using var connection = Connection.Open();
            // Null when no row matches; the inner joins also leave out a commission whose user or
            // period row is missing.
            return connection.QueryFirstOrDefault<DetailCommissionByCommissionId>(SelectCommission + " WHERE c.id = @commissionId", new { commissionId });
        }

        // Only a Pending commission changes; false otherwise
        public bool UpdateCommissionUserByCommissionId(RequestUpdateCommissionByCommissionId request)
        {
            using var connection = Connection.Open();
            // The amount is written as given; Execute's affected count shows whether the id
            // matched a Pending row.
            return connection.Execute("UPDATE user_commission SET amount = @Amount WHERE id = @CommissionId AND status = 'Pending'", request) > 0;
        }

        // Every member with its patron and its commission total of the period
        public List<ReportNetworkWithCommission> GetReportNetworkWithCommission(int networkPeriodId)
        {
            using var connection = Connection.Open();
            // The LEFT JOIN keeps members without a patron, whose patron_name is then null; the
            // correlated subquery gives 0 for members with no commission in the period.
            return connection.Query<ReportNetworkWithCommission>(@"
                SELECT u.id AS user_id, u.first_name || ' ' || u.last_name AS full_name, u.document_number,
                       p.first_name || ' ' || p.last_name AS patron_name,
                       (SELECT COALESCE(SUM(c.amount), 0) FROM user_commission c WHERE c.user_id = u.id AND c.network_period_id = @networkPeriodId) AS total_commission
                FROM users u LEFT JOIN users p ON p.id = u.patron_id ORDER BY u.id", new { networkPeriodId }).ToList();
        }

        // Every commission row of the period
        public List<DetailCommissionByCommissionId> GetReportGeneralCommission(int networkPeriodId)
        {
            using var connection = Connection.Open();
            // Sorted by member, then by row id, so each member's rows sit together.
            return connection.Query<DetailCommissionByCommissionId>(SelectCommission + " WHERE c.network_period_id = @networkPeriodId ORDER BY c.user_id, c.id", new { networkPeriodId }).ToList();
        }

        /// <summary>
        /// Shared by the single-row read and the period report; the inner joins to users and
        /// network_period supply the member's name and the period's name.
        /// </summary>
        private const string SelectCommission = @"
            SELECT c.id, c.user_id, u.first_name || ' ' || u.last_name AS full_name, n.name AS network_period_name,
                   c.purchase_id, c.bonus_type, c.amount, c.status, c.created_at
            FROM user_commission c JOIN users u ON u.id = c.user_id JOIN network_period n ON n.id = c.network_period_id";
    }
}
