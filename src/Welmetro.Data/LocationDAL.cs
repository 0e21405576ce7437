/*
 * Reads the department, province and district lists, each sorted by name. Provinces are filtered
 * by department id and districts by province id, so a caller walks down the levels one chosen id
 * at a time.
 */
using Dapper;
using Melbera.Data;
using Welmetro.Data.Interfaces;
using Welmetro.Entities;

namespace Welmetro.Data
{
    public class LocationDAL : ILocationDAL
    {
        public List<Department> ListDepartment()
        {
            using var connection = Connection.Open();
            return connection.Query<Department>("SELECT id, name FROM department ORDER BY name").ToList();
        }

        public List<Province> ListProvince(int departmentId)
        {
            using var connection = Connection.Open();
            // An unknown department id yields an empty list rather than null.
            return connection.Query<Province>("SELECT id, department_id, name FROM province WHERE department_id = @departmentId ORDER BY name", new { departmentId }).ToList();
        }

        public List<District> ListDistrict(int provinceId)
        {
            using var connection = Connection.Open();
            // An unknown province id yields an empty list.
            return connection.Query<District>("SELECT id, province_id, name FROM district WHERE province_id = @provinceId ORDER BY name", new { provinceId }).ToList();
        }
    }
}
