/*
 * Writes one application_log row per call from the entry's Module, Action and Description; the
 * connection opened for it is disposed when the method returns.
 */
using Dapper;
using Melbera.Data;
using Melbera.Entities;
using Welmetro.Data.Interfaces;

namespace Welmetro.Data
{
    public class ApplicationLogDAL : IApplicationLogDAL
    {
        public void InsertApplicationLog(ApplicationLog applicationLog)
        {
            using var connection = Connection.Open();
            connection.Execute("INSERT INTO application_log (module, action, description) VALUES (@Module, @Action, @Description)", applicationLog);
        }
    }
}
