/*
 * Reads location lists through the location data layer. Departments come without a filter, while
 * provinces and districts are filtered by the Id in the request, and no method adds checks of its
 * own.
 */
using Welmetro.Data.Interfaces;
using Welmetro.Entities;

namespace Welmetro.Domain
{
    public class LocationManager
    {
        private readonly ILocationDAL _locationDAL;

        public LocationManager(ILocationDAL locationDAL)
        {
            _locationDAL = locationDAL;
        }

        public List<Department> listDepartment()
        {
            return _locationDAL.ListDepartment();
        }

        public List<Province> listProvince(RequestLocation requestLocation)
        {
            // The request's Id is passed unchanged, and districts below are filtered by the same
            // field.
            return _locationDAL.ListProvince(requestLocation.Id);
        }

        public List<District> listDistrict(RequestLocation requestLocation)
        {
            return _locationDAL.ListDistrict(requestLocation.Id);
        }
    }
}
