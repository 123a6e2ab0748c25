/*
 * Static helpers for a workbook.mde front-end file. LocateFrontend checks a fixed list of
 * candidate paths in order and returns the first one that exists. The other two methods open a
 * given file through Jet OLE DB and each read one value from a table in it. Their errors are
 * caught, so the callers get defaults instead of exceptions.
 */
using System;
using System.Text;
using System.IO;
using System.Data; 
using System.Data.SqlClient;
using System.Data.OleDb;

namespace WorkBook
{
    public class Workbook
    {
        /// <summary>
        /// Checks, in order, C:\workbook, C:\, the desktop folder, then the Documents folder and
        /// its workbook subfolder. The first existing file wins, and an empty string means none was
        /// found or a folder lookup threw.
        /// </summary>
        public static string LocateFrontend()
        {
            try
            {
                if (File.Exists(@"C:\workbook\workbook.mde"))
                    return @"C:\workbook\workbook.mde";
                if (File.Exists(@"C:\workbook.mde"))
                    return @"C:\workbook.mde";
                if (File.Exists(string.Format(@"{0}\workbook.mde", Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory))))
                    return string.Format(@"{0}\workbook.mde", Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
                if (File.Exists(string.Format(@"{0}\workbook.mde", Environment.GetFolderPath(Environment.SpecialFolder.Personal))))
                    return string.Format(@"{0}\workbook.mde", Environment.GetFolderPath(Environment.SpecialFolder.Personal));
                if (File.Exists(string.Format(@"{0}\workbook\workbook.mde", Environment.GetFolderPath(Environment.SpecialFolder.Personal))))
                    return string.Format(@"{0}\workbook\workbook.mde", Environment.GetFolderPath(Environment.SpecialFolder.Personal));
                if (File.Exists(string.Format(@"{0}\workbook.mde", Environment.GetFolderPath(Environment.SpecialFolder.Personal))))
                    return string.Format(@"{0}\workbook.mde", Environment.GetFolderPath(Environment.SpecialFolder.Personal));
                if (File.Exists(string.Format(@"{0}\workbook\workbook.mde", Environment.GetFolderPath(Environment.SpecialFolder.Personal))))
                    return string.Format(@"{0}\workbook\workbook.mde", Environment.GetFolderPath(Environment.SpecialFolder.Personal));

            }
            catch
            {
                return string.Empty;
            }
            return string.Empty;
        }

        /// <summary>
        /// Reads the connection string stored in StartupConnStr and returns it after normalizing it
        /// through SqlConnectionString.
        /// </summary>
        public static string GetConnectionStringFromWorkBookFile(string path)
        {
            string conn = string.Empty;
            // open connection
            using (OleDbConnection Connection = new OleDbConnection(String.Format
                    ("provider={0};data source ={1};", "Microsoft.Jet.OLEDB.4.0", path)))
            {
                using (OleDbCommand getConn = new OleDbCommand("SELECT * From StartupConnStr", Connection))
                {
                    try
                    {
                        Connection.Open();
                        // Each row overwrites conn, so the first column of the last row read wins.
                        // An open or read failure leaves conn empty.
                        OleDbDataReader dr = getConn.ExecuteReader();
                        while (dr.Read())
                        {
                            conn = dr.GetString(0);
                        }
                        Connection.Close();
                    }
                    catch
                    {
                        Connection.Close();
                    }
                }
            }
            // The value is still passed through SqlConnectionString when it is empty, and its
            // ConnectionString property is returned.
            WorkBook.SQL.SqlConnectionString newConn = new WorkBook.SQL.SqlConnectionString(conn);
            return newConn.ConnectionString;
           
        }

        /// <summary>
        /// Returns the first column of the last row of ConnStringUID as an Int32. It stays 0 when
        /// the file cannot be opened, the table is missing or empty, or the first read throws.
        /// </summary>
        public static int GetLastLoggedeInUID(string path)
        {
            int UID = 0;
            using (OleDbConnection Connection = new OleDbConnection(String.Format
                    ("provider = {0};data source ={1};", "microsoft.jet.oledb.4.0", path)))
            {
                using (OleDbCommand getConn = new OleDbCommand("SELECT * From ConnStringUID", Connection))
                {
                    try
                    {
                        Connection.Open();
                        OleDbDataReader dr = getConn.ExecuteReader();
                        while (dr.Read())
                        {
                            UID = dr.GetInt32(0);
                        }
                        Connection.Close();
                    }
                    catch
                    {
                        Connection.Close();
                    }
                }
            }
            return UID;
        }
    }
}
