/*
 * Wraps one SqlConnection, opened in the constructor and shared by every command. Through it the
 * class reads and writes build and patch numbers in wbVersion, gets and sets system variables,
 * backs up or creates databases, and runs scripts split into GO batches. The connection stays open
 * until CloseConnection or Dispose. OpenConnection reopens it after a close, but nothing can run
 * after Dispose. Commands from CreateSQLCommand have no practical time limit.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace WorkBook.SQL
{
    public class DatabaseHelper: IDisposable
    {
        private SqlConnection sqlConnection;
        private const string SQLBackupCommand = "BACKUP DATABASE {0} TO DISK = '{1}'";
        public string SqlConnectionString
        {
            get { return sqlConnectionString; }
        }
        private string sqlConnectionString = string.Empty;
        public DatabaseHelper(string sqlConnectionString)
        {
            // The given string passes through SqlConnectionString, and its ConnectionString opens
            // the connection, while the property keeps the string as passed in. A bad string or an
            // unreachable server makes the constructor throw.
            SqlConnectionString sqlconnectionstring = new SqlConnectionString(sqlConnectionString);

            sqlConnection = new SqlConnection(sqlconnectionstring.ConnectionString);
            sqlConnection.Open();

            this.sqlConnectionString = sqlConnectionString;

        }
        /// <summary>
        /// Get build no from database.
        /// </summary>
        /// <returns></returns>
        public int GetDatabaseBuildNo()
        {
            // The cast unboxes, so MAX must come back as an int. An empty wbVersion yields DBNull,
            // and the cast throws InvalidCastException.
            return RunSQLCodeScalar<int>("SELECT MAX(BuildNo) FROM wbVersion");
        }
        /// <summary>
        /// Get patchno from database on present buildno.
        /// </summary>
        /// <returns></returns>
        public int GetDatabaseBuildPatchNo()
        {
            // If several rows share the highest BuildNo, ExecuteScalar takes the value from the
            // first row.
            return RunSQLCodeScalar<int>("SELECT BuildPatch FROM wbVersion WHERE BuildNo = (SELECT MAX(BuildNo) FROM wbVersion)");
        }

        /// <summary>
        /// Set build and patchno in database.
        /// </summary>
        /// <param name="BuildNo"></param>
        /// <param name="PatchNo"></param>
        public void SetBuildPatch(int BuildNo, int PatchNo)
        {
            SqlCommand sc = sqlConnection.CreateCommand();
            // The time is passed as a parameter in local time. If no row has that BuildNo, nothing
            // changes and no error is raised.
            sc.CommandText = string.Format("UPDATE wbVersion set BuildPatch = {1}, UpdateDate = @updateDate where BuildNo = {0}", BuildNo, PatchNo);
            sc.Parameters.AddWithValue("@updateDate", DateTime.Now);
            sc.ExecuteNonQuery();
        }

        /// <summary>
        /// Check if database is production.
        /// </summary>
        /// <returns></returns>
        public bool IsProcutionDatabase()
        {
            // The function must return bit, because the cast to bool fails on NULL or on any other
            // type.
            using (SqlCommand sc = new SqlCommand("SELECT dbo.IsProductionDatabase()", sqlConnection))
                return (bool)sc.ExecuteScalar();

        }
        public bool CloseSystem
        {
            get
            {
                // GetSysVal must return a bit for 'closesystem'. A NULL result fails the cast.
                using (SqlCommand sc = new SqlCommand("select dbo.GetSysVal('closesystem')", sqlConnection))
                    return (bool)sc.ExecuteScalar();
            }

            set
            {
                // The flag is written as the text '1' or '0'.
                using (SqlCommand sc = new SqlCommand(string.Format("UPDATE SysVariabler SET Vaerdi = '{0}' WHERE VariableNavn='closesystem'", (value) ? 1 : 0), sqlConnection))
                    sc.ExecuteNonQuery();
            }
        }
        public string BackupDatabase()
        {
            // The name is the database name followed by the current time's default string form.
            // Characters that are not allowed in file names, such as ':' and '/', are then
            // removed, which leaves a name with no folder part.
            string filename = string.Format("{0}{1}.bak", this.sqlConnection.Database, DateTime.Now.ToString());

            foreach (char item in Path.GetInvalidFileNameChars())
                filename = filename.Replace(item.ToString(), string.Empty);

            try
            {
                using (SqlCommand sc = new SqlCommand(string.Format(SQLBackupCommand, this.sqlConnection.Database, filename), sqlConnection))
                    sc.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a plain Exception that holds only the original
                // message.
                throw new Exception(string.Format("Could not backup: {0}", ex.Message));
            }
            return filename;
        }
        public bool CreateDatabase(string name)
        {
            try
            {
                // Any failure, including a database of that name that already exists, gives false
                // instead of an exception.
                SqlCommand sc = CreateSQLCommand();
                sc.CommandText = string.Format("CREATE DATABASE {0}", name);
                sc.ExecuteNonQuery();
                return true;
            }
            catch
            {
                return false;
            }
        }
        public string GetSysVariable(string name)
        {
            using (SqlCommand sc = new SqlCommand("select dbo.GetSysVal(@name)", sqlConnection))
            {
                sc.Parameters.AddWithValue("@name", name ?? string.Empty);
                // A NULL result becomes an empty string, because DBNull converts to "".
                return sc.ExecuteScalar().ToString();
            }
        }
        public void SetSysVariable(string name, string value)
        {
            using (SqlCommand sc = CreateSQLCommand())
            {
                // Only an existing row is updated, so an unknown name changes nothing. A null name
                // or value is sent as an empty string.
                sc.CommandText = "update SysVariabler set Vaerdi = @value where VariableNavn = @name";
                sc.Parameters.AddWithValue("@name", name ?? string.Empty);
                sc.Parameters.AddWithValue("@value", value ?? string.Empty);
                sc.ExecuteNonQuery();
            }
        }
        public void RunSQLCode(string sqlCode)
        {
            // Batches are split only on "GO" followed by CRLF, so a script with LF-only line
            // endings runs as a single batch. Each part that holds more than white space, so not
            // the one after a closing GO, runs in order on the same connection.
            string[] cmd = Regex.Split(sqlCode, "GO\r\n");
            foreach (string command in cmd.Where(x => !string.IsNullOrWhiteSpace(x)))
            {
                using (SqlCommand sc = CreateSQLCommand())
                {
                    sc.CommandText = command;
                    sc.ExecuteNonQuery();
                }
            }
        }
        public object RunSQLCodeScalar(string sqlCode)
        {
            // Batches are split the same way as in RunSQLCode. Only the last batch's scalar is
            // returned, and a script with no non-blank batch returns null.
            object retVal = null;
            string[] cmd = Regex.Split(sqlCode, "GO\r\n");
            foreach (string command in cmd.Where(x => !string.IsNullOrWhiteSpace(x)))
            {
                using (SqlCommand sc = CreateSQLCommand())
                {
                    sc.CommandText = command;
                    retVal = sc.ExecuteScalar();
                }
            }
            return retVal;
        }
        public t RunSQLCodeScalar<t>(string sqlCode)
        {
            object resultObject = null;
            string[] cmd = Regex.Split(sqlCode, "GO\r\n");
            foreach (string command in cmd.Where(x => !string.IsNullOrWhiteSpace(x)))
            {
                using (SqlCommand sc = CreateSQLCommand())
                {
                    sc.CommandText = command;
                    resultObject = sc.ExecuteScalar();
                }
            }
            // Unboxing needs the exact type. Null or DBNull for a value type t throws, and so does
            // an int result requested as long.
            return (t)resultObject;
        }
        public SqlCommand CreateSQLCommand()
        {
            SqlCommand sc = sqlConnection.CreateCommand();
            // Replaces the default 30-second limit with the largest allowed value.
            sc.CommandTimeout = Int32.MaxValue;
            return sc;
        }
        public void OpenConnection()
        {
            // Only a Closed connection is reopened. Other states, such as Broken, are left alone.
            if (sqlConnection.State == System.Data.ConnectionState.Closed)
            {
                sqlConnection.Open();
            }
        }
        public void CloseConnection()
        {
            if (sqlConnection.State == System.Data.ConnectionState.Open)
            {
                sqlConnection.Close();
            }
        }
        public bool SQLObjectExist(string objectName, string objectType)
        {
            object res;
            using (SqlCommand sc = CreateSQLCommand())
            {
                // An object counts only if sysobjects has a row for the id that OBJECT_ID gives
                // and with the given type code, for example 'U' for a user table or 'P' for a
                // procedure. An unknown name makes OBJECT_ID return NULL, so the result is 0.
                sc.CommandText = @"DECLARE @Exists BIT
                                                            IF EXISTS(SELECT 1 FROM dbo.sysobjects WHERE [ID] = OBJECT_ID(@objectName) AND type = (@objectType))
                                                                SET @Exists = 1
                                                            ELSE
                                                                SET @Exists = 0
                                                            SELECT @Exists";
                sc.Parameters.AddWithValue("@objectName", objectName ?? string.Empty);
                sc.Parameters.AddWithValue("@objectType", objectType ?? string.Empty);
                res = sc.ExecuteScalar();
            }
            return Convert.ToBoolean(res);

        }

        public void Dispose()
        {
            // The null check makes a second Dispose do nothing.
            if (sqlConnection != null)
            {
                sqlConnection.Dispose();
                sqlConnection = null;
            }
        }
    }
}
