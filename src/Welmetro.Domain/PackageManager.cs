/*
 * Returns the package list used when editing a user, read unchanged from the package data layer;
 * this class adds no checks or changes of its own.
 */
using Welmetro.Data.Interfaces;
using Welmetro.Entities;

namespace Welmetro.Domain
{
    public class PackageManager
    {
        private readonly IPackageDAL _packageDAL;

        public PackageManager(IPackageDAL packageDAL)
        {
            _packageDAL = packageDAL;
        }

        public List<PackageForUserEdit> GetAllPackagesForUserEdit()
        {
            return _packageDAL.GetAllPackagesForUserEdit();
        }
    }
}
