/*
 * Obtains a Jet file of static data, by download, from a zip archive or from a path, and copies
 * its tables into a SQL Server database. The constructors only set FileName. CopyStaticData opens
 * the file through an AccessHelper, copies all tables, and then runs the LanguageLayerLookupFill
 * procedure on the server with argument 0.
 */
using System;
using System.Data.OleDb;
using System.IO;

namespace WorkBook.Update
{
    public class StaticDataWrapper
    {
        /// <summary>
        /// {0} takes the build number, so build 7 gives .../update/7/StaticData.c.
        /// </summary>
        const string DefaultURL = "http://updates.example/update/{0}/StaticData.c";
        const string DefaultZipName = "StaticData.c";
        const string DefaultFileName = "StaticData.wb";

        private string FileName;

        public StaticDataWrapper(int BuildNo)
            : this(new Uri(string.Format(DefaultURL, BuildNo)))
        {
        }

        public StaticDataWrapper(Uri url)
        {
            // The download goes to a fixed name in the temp folder, so every instance shares that
            // path.
            string tempFilePath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), DefaultZipName);

            if (!WorkBook.Web.DownloadFile(url.AbsoluteUri, tempFilePath))
            {
                throw new StaticDataWrapperOpenExecption(string.Format("Could not download file from: {0}", url.AbsoluteUri));
            }

            StaticDataWrapperPrivate(tempFilePath, true);
        }

        public StaticDataWrapper(string path, bool isZip)
        {
            StaticDataWrapperPrivate(path, isZip);
        }

        private void StaticDataWrapperPrivate(string path, bool isZip)
        {
            if (isZip)
            {
                ICSharpCode.SharpZipLib.Zip.FastZip zip = new ICSharpCode.SharpZipLib.Zip.FastZip();

                // After extraction, FileName assumes StaticData.wb was at the archive's root in
                // the temp folder.
                zip.ExtractZip(path, System.IO.Path.GetTempPath(), string.Empty);

                FileName = System.IO.Path.Combine(System.IO.Path.GetTempPath(), DefaultFileName);
            }
            else
            {
                FileName = path;
            }
        }

        public void CopyStaticData(string sqlConnectionString)
        {
            using (WorkBook.Access.AccessHelper acSource = GetAccessHelper())
            {
                // The tables are copied before the procedure runs, so it works on the newly copied
                // data. The source file stays open until the procedure has finished.
                acSource.CopyAllTabels(sqlConnectionString);

                using (SQL.DatabaseHelper dh = new SQL.DatabaseHelper(sqlConnectionString))
                {
                    // A separate DatabaseHelper is opened on the same connection string just for
                    // this call and disposed right after.
                    dh.RunSQLCode("EXEC LanguageLayerLookupFill 0");
                }
            }
        }

        /// <summary>
        /// Each call opens a new helper on FileName, and the caller must dispose it, as
        /// CopyStaticData does with its using block.
        /// </summary>
        public Access.AccessHelper GetAccessHelper()
        {
            return new WorkBook.Access.AccessHelper(FileName);
        }

        public class StaticDataWrapperExecption : Exception
        {
            public StaticDataWrapperExecption()
            {
            }

            public StaticDataWrapperExecption(string message)
                : base(message)
            {
            }

            public StaticDataWrapperExecption(string message, Exception innerException)
                : base(message, innerException)
            {
            }

            protected StaticDataWrapperExecption(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
                : base(info, context)
            {
            }
        }

        /// <summary>
        /// Thrown by the Uri constructor when the download reports failure. The message names the
        /// URL.
        /// </summary>
        public class StaticDataWrapperOpenExecption : Exception
        {
            public StaticDataWrapperOpenExecption()
            {
            }

            public StaticDataWrapperOpenExecption(string message)
                : base(message)
            {
            }

            public StaticDataWrapperOpenExecption(string message, Exception innerException)
                : base(message, innerException)
            {
            }

            protected StaticDataWrapperOpenExecption(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
                : base(info, context)
            {
            }
        }
    }
}
