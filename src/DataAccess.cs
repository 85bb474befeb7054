/*
 * Runs SQL against one local SQL Server Express database with a fresh connection per call. Each
 * method first rebuilds the shared connection field through Connection, then opens it, executes a
 * single command and closes it once that command has run. No connection stays open between calls.
 */
using System;
using System.Data.SqlClient;
using System.Data;

namespace DBPatcher
{
    class DataAccess
    {
        SqlConnection connection;
        void Connection()
        {
            // Builds a new, unopened connection each time, so callers must call Open themselves.
            connection = new SqlConnection(@"Server=.\SQLExpress;Database=DBAutoRepairs;Trusted_Connection=True;");
        }

        public bool TestConnection()
        {
            // Any failure, including a server that cannot be reached during Open, comes back as
            // false instead of an exception.
            try
            {
                Connection();
                connection.Open();
                if (connection.State == ConnectionState.Open)
                {
                    connection.Close();
                    return true;
                }
                else
                    return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool ChangeColumnType()
        {
            string query = "ALTER TABLE TB_Visit ALTER COLUMN NextAppointment Date";
            Connection();
            // Open sits outside the try, so a connection failure here throws rather than returning
            // false; only a failing ALTER gives false.
            connection.Open();
            SqlCommand command = new SqlCommand(query, connection);
            try
            {
                command.ExecuteNonQuery();
                connection.Close();
                return true;
            }
            catch (Exception)
            {
                connection.Close();
                return false;
            }
        }

        public int InsertUpdateDelete(string query)
        {
            Connection();
            connection.Open();
            SqlCommand command = new SqlCommand(query,connection);
            try
            {
                // For statements that touch no rows, such as DDL, SqlCommand reports -1.
                int rows = command.ExecuteNonQuery();
                connection.Close();
                return rows;
            }
            catch (Exception)
            {
                // Closes before rethrowing, so the caller gets the original SQL error.
                connection.Close();
                throw;
            }
        }

        public string GetValue(string query,string columnName)
        {
            Connection();
            connection.Open();
            SqlCommand command = new SqlCommand(query, connection);
            try
            {
                SqlDataReader reader = command.ExecuteReader();
                // Stays empty when the query yields no row, so no row and an empty value look the
                // same to callers.
                string value = "";
                if (reader.Read())
                {
                    // Only the first row is read; for example 'Smith  ' comes back as 'Smith'.
                    value = reader[columnName].ToString().Trim();
                }
                connection.Close();
                return value;
            }
            catch (Exception)
            {
                connection.Close();
                throw;
            }
        }


        internal bool IsAvailable(string query)
        {
            Connection();
            connection.Open();
            SqlCommand command = new SqlCommand(query, connection);
            try
            {
                SqlDataReader reader = command.ExecuteReader();
                // True as soon as the query yields at least one row; that row's content is never
                // read.
                if (reader.Read())
                {
                    connection.Close();
                    return true;
                }
                else
                {
                    connection.Close();
                    return false;
                }
            }
            catch (Exception)
            {
                connection.Close();
                throw;
            }
        }
    }
}
