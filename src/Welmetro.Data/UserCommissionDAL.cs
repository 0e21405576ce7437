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
    }
}
