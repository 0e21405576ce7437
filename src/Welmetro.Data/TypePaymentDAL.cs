/*
 * Lists payment types by id: onlyActive true keeps only the active rows, and false makes the WHERE
 * true for every row.
 */
using Dapper;
using Melbera.Data;
using Welmetro.Data.Interfaces;
using Welmetro.Entities;

namespace Welmetro.Data
{
    public class TypePaymentDAL : ITypePaymentDAL
    {
        public List<TypePayment> GetTypePayments(bool onlyActive)
        {
            using var connection = Connection.Open();
            return connection.Query<TypePayment>("SELECT id, name, active FROM type_payment WHERE active OR NOT @onlyActive ORDER BY id", new { onlyActive }).ToList();
        }
    }
}
