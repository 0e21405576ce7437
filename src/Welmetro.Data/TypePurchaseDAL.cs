/*
 * Reads purchase types with their discount percent and affiliation flag, and tells whether a user
 * already has an approved purchase of any affiliation type.
 */
using Dapper;
using Melbera.Data;
using Welmetro.Data.Interfaces;
using Welmetro.Entities;

namespace Welmetro.Data
{
    public class TypePurchaseDAL : ITypePurchaseDAL
    {
        public List<TypePurchase> GetTypePurchases()
        {
            using var connection = Connection.Open();
            return connection.Query<TypePurchase>("SELECT id, name, discount_percent, affiliation FROM type_purchase ORDER BY id").ToList();
        }

        public bool HasApprovedAffiliation(int userId)
        {
            using var connection = Connection.Open();
            // True when at least one such purchase exists; a user with none, or an unknown user,
            // gives false.
            return connection.ExecuteScalar<bool>(@"
                SELECT EXISTS (SELECT 1 FROM purchase p JOIN type_purchase t ON t.id = p.type_purchase_id
                               WHERE p.user_id = @userId AND p.status = 'Approved' AND t.affiliation)", new { userId });
        }
    }
}
