/*
 * Contract for the three-level location lookup, where each list is narrowed by its parent's id.
 */
using Welmetro.Entities;

namespace Welmetro.Data.Interfaces
{
    public interface ILocationDAL
    {
        List<Department> ListDepartment();
        List<Province> ListProvince(int departmentId);
        List<District> ListDistrict(int provinceId);
    }
}
