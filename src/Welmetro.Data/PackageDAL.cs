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
            return connection.Query<PackageForUserEdit>("SELECT id, name, price FROM package ORDER BY price").ToList();
        }
    }
}
