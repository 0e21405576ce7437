using Dapper;
using Melbera.Data;
using Welmetro.Data.Interfaces;

namespace Welmetro.Data
{
    public class PurchaseDAL : IPurchaseDAL
    {
        public bool HasPurchases(int userId)
        {
            using var connection = Connection.Open();
            return connection.ExecuteScalar<bool>("SELECT EXISTS (SELECT 1 FROM purchase WHERE user_id = @userId)", new { userId });
        }
    }
}
