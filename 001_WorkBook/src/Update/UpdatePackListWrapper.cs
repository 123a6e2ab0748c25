/*
 * Loads the list of available update packs and the check procedures between builds from a zipped
 * Jet file. The file is fetched from a fixed URL or another URL, or read from a local zip. Every
 * constructor reaches LoadDataFromFile through the private helpers: download to the temp folder,
 * unzip there, then read two tables into the public lists. Each load clears both lists first, and
 * any error while reading becomes an UpdatePackInvalidFileException that carries the original
 * message.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace WorkBook.Update
{
    public class UpdatePackListWrapper
    {
        /// <summary>
        /// This URL has no build placeholder. The parameterless constructor uses it.
        /// </summary>
        private const string UpdatePackURL = "http://updates.example/update/packlist.zip";
        private const string UpdatePackZipName = "packlist.zip";
        private const string UpdatePackFileName = "packlist.wb";

        private List<UpdatePackRelease> _UpdatePackReleaseList = new List<UpdatePackRelease>();
        public List<UpdatePackRelease> UpdatePackReleaseList
        {
            get { return _UpdatePackReleaseList; }
        }

        private List<UpdatePackCheckProcudure> _UpdatePackCheckProcudureList = new List<UpdatePackCheckProcudure>();
        public List<UpdatePackCheckProcudure> UpdatePackCheckProcudureList
        {
            get { return _UpdatePackCheckProcudureList; }
        }

        public UpdatePackListWrapper()
        {
            UpdatePackListURL(new Uri(UpdatePackURL));
        }

        /// <summary>
        /// filePath must be a zip archive, not packlist.wb itself, because UpdatePackListFilePath
        /// always unzips it.
        /// </summary>
        public UpdatePackListWrapper(string filePath)
        {
            UpdatePackListFilePath(filePath);
        }

        public UpdatePackListWrapper(Uri url)
        {
            UpdatePackListURL(url);
        }

        private void UpdatePackListURL(Uri url)
        {          
            string tempFilePath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), UpdatePackZipName);

            if (!Web.DownloadFile(url.AbsoluteUri, tempFilePath))
                throw new UpdatePackLoadExecption(string.Format("Could not download file from: {0}", url.AbsoluteUri));

            UpdatePackListFilePath(tempFilePath);
        }

        private void UpdatePackListFilePath(string filePath)
        {
            // The data file is then looked for in the temp folder as packlist.wb, whatever the
            // archive itself was called.
            Zip.UnZip(filePath, System.IO.Path.GetTempPath());
            string tempPathFile = System.IO.Path.Combine(System.IO.Path.GetTempPath(), UpdatePackFileName);
            LoadDataFromFile(tempPathFile);
        }

        private void LoadDataFromFile(string filePath)
        {
            // Rows are added as they are read, so a read that fails midway leaves the lists partly
            // filled rather than holding rows from an earlier load.
            _UpdatePackReleaseList.Clear();
            _UpdatePackCheckProcudureList.Clear();

            try
            {
                using (System.Data.OleDb.OleDbConnection con = new System.Data.OleDb.OleDbConnection(
                    string.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0}", filePath)
                    ))
                {
                    con.Open();
                    using (System.Data.OleDb.OleDbCommand com = new System.Data.OleDb.OleDbCommand(string.Empty, con))
                    {
                        // UpdPackReleaseList
                        com.CommandText = "select * from UpdPackReleaseList";

                        System.Data.OleDb.OleDbDataReader dr = com.ExecuteReader();

                        while (dr.Read())
                        {
                            UpdatePackRelease release = new UpdatePackRelease();

                            // These casts throw on a null in BuildNo, BuildPatch, BuildDate,
                            // FromMinBuildNo, IsActive or StatusId. Only Comment and SLVersion may
                            // be null.
                            release.BuildNo = (int)dr["BuildNo"];
                            release.BuildPatch = (int)dr["BuildPatch"];
                            release.BuildDate = (DateTime)dr["BuildDate"];
                            release.FromMinBuildNo = (int)dr["FromMinBuildNo"];
                            release.Comment = (dr["Comment"] is DBNull) ? null : ((string)dr["Comment"]);
                            release.IsActive = (bool)dr["IsActive"];
                            // An id outside 1 to 6 is stored as an unnamed StatusCode value, which
                            // DisplayText then prints as a plain number.
                            release.Status = (UpdatePackRelease.StatusCode)dr["StatusId"];
                            release.SLVersion = (dr["SLVersion"] is DBNull) ? null : ((string)dr["SLVersion"]);
              
                            _UpdatePackReleaseList.Add(release);
                        }
                        dr.Close();

                        // UpdPackCheckProcedure
                        com.CommandText = "select * from UpdPackCheckProcedure";
                        // The first reader was closed just above, before the same command is run
                        // again for the second table.
                        dr = com.ExecuteReader();

                        while (dr.Read())
                        {
                            UpdatePackCheckProcudure checkProcedure = new UpdatePackCheckProcudure();
                            checkProcedure.FromBuildNo = (int)dr["FromBuildNo"];
                            checkProcedure.ToBuildNo = (int)dr["ToBuildNo"];
                            checkProcedure.SPName = (string)dr["SpName"];
                            // A null SpCode becomes an empty string. Comment and SLVersion above
                            // stay null instead.
                            checkProcedure.SPCode = (dr["SpCode"] is DBNull) ? string.Empty : ((string)dr["SpCode"]);
                            checkProcedure.IsActive = (bool)dr["IsActive"];
                            checkProcedure.UpdateDate = (DateTime)dr["UpdateDate"];
                            checkProcedure.UpdateType = (int)dr["UpdateType"];

                            _UpdatePackCheckProcudureList.Add(checkProcedure);
                        }
                        dr.Close();
                    }
                }
            }
            catch (Exception e)
            {
                // The new exception carries only e.Message, with no inner exception.
                throw new UpdatePackInvalidFileException(e.Message);
            }
        }

        public class UpdatePackRelease
        {
            public int BuildNo;
            public int BuildPatch;
            public DateTime BuildDate;
            public int FromMinBuildNo;
            public string Comment;
            public bool IsActive;
            public StatusCode Status;
            public string SLVersion;

            public string DisplayText
            {
                // Joins the build number, the status name and BuildDate in the current culture's
                // short date format, such as "1234 Stable " followed by the date.
                get { return String.Format("{0} {1} {2}", BuildNo, Status, BuildDate.ToShortDateString()); }
            }

            /// <summary>
            /// Values match the StatusId column read in LoadDataFromFile.
            /// </summary>
            public enum StatusCode
            {
                Stable = 1,
                Preview = 2,
                Beta = 3,
                Alpha = 4,
                Abandoned = 5,
                RC = 6
            };
        }

        /// <summary>
        /// One row of UpdPackCheckProcedure, filled as read, with SPCode empty rather than null.
        /// </summary>
        public class UpdatePackCheckProcudure
        {
            public int FromBuildNo;
            public int ToBuildNo;
            public string SPName;
            public string SPCode;
            public bool IsActive;
            public DateTime UpdateDate;
            public int UpdateType;
        }

        /// <summary>
        /// Thrown when the download reports failure. Message is overridden to return the text
        /// passed in, since the base constructor is given none.
        /// </summary>
        public class UpdatePackLoadExecption : Exception
        {
            private string _message;
            public UpdatePackLoadExecption(string message)
            {
                _message = message;
            }

            public override string Message
            {
                get
                {
                    return _message;
                }
            }
        }

        /// <summary>
        /// Thrown by LoadDataFromFile for any error while reading. Message returns the text of the
        /// original exception.
        /// </summary>
        public class UpdatePackInvalidFileException : Exception
        {
            private string _message;
            public UpdatePackInvalidFileException(string message)
            {
                _message = message;
            }

            public override string Message
            {
                get
                {
                    return _message;
                }
            }
        }
    }
}
