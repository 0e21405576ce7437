using Dapper;
using Melbera.Data;
using Welmetro.Data.Interfaces;

namespace Welmetro.Data
{
    public class UserNetworkDAL : IUserNetworkDAL
    {
        // True when some user has this one as its direct sponsor (level 1)
        public bool HasSponsoredUsers(int userId)
        {
            using var connection = Connection.Open();
            return connection.ExecuteScalar<bool>("SELECT EXISTS (SELECT 1 FROM user_network WHERE ancestor_id = @userId AND level = 1)", new { userId });
        }
    }
}
