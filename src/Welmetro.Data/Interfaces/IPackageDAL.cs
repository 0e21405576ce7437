using Welmetro.Entities;

namespace Welmetro.Data.Interfaces
{
    public interface IPackageDAL
    {
        List<PackageForUserEdit> GetAllPackagesForUserEdit();
        decimal GetPackagePriceByUser(int userId);
    }
}
