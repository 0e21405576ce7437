/*
 * Lists wholesale purchase types with their minimum amount and discount percent, ordered by id, on
 * a connection opened for the call.
 */
using Dapper;
using Melbera.Data;
using Welmetro.Data.Interfaces;
using Welmetro.Entities;

namespace Welmetro.Data
{
    public class TypePurchaseWholesaleDAL : ITypePurchaseWholesaleDAL
    {
        public List<TypePurchaseWholesale> GetTypePurchaseWholesale()
        {
            using var connection = Connection.Open();
            return connection.Query<TypePurchaseWholesale>("SELECT id, name, minimum_amount, discount_percent FROM type_purchase_wholesale ORDER BY id").ToList();
        }
    }
}
