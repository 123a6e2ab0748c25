/*
 * Reads SQL patches from a Jet database file, obtained by download, from a zip archive or from a
 * path, and applies them in turn to a SQL Server database. The constructors only fix FileName.
 * GetPatches opens the file on each call and returns every row of UpdPatchMaster as a
 * WorkBookPatch. PatchDatabase runs each patch's SQL in batches on one open connection, then
 * records the patch's BuildPatch in wbVersion. A failing patch stops the run unless it allows
 * errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.OleDb;
using System.Text.RegularExpressions;
using System.Data.SqlClient;

namespace WorkBook.Update
{
    public class PatchWrapper
    {
        /// <summary>
        /// {0} takes the build number, so build 7 gives .../update/7/Patch.c.
        /// </summary>
        const string DefaultURL = "http://updates.example/update/{0}/Patch.c";
        const string DefaultZipName = "Patch.c";
        const string DefaultFileName = "Patch.wb";

        private string FileName { get; set; }
        private int BuildNo { get; set; }

        public PatchWrapper(int BuildNo) :
            this(new Uri(string.Format(DefaultURL, BuildNo)))
        {
        }

        public PatchWrapper(Uri url)
        {
            // Downloads go to a fixed name in the temp folder, shared by every instance.
            string tempFilePath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), DefaultZipName);

            if (!Web.DownloadFile(url.AbsoluteUri, tempFilePath))
            {
                throw new PatchWrapperOpenException(string.Format("Could not download the file: {0}", url.AbsoluteUri));
            }

            PathWrapperOpenPrivate(tempFilePath, true);
        }

        public PatchWrapper(string path, bool isZip)
        {
            PathWrapperOpenPrivate(path, isZip);
        }

        private void PathWrapperOpenPrivate(string path, bool isZip)
        {
            if (isZip)
            {
                ICSharpCode.SharpZipLib.Zip.FastZip zip = new ICSharpCode.SharpZipLib.Zip.FastZip();

                // Extraction lands in the temp folder, and FileName assumes the archive held
                // Patch.wb at its root.
                zip.ExtractZip(path, System.IO.Path.GetTempPath(), string.Empty);

                FileName = System.IO.Path.Combine(System.IO.Path.GetTempPath(), DefaultFileName);
            }
            else
            {
                FileName = path;
            }
        }

        /// <summary>
        /// Builds the whole list before returning, so the file is closed when the caller iterates.
        /// The query has no ORDER BY, so patches come in the order the reader yields them, and
        /// PatchDatabase applies them in that order.
        /// </summary>
        public IEnumerable<WorkBookPatch> GetPatches()
        {
            List<WorkBookPatch> Results = new List<WorkBookPatch>();
            
            // The Jet 4.0 OLE DB provider opens FileName directly, so the file must be in a format
            // that provider reads.
            using (OleDbConnection conSource = new OleDbConnection(string.Format(
                "Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0}", FileName)))
            using (OleDbCommand comSource = new OleDbCommand(
                       "SELECT * FROM UpdPatchMaster", conSource))
            {
                conSource.Open();

                using (OleDbDataReader dr = comSource.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        WorkBookPatch pach = new WorkBookPatch();
                        
                        // These casts throw if BuildNo, UpdateNo, BuildPatch, AllowError, MdeOnly
                        // or PatchId is null. Only the four DBNull-checked columns may be empty;
                        // they are left as null, or DateTime.MinValue for CreateDate.
                        pach.BuildNo = (int)dr["BuildNo"];
                        pach.UpdateNo = (int)dr["UpdateNo"];
                        pach.BuildPatch = (int)dr["BuildPatch"];
                        if (!(dr["SqlCode"] is DBNull))
                            pach.SqlCode = (string)dr["SqlCode"];
                        if (!(dr["Comment"] is DBNull))
                            pach.Comment = (string)dr["Comment"];
                        pach.AllowError = (bool)dr["AllowError"];
                        if (!(dr["CreateDate"] is DBNull))
                            pach.CreateDate = (DateTime)dr["CreateDate"];
                        if (!(dr["CreatedBy"] is DBNull))
                            pach.CreatedBy = (string)dr["CreatedBy"];
                        pach.MdeOnly = (bool)dr["MdeOnly"];
                        pach.PatchId = (int)dr["PatchId"];
                        
                        Results.Add(pach);
                    }
                }
                conSource.Close();
            }
            return Results;    
        }

        public void PatchDatabase(string sqlConnectionString)
        {
            // The server connection is opened with the ConnectionString that SqlConnectionString
            // produces from the given string.
            WorkBook.SQL.SqlConnectionString scs = new WorkBook.SQL.SqlConnectionString(sqlConnectionString);

            using (SqlConnection con = new SqlConnection(scs.ConnectionString))
            {
                con.Open();

                // Patches run one by one on the same connection with no transaction, so batches
                // that ran before a failure stay applied.
                foreach (WorkBookPatch wbp in GetPatches())
                {
                    using (SqlCommand com = con.CreateCommand())
                    {
                        // The SQL is split at every "GO" followed by CRLF, and each piece runs as
                        // its own command. For example, "A\r\nGO\r\nB" runs "A\r\n" and then "B".
                        // A GO in other case, or one followed by a bare LF, stays inside its
                        // batch.
                        try
                        {
                            // A patch without SQL, or the empty part after a closing GO, runs nothing.
                            foreach (string str in Regex.Split(wbp.SqlCode ?? string.Empty, "GO\r\n").Where(x => !string.IsNullOrWhiteSpace(x)))
                            {
                                com.CommandText = str;
                                com.ExecuteNonQuery();
                            }
                        }
                        catch (Exception e)
                        {
                            // With AllowError set, the exception is swallowed and the remaining
                            // batches of that patch are skipped. The run then goes on to record
                            // the patch's BuildPatch.
                            if (!wbp.AllowError)
                                throw new PatchWrapperPatchFailedException(string.Format("Patch: {0} failed", wbp.PatchId), e);
                        }
                    }

                    using (SqlCommand com = con.CreateCommand())
                    {
                        // Runs after every patch that did not throw out, so the row for that
                        // BuildNo ends holding the BuildPatch of the last patch applied to it. If
                        // the BuildNo has no row in wbVersion, nothing changes.
                        com.CommandText = "update wbVersion set BuildPatch = @BuildPatch where BuildNo = @BuildNo";
                        com.Parameters.AddWithValue("@BuildPatch", wbp.BuildPatch);
                        com.Parameters.AddWithValue("@BuildNo", wbp.BuildNo);
                        com.ExecuteNonQuery();
                    }
               }
            }
        }

        /// <summary>
        /// One row of UpdPatchMaster, held in plain properties with no checks.
        /// </summary>
        public class WorkBookPatch
        {
            private int _BuildNo;
            public int BuildNo
            {
                get { return _BuildNo; }
                set { _BuildNo = value; }
            }
            private int _UpdateNo;
            public int UpdateNo
            {
                get { return _UpdateNo; }
                set { _UpdateNo = value; }
            }
            private int _BuildPatch;
            public int BuildPatch
            {
                get { return _BuildPatch; }
                set { _BuildPatch = value; }
            }
            private string _SqlCode;
            public string SqlCode
            {
                get { return _SqlCode; }
                set { _SqlCode = value; }
            }
            private string _Comment;
            public string Comment
            {
                get { return _Comment; }
                set { _Comment = value; }
            }
            private bool _AllowError;
            public bool AllowError
            {
                get { return _AllowError; }
                set { _AllowError = value; }
            }
            private DateTime _CreateDate;
            public DateTime CreateDate
            {
                get { return _CreateDate; }
                set { _CreateDate = value; }
            }
            private string _CreatedBy;
            public string CreatedBy
            {
                get { return _CreatedBy; }
                set { _CreatedBy = value; }
            }
            private bool _MdeOnly;
            public bool MdeOnly
            {
                get { return _MdeOnly; }
                set { _MdeOnly = value; }
            }
            private int _PatchId;
            public int PatchId
            {
                get { return _PatchId; }
                set { _PatchId = value; }
            }
        }

        /// <summary>
        /// Thrown by the Uri constructor when the download reports failure.
        /// </summary>
        public class PatchWrapperOpenException : Exception
        {
            public PatchWrapperOpenException()
            {
            }

            public PatchWrapperOpenException(string message)
                : base(message)
            {
            }

            public PatchWrapperOpenException(string message, Exception innerException)
                : base(message, innerException)
            {
            }

            protected PatchWrapperOpenException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
                : base(info, context)
            {
            }
        }

        /// <summary>
        /// Thrown by PatchDatabase when a patch without AllowError fails. The message names the
        /// PatchId and the inner exception holds the original error.
        /// </summary>
        public class PatchWrapperPatchFailedException : Exception
        {
            public PatchWrapperPatchFailedException()
            {
            }

            public PatchWrapperPatchFailedException(string message)
                : base(message)
            {
            }

            public PatchWrapperPatchFailedException(string message, Exception innerException)
                : base(message, innerException)
            {
            }

            protected PatchWrapperPatchFailedException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
                : base(info, context)
            {
            }
        }
    }
}
