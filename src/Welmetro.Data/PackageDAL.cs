/*
 * Reads membership packages: the full list for editing a user, and the price of one user's
 * package.
 */
using Dapper;
using Melbera.Data;
using Welmetro.Data.Interfaces;
using Welmetro.Entities;

namespace Welmetro.Data
{
    public class PackageDAL : IPackageDAL
    {
        public List<PackageForUserEdit> GetAllPackagesForUserEdit()
        {
            using var connection = Connection.Open();
            // Cheapest package first.
            return connection.Query<PackageForUserEdit>("SELECT id, name, price FROM package ORDER BY price").ToList();
        }

        // The price of the member's package (the affiliation minimum); 0 when the member has none
        public decimal GetPackagePriceByUser(int userId)
        {
            using var connection = Connection.Open();
            // The inner join also gives 0 when the user is unknown or the user's package id
            // matches no package.
            return connection.ExecuteScalar<decimal?>("SELECT k.price FROM users u JOIN package k ON k.id = u.package_id WHERE u.id = @userId", new { userId }) ?? 0;
        }
    }
}
