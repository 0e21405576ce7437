using Dapper;
using Melbera.Data;
using Welmetro.Data.Interfaces;

namespace Welmetro.Data
{
    public class UserCommissionDAL : IUserCommissionDAL
    {
        public bool HasCommissions(int userId)
        {
            using var connection = Connection.Open();
            return connection.ExecuteScalar<bool>("SELECT EXISTS (SELECT 1 FROM user_commission WHERE user_id = @userId)", new { userId });
        }

        // The commission engine: for approved purchases, each up-line user whose level matches a rule of the purchase type
        // gets a Pending row of total × percent / 100 in the purchase's period; filters are optional (null = all);
        // a (purchase, bonus type, user) that already has a row is skipped. Answers the rows written.
        public int InsertCommissions(int? purchaseId, int? networkPeriodId, string bonusType)
        {
            using var connection = Connection.Open();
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
    }
}
