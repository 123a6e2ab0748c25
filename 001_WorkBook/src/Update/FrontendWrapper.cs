/*
 * Gets a front-end database file from a download, a zip archive or a plain path, and edits it
 * through an AccessHelper held for the wrapper's lifetime. Every constructor ends in
 * FrontendWrapperOpenPrivate, which fixes FileName and opens the helper, so the other methods can
 * rely on the helper; Dispose releases it. The public methods write into the file or the server:
 * they hide its tables, link them to SQL Server, store a startup connection string, clear flags in
 * sysUpdate, and copy its patch number to the server.
 */
using System;
using System.IO;
using System.Data.OleDb;
using System.Data.SqlClient;
using ICSharpCode.SharpZipLib;
using ICSharpCode.SharpZipLib.Zip;

namespace WorkBook.Update
{
    public class FrontendWrapper : IDisposable
    {
        /// <summary>
        /// {0} is filled with the build number, so build 42 gives .../update/42/workbookmde.c.
        /// </summary>
        const string DefaultURL = "http://updates.example/update/{0}/workbookmde.c";
        const string DefaultZipName = "workbookmde.c";
        const string DefaultFileName = "workbook.mde";

        private string _FileName;
        public string FileName
        {
            get { return _FileName; }
        }
 
        private WorkBook.Access.AccessHelper Ahelper;

        public FrontendWrapper(int BuildNo) : 
            this(new Uri(string.Format(DefaultURL, BuildNo)))
        {
        }

        public FrontendWrapper(Uri url)
        {
            // The download goes to a fixed name in the temp folder, so every instance uses the
            // same temporary path.
            string tempFilePath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), DefaultZipName);

            if (!Web.DownloadFile(url.AbsoluteUri, tempFilePath))
            {
                throw new FrontendWrapperOpenException(string.Format("Could not download the file: {0}", url.AbsoluteUri));
            }

            FrontendWrapperOpenPrivate(tempFilePath, true);
        }

        public FrontendWrapper(string path, bool isZip)
        {
            FrontendWrapperOpenPrivate(path, isZip);
        }

        private void FrontendWrapperOpenPrivate(string path, bool isZip)
        {
            if (isZip)
            {
                FastZip zip = new FastZip();

                // The archive is extracted into the temp folder. FileName is then built as
                // workbook.mde at the temp folder's root, with no check that the archive held it
                // there.
                zip.ExtractZip(path, System.IO.Path.GetTempPath(), string.Empty);

                _FileName = System.IO.Path.Combine(System.IO.Path.GetTempPath(), DefaultFileName);
            }
            else
            {
                _FileName = path;
            }

            Ahelper = new WorkBook.Access.AccessHelper(FileName);
        }

        public void HideAllTables()
        {
            if(!Ahelper.HideAllTables())
            {
                throw new Exception("Could not hide all tabels");
            }
        }

        public void LinkAllTables(string sqlConnectionString)
        {
            Ahelper.LinkAllWorkBookTables(sqlConnectionString);
        }

        public void SetFrontendReady()
        {
            // Clears both flags on every row of sysUpdate, since the statement has no WHERE
            // clause.
            Ahelper.RunSqlCommandOnAccessDatabase("UPDATE sysUpdate SET wbReconnect = false, wbCloseNow = false");
        }

        public void SetConnectionString(string sqlConnectionString)
        {
            // Existing rows are deleted first, so the table holds just the one connection string
            // inserted next.
            Ahelper.RunSqlCommandOnAccessDatabase("DELETE * from StartupConnStr");
            string accessConnectionString = WorkBook.Access.AccessHelper.SQLConnectionStringToAccess(sqlConnectionString);
            // Single quotes are doubled to keep the value inside the SQL literal, so a'b is stored
            // through 'a''b'. A null conversion result is stored as an empty string.
            Ahelper.RunSqlCommandOnAccessDatabase(string.Format("INSERT INTO StartupConnStr VALUES ('{0}')", (accessConnectionString ?? string.Empty).Replace("'", "''")));
        }

        public void SyncPatchNumberWithServer(string sqlConnectionString)
        {
            using (SQL.DatabaseHelper dh = new SQL.DatabaseHelper(sqlConnectionString))
            using (OleDbConnection con = Ahelper.CreateConnection())
            {
                OleDbCommand comAccess = con.CreateCommand();
                comAccess.CommandText = "SELECT wbSubVersion FROM sysUpdate";
                // The cast expects the first row of sysUpdate to hold a non-null integer
                // wbSubVersion. Otherwise it throws before the server is touched.
                int nPatchnubmer = (int)comAccess.ExecuteScalar();

                SqlCommand com = dh.CreateSQLCommand();
                // Only the row with the highest BuildNo in wbVersion receives the patch number.
                com.CommandText = "update wbVersion set BuildPatch = @BuildPatch where BuildNo = (SELECT max(BuildNo) FROM wbversion)";
                com.Parameters.AddWithValue("@BuildPatch", nPatchnubmer);
                com.ExecuteNonQuery();

            }
        }

        public void Dispose()
        {
            Ahelper.Dispose();
        }

        /// <summary>
        /// Thrown by the Uri constructor when the download reports failure.
        /// </summary>
        public class FrontendWrapperOpenException : Exception
        {
            public FrontendWrapperOpenException()
            {
            }

            public FrontendWrapperOpenException(string message)
                : base(message)
            {
            }

            public FrontendWrapperOpenException(string message, Exception innerException)
                : base(message, innerException)
            {
            }

            protected FrontendWrapperOpenException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
                : base(info, context)
            {
            }
        }
    }
}
