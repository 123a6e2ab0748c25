using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb; 
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Text;
using ADODB;
using ADOX;
using DataTypeEnum = ADOX.DataTypeEnum;
using System.IO;

using WorkBook.SQL;

namespace WorkBook.Access
{
    /// <summary>
    /// The AccessHelper class contains methods to manipulate Access databases.
    /// <para>
    /// Before use, please make sure you have added a reference to 
    /// Microsoft ADO Extensions for DDL and Security and Microsoft ActiveX Data Objects in
    /// the Com tab in the Add References dialog.
    /// </para>
    /// </summary>
    public class AccessHelper : IDisposable
    {
        /// <summary>
        /// The ADO connection the catalog works through. Dispose closes only this one; the OleDb
        /// connections opened by other methods are separate.
        /// </summary>
        private Connection _connection;
        private Catalog _catalog;
        private string _filename;
        
        /// <summary>
        /// Creates a new helper with a given Access database.
        /// </summary>
        /// <param name="filename">path and name of the Access database</param>
        public AccessHelper(string filename)
            : this(filename, false) { }

        /// <summary>
        /// Creates a new helper with a given Access database.
        /// </summary>
        /// <param name="filename">Path and name of the Access database</param>
        /// <param name="create">If true, the database will be created if it does not exist, default value is false</param>
        public AccessHelper(string filename, bool create)
        {
            // Without create, a missing file fails here, before any COM object is made.
            if (!File.Exists(filename) && !create)
                throw new FileNotFoundException(filename);

            _connection = new Connection();
            _catalog = new Catalog();

            // Create builds an empty database and opens a connection of its own. That connection
            // replaces the one made above, so Dispose closes the one actually in use.
            if (create && !File.Exists(filename))
            {
                _catalog.Create(string.Format("PROVIDER=Microsoft.Jet.OLEDB.4.0;DATA SOURCE={0};", filename));
                _connection = (Connection)_catalog.ActiveConnection;
            }
            else
            {
                // The file is opened with an empty user name and password, and the catalog then
                // reads tables through this same connection.
                _connection.Open(string.Format(@"PROVIDER=Microsoft.Jet.OLEDB.4.0;DATA SOURCE={0};",
                    filename), string.Empty, string.Empty, 0);
                _catalog.ActiveConnection = _connection;
            }

            // Kept so that later OleDb connections can open the same file.
            _filename = filename;
        }

        /// <summary>
        /// Links a table in an Access database to a table in a SQL Server database.
        /// </summary>
        /// <param name="connectionString">SQL connectionstring</param>
        /// <param name="tableName">Name of the table to link</param>
        /// <param name="hideTable">Hide the table in Access</param>
        public void LinkTable(string connectionString, string tableName, bool hideTable)
        { LinkTable(connectionString, tableName, tableName, false, hideTable); }

        /// <summary>
        /// Links a table in an Access database to a table in a SQL Server database.
        /// </summary>
        /// <param name="connectionString">SQL connectionstring</param>
        /// <param name="remoteTableName">Name of the table to link</param>
        /// <param name="localTableName">Name of the local table</param>
        /// <param name="hideTable">Hide the table in Access</param>
        public void LinkTable(string connectionString, string remoteTableName, string localTableName, bool isView, bool hideTable)
        {
            // A link is an ADOX table whose Jet properties point at the SQL Server table through
            // ODBC. ParentCatalog must be set before Properties is read, because the Jet provider
            // properties exist only once the table belongs to a catalog.
            Table table = new Table();
            table.Name = localTableName;
            table.ParentCatalog = this._catalog;
            table.Properties["Jet OLEDB:Remote Table Name"].Value = remoteTableName;
            // The link string is "ODBC;" followed by the ODBC form of the SQL connection string.
            table.Properties["Jet OLEDB:Link Provider String"].Value = string.Format("ODBC;{0}", SQLConnectionStringToAccess(connectionString));
            table.Properties["Jet OLEDB:Create Link"].Value = true;
            table.Properties["Jet OLEDB:Table Hidden In Access"].Value = hideTable;

            // Appending writes the link into the database; the remote columns are known only after
            // this.
            _catalog.Tables.Append(table);

            // A linked view gets a primary key made of all its integer columns. For example, a
            // view v with Id int, Name nvarchar and DeptId smallint gives ALTER TABLE [v] ADD
            // CONSTRAINT [pk_view_v] PRIMARY KEY ([Id],[DeptId]).
            if (isView)
            {
                // Reloads the column list from the remote view now that the link exists.
                table.Columns.Refresh();
                StringBuilder sb = new StringBuilder();
                sb.Append(string.Format("ALTER TABLE [{0}] ADD CONSTRAINT [pk_view_{0}] PRIMARY KEY (", table.Name));
                bool First = true;
                bool noKeyColumns = true;

                foreach (ADOX.Column item in table.Columns)
                {
                    if (item.Type == DataTypeEnum.adBigInt ||
                        item.Type == DataTypeEnum.adInteger ||
                        item.Type == DataTypeEnum.adSmallInt ||
                        item.Type == DataTypeEnum.adUnsignedInt ||
                        item.Type == DataTypeEnum.adUnsignedSmallInt ||
                        item.Type == DataTypeEnum.adUnsignedTinyInt)
                    {
                        // A comma goes before every key column except the first.
                        if (!First)
                        {
                            sb.Append(",");
                        }
                        else
                        {
                            First = false;
                            noKeyColumns = false;
                        }
                        sb.Append(string.Format("[{0}]", item.Name));
                    }
                }
                sb.Append(")");
                // With no integer column the statement would end in "()", so it is not run and the
                // view stays without a key.
                if (!noKeyColumns)
                {
                    object value;
                    _connection.Execute(sb.ToString(), out value, 0);
                }
            }
        }

        /// <summary>
        /// Hides all attached tables in Access.
        /// </summary>
        public bool HideAllTables()
        {
            // Stops at the first table that cannot be hidden; tables handled before it stay
            // hidden.
            foreach (Table table in _catalog.Tables)
            {
                if (!HideTable(table.Name))
                {
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// Hides an attached table in Access.
        /// </summary>
        /// <param name="tableName"></param>
        public bool HideTable(string tableName)
        {
            Table table;
            // An unknown name or a table without the hidden property both return false rather than
            // throw.
            try
            {
                table = _catalog.Tables[tableName];
                table.Properties["Jet OLEDB:Table Hidden In Access"].Value = true;
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Deletes a table from the Access database.
        /// </summary>
        /// <param name="tableName"></param>
        public void DeleteTable(string tableName)
        { _catalog.Tables.Delete(tableName); }

        /// <summary>
        /// Copies a table to a destination table on the MS SQL Server.
        /// </summary>
        /// <param name="targetServer">SqlConnection object referring to destination database</param>
        /// <param name="TableName">The table to copy from Access database</param>
        public void CopyTable(SqlConnection targetServer, string TableName)
        { CopyTable(targetServer, TableName, TableName, false); }

        /// <summary>
        /// Copies a table to a destination table on the MS SQL Server.
        /// </summary>
        /// <param name="targetServer">SqlConnection object referring to destination database</param>
        /// <param name="TableName">The table to copy from Access database</param>
        public void CopyTable(SqlConnection targetServer, string TableName, bool CreateDestinationTable)
        { CopyTable(targetServer, TableName, TableName, CreateDestinationTable); }

        /// <summary>
        /// Opens its own SqlConnection and disposes it after the copy.
        /// </summary>
        public void CopyTable(string connectionString, string LocalTableName, string RemoteTableName, bool CreateDestinationTable)
        {
            using (SqlConnection sqlConnection = new SqlConnection(connectionString))
            {
                sqlConnection.Open();
                CopyTable(sqlConnection, LocalTableName, RemoteTableName, CreateDestinationTable);
            }
        }

        /// <summary>
        /// Copies a table to a destination table on the MS SQL Server.
        /// </summary>
        /// <param name="targetServer">SqlConnection object referring to destination database</param>
        /// <param name="localTableName">The table in Access</param>
        /// <param name="remoteTableName">The table in SQL</param>
        public void CopyTable(SqlConnection targetServer, string LocalTableName, string RemoteTableName, bool CreateDestinationTable)
        {
            // A caller's connection is opened only if needed and is left open afterwards.
            if (targetServer.State != ConnectionState.Open)
                targetServer.Open();

            // Copy to MS SQL
            using (SqlBulkCopy bulkData = new SqlBulkCopy(targetServer))
            {
                // matching table columns
                foreach (Column col in _catalog.Tables[LocalTableName].Columns)
                    bulkData.ColumnMappings.Add(
                        new SqlBulkCopyColumnMapping(
                            col.Name, col.Name));
                // open connection and execute query on Access
                using (OleDbConnection accessConn = new OleDbConnection(string.Format(@"Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0}", _filename)))
                {
                    // A separate OleDb connection supplies the IDataReader that SqlBulkCopy reads
                    // from.
                    accessConn.Open();
                    OleDbCommand cmd = accessConn.CreateCommand();
                    // Brackets allow table names with spaces.
                    cmd.CommandText = string.Format(@"SELECT * FROM [{0}]", LocalTableName);
                    // The largest timeout, so a long read of a big table is not cut off.
                    cmd.CommandTimeout = int.MaxValue;

                    using (OleDbDataReader reader = cmd.ExecuteReader())
                    {
                        // The create script comes from the open reader's schema, before any row is
                        // read.
                        if (CreateDestinationTable)
                        {
                            try
                            {
                                string createTable = CodeGenerator.ScriptTableCreate(reader.GetSchemaTable(), RemoteTableName);
                                Debug.Write(createTable);
                                using (SqlCommand cmdTargetServer = targetServer.CreateCommand())
                                {
                                    cmdTargetServer.CommandText = createTable;
                                    cmdTargetServer.ExecuteNonQuery();
                                }

                            }
                            catch (Exception ex)
                            {
                                // Wraps the failure so the message names the target table; the
                                // cause stays in InnerException.
                                throw new Exception(string.Format("Could not create table: {0}", RemoteTableName), ex);
                            }
                        }
                        else
                        {
                            // Without creating, the destination must already exist. It is emptied
                            // first, so each copy replaces its rows instead of adding to them.
                            SqlCommand cmdTargetServer = targetServer.CreateCommand();
                            cmdTargetServer.CommandText = string.Format("TRUNCATE TABLE {0}", RemoteTableName);
                            cmdTargetServer.ExecuteNonQuery();
                        }

                        // copy data
                        bulkData.BulkCopyTimeout = int.MaxValue;
                        bulkData.DestinationTableName = RemoteTableName;
                        // Columns are mapped by name, so the SQL column order may differ, but
                        // every Access column needs a column of the same name in the target.
                        bulkData.WriteToServer(reader);
                        
                    }
                }

            }
        }

        /// <summary>
        /// Copies all tables in the Access database to a table on the MS SQL Server
        /// </summary>
        /// <param name="sqlConnectionString">SQL connectionstring for the destination database</param>
        public void CopyAllTabels(string sqlConnectionString)
        { CopyAllTabels(sqlConnectionString, false); }

        /// <summary>
        /// Copies all tables in the Access database to a table on the MS SQL Server
        /// </summary>
        /// <param name="sqlConnectionString">SQL connectionstring for the destination database</param>
        /// <param name="CreateDestinationTable">Creates the table on the SQL Server, before copying the data</param>
        public void CopyAllTabels(string sqlConnectionString, bool CreateDestinationTable)
        {
            SqlConnectionString connectionString = new SqlConnectionString(sqlConnectionString);
            using (SqlConnection sqlConnection = new SqlConnection(connectionString.ConnectionString))
            {
                sqlConnection.Open();
                CopyAllTabels(sqlConnection, CreateDestinationTable);
            }
        }

        /// <summary>
        /// Copies all tables in the Access database to a table on the MS SQL Server
        /// </summary>
        /// <param name="sqlConnection">SqlConnection object referring to destination database</param>
        /// <param name="CreateDestinationTable">Creates the table on the SQL Server, before copying the data</param>
        public void CopyAllTabels(SqlConnection sqlConnection, bool CreateDestinationTable)
        {
            foreach (Table item in _catalog.Tables)
            {
                // Only entries of type "table" (in any case) are copied, so links, views and
                // system tables are skipped.
                if (item.Type.ToLower() == "table")
                {
                    // Each table is copied under the same name on the SQL Server.
                    CopyTable(sqlConnection, item.Name, CreateDestinationTable);
                }
            }
        }

        /// <summary>
        /// Copies a table from a remote database to the local database by first creating a temporary link
        /// in Access and then copy the data from this link to the table in the local database.
        /// </summary>
        /// <param name="fromSqlConnectionString">The SQL ConnectionString to the remote server</param>
        /// <param name="remoteTableName">The table to copy from</param>
        /// <param name="localTableName">The table to copy to</param>
        public void CopyTable(string fromSqlConnectionString, string remoteTableName, string localTableName)
        {
            // The random number keeps the temporary link from clashing with an existing table. For
            // example, localTableName Orders gives a name like TEMP_12345_Orders.
            Random rand = new Random();
            string tmpTable = string.Format("TEMP_{0}_{1}", rand.Next(), localTableName);/*The name of the temporary remote table*/
            
            // Link the remote table into Access
            LinkTable(fromSqlConnectionString, remoteTableName, tmpTable, false, false);
            // Copy the remote table the the local table
            bool copied = RunSqlCommandOnAccessDatabase(string.Format("SELECT * INTO {0} FROM {1}", localTableName, tmpTable));
            // Delete the remote table (the link)
            DeleteTable(tmpTable);
            // The link is deleted before the result is checked, so a failed copy leaves no
            // temporary link behind. SELECT INTO creates localTableName.
            if (!copied)
                throw new Exception(string.Format("Could not copy table: {0} to: {1}", remoteTableName, localTableName));
        }
        
        /// <summary>
        /// Links all WorkBook tables in the Access database to the WorkBook
        /// server.
        /// </summary>
        /// <param name="sqlConnectionString">SQL connectionstring for the WorkBook server</param>
        public void LinkAllWorkBookTables(string sqlConnectionString)
        {
            SqlConnectionString connectionString = new SqlConnectionString(sqlConnectionString);
            using (SqlConnection sqlConnection = new SqlConnection(connectionString.ConnectionString))
            {
                sqlConnection.Open();
                SqlCommand cmd = sqlConnection.CreateCommand();
                // AcTables lists each table or view name and whether it is a view. Each one is
                // linked under its own name and hidden.
                cmd.CommandText = "SELECT TblName, IsView FROM AcTables";
                SqlDataReader reader = cmd.ExecuteReader();

                while (reader.Read())
                {
                    try
                    {
                        // The first failure ends the loop; tables linked before it stay linked.
                        LinkTable(connectionString.ConnectionString, reader.GetString(0), reader.GetString(0), reader.GetBoolean(1), true);
                    }
                    catch (Exception ex)
                    {
                        throw new Exception(string.Format("Could not link table: {0}", reader.GetString(0)), ex);
                    }
                }
            } 
        }
        
        /// <summary>
        /// Runs an SQL statement on the Access database using a new connection to the database.
        /// </summary>
        /// <param name="command">The command to run</param>
        /// <returns>True upon success, false otherwise</returns>
        public bool RunSqlCommandOnAccessDatabase(string command)
        {
            using (OleDbConnection Connection = new OleDbConnection(string.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0}", _filename)))
            {
                using (OleDbCommand SqlCommand = new OleDbCommand(command, Connection))
                {
                    // A failure to open also returns false, and the exception detail is lost.
                    try
                    {
                        Connection.Open();
                        SqlCommand.ExecuteNonQuery();
                        return true;
                    }
                    catch
                    {
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// Connects to the database directly through OLE DB
        /// </summary>
        /// <returns>Returns a OleDbConnection object</returns>
        public OleDbConnection CreateConnection()
        {
            // The caller owns the returned open connection and must dispose it. It is separate
            // from the helper's ADO connection.
            OleDbConnection Connection = new OleDbConnection(string.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0}", _filename));
            Connection.Open();
            return Connection;
        }

        /// <summary>
        /// Converts a SQL Connection String to a Access connect string
        /// </summary>
        /// <param name="sqlConnectionString">a sql connectionstring.</param>
        /// <returns></returns>
        public static string SQLConnectionStringToAccess(string sqlConnectionString)
        {
            SqlConnectionString connectionString = new SqlConnectionString(sqlConnectionString);
            string s = string.Empty;
            // With Authentication set, the link uses Trusted_Connection and holds no credentials.
            // Otherwise UID and PWD are written into the link string. Doubled braces in the format
            // give the literal {SQL server}.
            if (!connectionString.Authentication)
            {
                s = string.Format("Driver={{SQL server}};Persist Security Info=False;UID={0};PWD={1};Database={2};Server={3};AnsiNPW=No",
                    connectionString.UserID, connectionString.Password, connectionString.Database, connectionString.Server);
            }
            else
            {
                s = string.Format("Driver={{SQL server}};Persist Security Info=False;Trusted_Connection=True;Database={0};Server={1};AnsiNPW=No",
                            connectionString.Database, connectionString.Server);
                
            }

            return s;
        }

        public void Close()
        { Dispose(); }

        /// <summary>
        /// Closes the ADO connection opened or taken over in the constructor; Close does the same.
        /// </summary>
        public void Dispose()
        { _connection.Close(); }
    }
}
