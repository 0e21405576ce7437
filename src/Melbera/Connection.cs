using Npgsql;

namespace Melbera.Data
{
    public static class Connection
    {
        public static string ConnectionString { get; set; }

        // A new open connection to the PostgreSQL database
        public static NpgsqlConnection Open()
        {
            NpgsqlConnection connection = new NpgsqlConnection(ConnectionString);
            connection.Open();
            return connection;
        }
    }
}
