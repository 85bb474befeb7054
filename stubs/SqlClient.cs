// Stand-in for SQL Server's client: the System.Data.SqlClient members that DataAccess calls, handed on
// to Npgsql and the stand-in SQL Express instance (stubs/sqlexpress) on localhost:5435.
using System.Data.Common;
using Npgsql;

namespace System.Data.SqlClient
{
    public class SqlConnection
    {
        internal NpgsqlConnection Connection;

        public SqlConnection(string connectionString)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            // Only the Database key of the connection string is used, with a fixed host and fixed
            // credentials, unlike SqlConnection, which connects using the whole string.
            Connection = new NpgsqlConnection("Host=localhost;Port=5435;Username=sa;Password=sa;Server Compatibility Mode=NoTypeLoading;Database=" + builder["Database"]);
        }

        public ConnectionState State => Connection.State;

        public void Open() => Connection.Open();

        public void Close() => Connection.Close();
    }

    public class SqlCommand
    {
        NpgsqlCommand command;

        public SqlCommand(string query, SqlConnection connection)
        {
            command = new NpgsqlCommand(query, connection.Connection) { AllResultTypesAreUnknown = true };
        }

        public int ExecuteNonQuery() => command.ExecuteNonQuery();

        public SqlDataReader ExecuteReader() => new SqlDataReader(command.ExecuteReader());
    }

    public class SqlDataReader
    {
        NpgsqlDataReader reader;

        internal SqlDataReader(NpgsqlDataReader reader)
        {
            this.reader = reader;
        }

        public bool Read() => reader.Read();

        public object this[string name] => reader[name];
    }
}
