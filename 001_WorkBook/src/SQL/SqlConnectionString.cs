using System;
using System.Data.Common;
using System.Data.SqlClient;

namespace WorkBook.SQL
{
    /// <summary>
    /// Reads a SqlClient connection string, or the ODBC string the frontend keeps in
    /// StartupConnStr, into its fields and writes them back as a SqlClient connection string.
    /// </summary>
    public class SqlConnectionString
    {
        public string Server { get; set; }
        public string Database { get; set; }
        public string UserID { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// True for integrated security, false for a SQL login.
        /// </summary>
        public bool Authentication { get; set; }

        public SqlConnectionString()
        {
            Server = string.Empty;
            Database = string.Empty;
            UserID = string.Empty;
            Password = string.Empty;
        }

        public SqlConnectionString(string connectionString)
            : this()
        {
            if (string.IsNullOrEmpty(connectionString))
                return;

            // The ODBC form quotes values with braces, e.g. Driver={SQL server}, which the
            // SqlClient rules do not read.
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder(connectionString.IndexOf("driver", StringComparison.OrdinalIgnoreCase) >= 0);
            try
            {
                builder.ConnectionString = connectionString;
            }
            catch (ArgumentException)
            {
                // Not (yet) a whole connection string, e.g. while it is being typed: empty, as for an empty string.
                return;
            }

            Server = Value(builder, "data source", "server", "address", "addr", "network address");
            Database = Value(builder, "initial catalog", "database");
            UserID = Value(builder, "user id", "uid", "user");
            Password = Value(builder, "password", "pwd");
            string integrated = Value(builder, "integrated security", "trusted_connection").ToLower();
            Authentication = integrated == "true" || integrated == "sspi" || integrated == "yes";
        }

        /// <summary>
        /// Only the fields that are set; integrated security leaves out the login.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
                if (!string.IsNullOrEmpty(Server))
                    builder.DataSource = Server;
                if (!string.IsNullOrEmpty(Database))
                    builder.InitialCatalog = Database;
                if (Authentication)
                {
                    builder.IntegratedSecurity = true;
                }
                else
                {
                    if (!string.IsNullOrEmpty(UserID))
                        builder.UserID = UserID;
                    if (!string.IsNullOrEmpty(Password))
                        builder.Password = Password;
                }
                return builder.ConnectionString;
            }
        }

        private static string Value(DbConnectionStringBuilder builder, params string[] keys)
        {
            object value;
            foreach (string key in keys)
            {
                if (builder.TryGetValue(key, out value))
                    return Convert.ToString(value);
            }
            return string.Empty;
        }
    }
}
