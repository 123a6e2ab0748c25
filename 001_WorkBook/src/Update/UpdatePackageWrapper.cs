/*
 * Gives access to an update package that is an Access database. The database comes from a
 * compressed file downloaded for a build number, from a local compressed file, or from a direct
 * path to it. Compressed input is extracted straight into the temp path, and the database is then
 * expected there as UpdatePackage.wb, whatever the archive's other contents. GetAccessHelper opens
 * a new AccessHelper on that file for each call. GetSQLCodeFromObjName uses one to look up stored
 * SQL text by object name.
 */
using System;
using System.Linq;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using System.Data.OleDb; 


namespace WorkBook.Update
{
    public class UpdatePackageWrapper
    {
        private string _FileName;
        private string FileName
        {
            get { return _FileName; }
            set { _FileName = value; }
        }
        private const string DefaultURL = @"http://updates.example/update/{0}/UpdatePackage.c";
        private const string DefaultZipName = "UpdatePackage.c";
        private const string DefaultFileName = "UpdatePackage.wb";
        /// <summary>
        /// The build number is inserted into the default address template.
        /// </summary>
        public UpdatePackageWrapper(int BuildNo)
            : this(new Uri(string.Format(DefaultURL, BuildNo)))
        {
        }

        public UpdatePackageWrapper(Uri url)
        {
            string path = Path.Combine(Path.GetTempPath(), DefaultZipName);
            if (!Web.DownloadFile(url.AbsoluteUri, path))
            {
                // A failed download raises the nested exception type declared below.
                throw new StaticDataWrapperOpenExecption(string.Format("Could not download file from: {0}", url.AbsoluteUri));
            }
            else
            {
                UpdatePackageWrapperPrivate(path, true);
            }
        }

        public UpdatePackageWrapper(string path, bool isZip)
        {
            UpdatePackageWrapperPrivate(path, isZip);
        }

        #region Private Methods

        private void UpdatePackageWrapperPrivate(string path, bool isZip)
        {
            if (isZip)
            {
                FastZip zip = new FastZip();
                // Extracts all entries into the temp folder root, which may overwrite files of the
                // same name.
                zip.ExtractZip(path, Path.GetTempPath(), string.Empty);
                // The database path is fixed, so the archive must contain UpdatePackage.wb at its
                // top level.
                FileName = Path.Combine(Path.GetTempPath(), DefaultFileName);
            }
            else
            {
                FileName = path;
            }
        }

        #endregion Private Methods

        public WorkBook.Access.AccessHelper GetAccessHelper()
        {
            // The AccessHelper constructor throws FileNotFoundException when this file is absent.
            return new WorkBook.Access.AccessHelper(FileName);
        }

        public string GetSQLCodeFromObjName(string ObjName)
        {
            // Disposing the helper closes its ADODB connection. The query runs on a separate OleDb
            // connection from CreateConnection.
            using (WorkBook.Access.AccessHelper Access = GetAccessHelper())
            {
                using (OleDbConnection Connection = Access.CreateConnection())
                {
                    using (OleDbCommand SqlCommand = Connection.CreateCommand())
                    {
                        // OleDb binds ? by position, so the parameter name below is not used for
                        // matching. Because of LIKE, % and _ in ObjName act as wildcards.
                        SqlCommand.CommandText = "SELECT [SqlCODE] FROM [tmpReleasePackage] WHERE [ObjName] LIKE ?";
                        SqlCommand.Parameters.AddWithValue("@ObjName", ObjName ?? string.Empty);
                        // Returns the first column of the first match. With no match,
                        // ExecuteScalar returns null and the cast yields null.
                        return (string)SqlCommand.ExecuteScalar();
                    }
                }
            }
        }
        
        /// <summary>
        /// Exception used when the update package cannot be downloaded. It has the usual four
        /// constructors, including the serialization one.
        /// </summary>
        public class StaticDataWrapperOpenExecption : Exception
        {
            public StaticDataWrapperOpenExecption()
            { }
            public StaticDataWrapperOpenExecption(string message)
                : base(message)
            { }
            public StaticDataWrapperOpenExecption(string message, Exception innerException)
                : base(message, innerException)
            { }
            protected StaticDataWrapperOpenExecption(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
                : base(info, context)
            { }
        }

    }



}
