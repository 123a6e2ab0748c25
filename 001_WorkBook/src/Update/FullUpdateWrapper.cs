/*
 * Runs a staged WorkBook update on a background thread and reports each step through one
 * ProgressChanged event. The update can rebuild the SQL Server backend and then apply patch data,
 * static data, the Access frontend, Web Access and Silverlight. A backend rebuild renames the live
 * database aside, loads the new build into a fresh temporary database, and renames that database
 * back to the original name. While the update procedure runs, a second worker polls its progress
 * table. Questions for the user go out through UserPrompt and are answered synchronously. When the
 * main worker fails after the rename, its completion handler drops the temporary database and
 * restores the original.
 */
using System;
using System.Linq;
using WorkBook.SQL;
using System.Diagnostics;
using WorkBook.Access;
using WorkBook;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Threading;
using System.IO;
using System.Data.OleDb;
using System.Data;

namespace WorkBook.Update
{  
    //We need this wrapper to follow Incoming App event (Such as DB)
    //Ex. Listen whem the DB Update Proc change CurrentActiveProc
    //When it do, then display it in Progress message
    //This way we can track the update proccesse
    #region FullUpdate
    public class FullUpdateWrapper
    {
        #region Delegated
        
        /// <summary>
        /// Handlers get the event args object and answer by setting Response on it; the worker
        /// thread reads Response as soon as the handler returns.
        /// </summary>
        public delegate void UserPromptDelegate(object sender, UserPromptEventArgs e);
        #endregion

        #region EventArg
        /// <summary>
        /// Carries one yes/no question. Response starts false, so if nobody handles the event, or a
        /// handler does nothing, the answer counts as a refusal and the update throws.
        /// </summary>
        public class UserPromptEventArgs : EventArgs
        {
            string message;
            string subject;
            bool response;

            public bool Response
            {
                get { return response; }
                set { response = value; }
            }
            public string Message { get { return message; } }
            public string Subject { get { return subject; } }

            /// <summary>
            /// Leaves Message and Subject null; only the two-argument constructor fills them.
            /// </summary>
            public UserPromptEventArgs() { }

            public UserPromptEventArgs(string message, string subject)
            {
                this.message = message;
                this.subject = subject;
            }
        }

        #endregion
                
        /// <summary>
        /// These flags choose which stages DoWork runs, in the fixed order backend, patch data,
        /// static data, frontend, Web Access, Silverlight. DoWork may clear PatchData and
        /// StaticData itself.
        /// </summary>
        public bool Backend { get; set; }
        public bool PatchData { get; set; }
        public bool StaticData { get; set; }
        public bool Frontend { get; set; }
        public bool WebAccess { get; set; }
        public bool Silverlight { get; set; }
        /// <summary>
        /// When true, each stage builds its wrapper from the matching LocalData path instead of
        /// downloading by build number.
        /// </summary>
        public bool UseLocalDataFiles { get; set; }
        public string LocalDataUpdatePack { get; set; }
        public string LocalDataFrontend { get; set; }
        public string LocalDataStaticData { get; set; }
        public string LocalDataPatchData { get; set; }
        public string LocalDataWebAccess { get; set; }
        public string LocalDataSilverlight { get; set; }
        /// <summary>
        /// The New*Path values override the target folders; when empty, DoWork reads the folder
        /// from a system variable in the database.
        /// </summary>
        public string NewFrontendPath { get; set; }
        public string NewWebAccessPath { get; set; }
        public string NewSilverlightPath { get; set; }
        public event ProgressChangedEventHandler ProgressChanged;
        /// <summary>
        /// The handler is copied to a local first, so a subscriber removed between the null check
        /// and the call cannot cause a null call.
        /// </summary>
        public virtual void OnProgressChanged(ProgressChangedEventArgs ea)
        {
            ProgressChangedEventHandler handler = ProgressChanged;
            if (handler != null)
                handler(this, ea);
        }
        public event RunWorkerCompletedEventHandler RunCompleted;
        public virtual void OnRunCompleted(RunWorkerCompletedEventArgs ea)
        {
            RunWorkerCompletedEventHandler handler = RunCompleted;
            if (handler != null)
                handler(this, ea);
        }

        /// <summary>
        /// Raised on the worker thread in the middle of DoWork, which waits for the handler before
        /// it reads Response.
        /// </summary>
        public event UserPromptDelegate UserPrompt;
        public virtual void OnUserPrompt(UserPromptEventArgs ea)
        {
            UserPromptDelegate del = UserPrompt;
            if (del != null)
                del(this, ea);

        }

        public string ConnectionString { get; set; }
        public UpdatePackListWrapper.UpdatePackRelease ToRelease { get; set; }

        /// <summary>
        /// Reflects only the main update worker; the status poller can still be winding down after
        /// this turns false.
        /// </summary>
        public bool IsBusy { get { return this.bgWorkerUpdate.IsBusy; } }

        /// <summary>
        /// The main worker runs the whole update; the second worker only polls the temporary
        /// database's progress table while BackendUpdateExecute runs.
        /// </summary>
        BackgroundWorker bgWorkerUpdate = new BackgroundWorker();
        BackgroundWorker bgWorkerDBUpdateStatus = new BackgroundWorker();
        /// <summary>
        /// True from the moment the live database is renamed to OldDBName; the completion handler
        /// uses it to decide whether a database rollback is needed.
        /// </summary>
        bool TempDBCreated = false;
        string TempDBName;
        string OldDBName;
        
        /// <summary>
        /// Both workers send their progress to bgWorker_ProgressChanged, so subscribers see a
        /// single stream of messages. Only the status poller supports cancellation.
        /// </summary>
        public FullUpdateWrapper()
        {
            this.bgWorkerUpdate.ProgressChanged += new ProgressChangedEventHandler(bgWorker_ProgressChanged);
            this.bgWorkerUpdate.DoWork += new DoWorkEventHandler(bgWorkerUpdate_DoWork);
            this.bgWorkerUpdate.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgWorkerUpdate_RunWorkerCompleted);
            this.bgWorkerUpdate.WorkerReportsProgress = true;

            this.bgWorkerDBUpdateStatus.ProgressChanged += new ProgressChangedEventHandler(bgWorker_ProgressChanged);
            this.bgWorkerDBUpdateStatus.DoWork += new DoWorkEventHandler(bgWorkerDBUpdateStatus_DoWork);
            this.bgWorkerDBUpdateStatus.WorkerReportsProgress = true;
            this.bgWorkerDBUpdateStatus.WorkerSupportsCancellation = true;
        }

        public FullUpdateWrapper(string ConnectionString, UpdatePackListWrapper.UpdatePackRelease ToRelease)
            : this()
        {
            this.ConnectionString = ConnectionString;
            this.ToRelease = ToRelease;
        }

        /// <summary>
        /// ConnectionString, ToRelease and the stage flags must be set before this call.
        /// BackgroundWorker refuses a second start while a run is still busy.
        /// </summary>
        public void StartWorkAsync()
        {
            this.bgWorkerUpdate.RunWorkerAsync();        
        }
        
        /// <summary>
        /// Runs once DoWork finishes, whether it ended normally or threw. The result or error is
        /// passed on unchanged to RunCompleted after any rollback.
        /// </summary>
        void bgWorkerUpdate_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null) //If there is a Error roll back the DB
            {
                if (this.TempDBCreated)
                {
                    this.OnProgressChanged(new ProgressChangedEventArgs(0, "A error occured, rolling back database"));
                    // The rollback connects to master, because neither database being dropped or
                    // renamed can be in use by this connection.
                    SqlConnectionString sqlCon = new SqlConnectionString(this.ConnectionString);
                    string OriginalDBName = sqlCon.Database;
                    sqlCon.Database = "master";

                    using (DatabaseHelper dbHelper = new DatabaseHelper(sqlCon.ConnectionString))
                    {
                        try
                        {
                            // Each rollback step has its own try, so a failed drop still lets the
                            // rename back be attempted. Failures are reported as progress messages
                            // and not thrown.
                            dbHelper.RunSQLCode(string.Format("DROP DATABASE {0}", SqlIdentifier(this.TempDBName)));
                        }
                        catch (Exception exp)
                        {
                            this.OnProgressChanged(new ProgressChangedEventArgs(0, string.Format("Could not drop temp database!\n{0}", exp.Message)));
                        }

                        try
                        {
                            // The name from the connection string is the original database
                            // name, so this restores the database the caller expects.
                            dbHelper.RunSQLCode(string.Format("EXEC UTL_RenameDB '{0}', '{1}'", SqlLiteral(this.OldDBName), SqlLiteral(OriginalDBName)));
                        }
                        catch (Exception exp)
                        {
                            this.OnProgressChanged(new ProgressChangedEventArgs(0, string.Format("Could not rename database back! Ultra critical\n{0}", exp.Message)));
                        }
                    }
                }
                // Stops the status poller if the error came while it was still running; its loop
                // checks CancellationPending between polls.
                if (!this.bgWorkerDBUpdateStatus.CancellationPending && this.bgWorkerDBUpdateStatus.IsBusy)
                {
                    this.bgWorkerDBUpdateStatus.CancelAsync();
                }
            }
            // Cleared on every completion, success included, so a later run starts without a
            // pending rollback.
            this.TempDBCreated = false;
            this.OnRunCompleted(e);
        }
        
        /// <summary>
        /// Runs on the worker thread. Every abort is an exception, which reaches the completion
        /// handler as e.Error. The single dbHelper on the original connection string is used by
        /// every stage.
        /// </summary>
        void bgWorkerUpdate_DoWork(object sender, DoWorkEventArgs e)
        {
            this.bgWorkerUpdate.ReportProgress(0, "Getting information and testing");
            SqlConnectionString sqlCon = new SqlConnectionString(this.ConnectionString);
            // The database name is compared in lower case, so any casing of wbmaster turns both
            // data stages off. The backend stage then throws unless a debugger is attached.
            if (sqlCon.Database.ToLower() == "wbmaster" && (this.PatchData || this.StaticData))
            {
                this.bgWorkerUpdate.ReportProgress(0, "Please note that you can not update wbmaster with Patch or Static Data");
                this.StaticData = false;
                this.PatchData = false;
            }
            using (DatabaseHelper dbHelper = new DatabaseHelper(sqlCon.ConnectionString))
            {
                // Read before the backend stage and replaced by the new build number after a
                // rebuild, so the later stages fetch packages for the build now in the database.
                int CurrentBuildNo = dbHelper.GetDatabaseBuildNo();

            if (this.Backend)
            {
                int oldBuildNo = dbHelper.GetDatabaseBuildNo();
                int newBuildNo = this.ToRelease.BuildNo;

                // A backend rebuild requires both patch and static data to be selected; a debugger
                // being attached skips this check.
                if (!(this.StaticData && this.PatchData) && !Debugger.IsAttached) throw new Exception("You need to select both Pack and Static Data to update the backend");

                //Check current info so we are sure the backend will update ok
                this.bgWorkerUpdate.ReportProgress(0,"Checking basic info, build number, production status, etc");
                // A production database accepts Stable releases, accepts Beta only after the user
                // agrees, and refuses any other status.
                if (dbHelper.IsProcutionDatabase())
                {
                    switch (this.ToRelease.Status)
                    {
                        case UpdatePackListWrapper.UpdatePackRelease.StatusCode.Stable:
                            break;
                        case UpdatePackListWrapper.UpdatePackRelease.StatusCode.Beta:
                            UserPromptEventArgs response = new UserPromptEventArgs("You are about to update a production database to a beta release!\nAre you sure you wish to do this!", string.Empty);
                            this.OnUserPrompt(response);
                            if(!response.Response)
                                throw new Exception("User did not wish to update to a beta release");
                            break;
                        default:
                            throw new Exception(string.Format("You can not update a production database to {0}", this.ToRelease.Status));
                    }
                }

            // Build numbers may only stay the same (after confirmation) or rise, and the current
            // build must be at least the release's FromMinBuildNo. For example, a database at 7040
            // cannot take a release whose FromMinBuildNo is 7050.
            if(oldBuildNo > newBuildNo)
                throw new Exception(string.Format("You can not downgrade a database, please select a version higher then: {0}", oldBuildNo));

            if(oldBuildNo == newBuildNo)
            {
                UserPromptEventArgs response = new UserPromptEventArgs("Are you sure you wish to reupdate the current database?", string.Empty);
                this.OnUserPrompt(response);
                if(!response.Response)
                    throw new Exception("User did not wish to reupdate, the database");
            }
            if (oldBuildNo < this.ToRelease.FromMinBuildNo)
                throw new Exception(string.Format("Database needs to be atleast version: {0} if you wish to update to version {1}", this.ToRelease.FromMinBuildNo, newBuildNo));
                                                
            //Download PackList to run pre update check
            this.bgWorkerUpdate.ReportProgress(0, "Downloading PackList to run pre update check");
            UpdatePackListWrapper OnlinePL = this.UseLocalDataFiles ? new UpdatePackListWrapper(this.LocalDataUpdatePack) : new UpdatePackListWrapper();
            this.bgWorkerUpdate.ReportProgress(0, "Running checks");
            // A check procedure runs only if it lies inside the upgrade span. Going from 7040 to
            // 7100, a check with FromBuildNo 7050 and ToBuildNo 7080 runs, but one starting at
            // 7030 does not.
            foreach (UpdatePackListWrapper.UpdatePackCheckProcudure CheckProcedure in OnlinePL.UpdatePackCheckProcudureList.Where(x => oldBuildNo <= x.FromBuildNo && newBuildNo >= x.ToBuildNo))
            {
                // The procedure is first created from SPCode and then executed. A string result is
                // taken as the failure text and aborts the update; any other result, null
                // included, lets it continue.
                dbHelper.RunSQLCode(CheckProcedure.SPCode);
                object CheckResult = dbHelper.RunSQLCodeScalar(string.Format("EXEC {0}",CheckProcedure.SPName));
                if (CheckResult is string)
                        throw new Exception(CheckResult.ToString());
            }

            this.bgWorkerUpdate.ReportProgress(0, "Closing System");
            
            // After setting CloseSystem, the worker waits a fixed 60 seconds, reporting the
            // remaining time to two digits about once a second.
            dbHelper.CloseSystem = true;
            Stopwatch s = new Stopwatch();
            s.Start();
            while (s.Elapsed.TotalSeconds < 60)
            {
                this.bgWorkerUpdate.ReportProgress(0, string.Format("Wating {0:00}s for clients to close", 60 - s.Elapsed.TotalSeconds));
                System.Threading.Thread.Sleep(1000);
            }
            
            s.Stop();

            this.bgWorkerUpdate.ReportProgress(0, "Downloading Update Package");
            UpdatePackageWrapper UpdatePkg = this.UseLocalDataFiles ? new UpdatePackageWrapper(this.LocalDataUpdatePack,false) : new UpdatePackageWrapper(newBuildNo);

            // The helper's connection to the original database is closed before the rename; it is
            // reopened only after the updated database has taken the original name.
            dbHelper.CloseConnection();

            this.bgWorkerUpdate.ReportProgress(0, "Renaming Database");

            this.TempDBName = string.Format("{0}_{1}_{2}_Update", sqlCon.Database, newBuildNo, DateTime.Now.ToFileTime());
            this.OldDBName = string.Format("{0}{1}OLD", sqlCon.Database, CurrentBuildNo);
            using (SqlConnection cnn = new SqlConnection(sqlCon.ConnectionString))
            {
                cnn.Open();
                // Renaming and creating databases run from master. The later rename and the
                // rollback both call UTL_RenameDB there, so it must first be created here from the
                // package code, after dropping any older copy.
                cnn.ChangeDatabase("master");
                SqlCommand cmd = cnn.CreateCommand();
                // Timeout is effectively unlimited, because a rename or CREATE on a large server
                // can take a long time.
                cmd.CommandTimeout = int.MaxValue;
                cmd.CommandText =
"IF EXISTS (SELECT * FROM sys.sysobjects WHERE name = 'utl_renamedb' AND xtype = 'p')\n" +
"DROP PROCEDURE utl_renamedb";
                cmd.ExecuteNonQuery();

                cmd.CommandText = UpdatePkg.GetSQLCodeFromObjName("UTL_RenameDB");
                cmd.ExecuteNonQuery();

                cmd.CommandText = string.Format("EXEC UTL_RenameDB '{0}', '{1}'", SqlLiteral(sqlCon.Database), SqlLiteral(this.OldDBName));
                cmd.ExecuteNonQuery();
                // Set as soon as the original is renamed; from here on a failure, the CREATE
                // below included, makes RunWorkerCompleted drop the temp database and rename
                // OldDBName back to the original name.
                this.TempDBCreated = true;

                this.bgWorkerUpdate.ReportProgress(0, "Create new Database");
                cmd.CommandText = string.Format("CREATE Database {0}", SqlIdentifier(this.TempDBName));
                cmd.ExecuteNonQuery();
            }

            SqlConnectionString newSqlCon = new SqlConnectionString(sqlCon.ConnectionString);
            newSqlCon.Database = this.TempDBName;
            this.bgWorkerUpdate.ReportProgress(0, string.Format("Opninig connection the database: {0}", this.TempDBName));
            // Every step in this block targets the new temporary database: the Access package
            // tables are copied in, then the update procedure is installed.
            using (DatabaseHelper newDBHelper = new DatabaseHelper(newSqlCon.ConnectionString))
            {
                this.bgWorkerUpdate.ReportProgress(0, "Copy data to SQL Server");
                using (AccessHelper newAccDbHelper = UpdatePkg.GetAccessHelper())
                {
                    newAccDbHelper.CopyAllTabels(newSqlCon.ConnectionString, true);
                }

                this.bgWorkerUpdate.ReportProgress(0, "Copy update SP");
                newDBHelper.RunSQLCode(UpdatePkg.GetSQLCodeFromObjName("BackendUpdateExecute"));
                // The poller starts before the blocking EXEC so it can show the procedure's
                // progress. It gets the temporary database's connection string because
                // tmpUpdateProgress lives there.
                this.bgWorkerDBUpdateStatus.RunWorkerAsync(newSqlCon.ConnectionString);

                int c;
                using (SqlCommand cmd = newDBHelper.CreateSQLCommand())
                {
                    // BackendUpdateExecute gets the parked old database name and the target build.
                    // It must return an int scalar, and 0 means success.
                    cmd.CommandText = string.Format("EXEC BackendUpdateExecute '{0}', {1}", SqlLiteral(this.OldDBName), newBuildNo);
                    c = (int)cmd.ExecuteScalar();
                }
                // The poller is stopped before the result is checked, so it also stops when the
                // update reports failure.
                if (this.bgWorkerDBUpdateStatus.IsBusy && !this.bgWorkerDBUpdateStatus.CancellationPending)
                {
                    this.bgWorkerDBUpdateStatus.CancelAsync();
                }
                // A nonzero result throws while TempDBCreated is still true, so the completion
                // handler removes the temporary database and restores the original.
                if (c != 0) throw new Exception("Update did not suceed, please look in the log for more info");
            }
            this.bgWorkerUpdate.ReportProgress(0, "Renaming updated database");
            using (SqlConnection cnn = new SqlConnection(new SqlConnectionString(newSqlCon.ConnectionString) { Database = "master" }.ConnectionString))
            {
                cnn.Open();
                SqlCommand cmd = cnn.CreateCommand();
                cmd.CommandTimeout = int.MaxValue;
                // The updated temporary database takes the original name, so the caller's
                // connection string now reaches the new build.
                cmd.CommandText = string.Format("EXEC UTL_RenameDB '{0}', '{1}'", SqlLiteral(this.TempDBName), SqlLiteral(sqlCon.Database));
                cmd.ExecuteNonQuery();
                // The connection switches to the renamed database so that UTL_Newuser runs inside
                // it. A failure there is only written to debug output and the update continues.
                cnn.ChangeDatabase(sqlCon.Database);
                try
                {
                    this.bgWorkerUpdate.ReportProgress(0, "Run UTL_NewUser");
                    cmd.CommandText = "exec UTL_Newuser";
                    cmd.ExecuteNonQuery();
                }
                catch (Exception exp) { Debug.WriteLine(exp.Message); } //We allow this procudure to fail for now
            }
            dbHelper.OpenConnection();
            this.bgWorkerUpdate.ReportProgress(0, "Done Updating Database");

            CurrentBuildNo = newBuildNo;
            }
                // Applies to every run, backend or not: a database below build 7037 stops here
                // before any patch, static, frontend or web stage.
                if (CurrentBuildNo < 7037) throw new Exception("WorkBook Update 6 only works for versions above 7037");
            
            if (this.PatchData)
            {
                PatchWrapper PatchData = this.UseLocalDataFiles ? new PatchWrapper(this.LocalDataPatchData,false) : new PatchWrapper(CurrentBuildNo);//Start download of Patch Data
                this.bgWorkerUpdate.ReportProgress(20, "Downloading Patch Data");
                this.bgWorkerUpdate.ReportProgress(30, "Patching Database");
                // Patch and static data are applied to the original connection string, which after
                // a rebuild points at the updated database.
                PatchData.PatchDatabase(sqlCon.ConnectionString);
            }

            if (this.StaticData)
            {
                StaticDataWrapper StaticData = this.UseLocalDataFiles ? new StaticDataWrapper(this.LocalDataStaticData,false) : new StaticDataWrapper(CurrentBuildNo);

                this.bgWorkerUpdate.ReportProgress(30, "Downloading Static Data");

                this.bgWorkerUpdate.ReportProgress(40, "Copying Static Data");
                StaticData.CopyStaticData(sqlCon.ConnectionString);

                this.bgWorkerUpdate.ReportProgress(0, "Run GeneralUpdate");
                // GenerelUpdate runs through dbHelper, so only after static data has been copied.
                dbHelper.RunSQLCode("EXEC GenerelUpdate 0");//Always run 0
            }

            if (this.Frontend)
            {
                // Uses the same rule as the backend stage: the frontend stage needs both data
                // stages unless a debugger is attached.
                if (!(this.StaticData && this.PatchData) && !Debugger.IsAttached) throw new Exception("You need to select both Pack and Static Data to update the backend");

                string FrontendPath = this.NewFrontendPath;
                // With no explicit path, a production database uses basic setting 146 directly;
                // any other database first asks the user and aborts on a no.
                if (string.IsNullOrEmpty(FrontendPath))
                {
                    if (dbHelper.IsProcutionDatabase())
                        FrontendPath = dbHelper.GetSysVariable("146");
                    else
                    {
                        UserPromptEventArgs response = new UserPromptEventArgs("This is not a production database, are you sure you wish to use the basic setting for frontend location?", string.Empty);
                        this.OnUserPrompt(response);
                        if (response.Response)
                            FrontendPath = dbHelper.GetSysVariable("146");
                        else
                            throw new Exception("Aborted");
                    }
                }

                if (!Directory.Exists(FrontendPath))
                    throw new Exception("The frontend path is not valid! Please corret basic setting 146 or set the frontend path.");

                this.bgWorkerUpdate.ReportProgress(50, "Downloading Frontend");
                FrontendWrapper Frontend = this.UseLocalDataFiles ? new FrontendWrapper(this.LocalDataFrontend, false) : new FrontendWrapper(CurrentBuildNo);
                string newFrontendPath;
                // The frontend wrapper is disposed when this block ends; only its file name is
                // kept for the copy that follows.
                using (Frontend)
                {
                    this.bgWorkerUpdate.ReportProgress(60, "Linking Tables");
                    Frontend.LinkAllTables(sqlCon.ConnectionString);

                    this.bgWorkerUpdate.ReportProgress(0, "Hide all Tables");
                    Frontend.HideAllTables();

                    this.bgWorkerUpdate.ReportProgress(0, "Set connection string in WorkBook");
                    Frontend.SetConnectionString(sqlCon.ConnectionString);

                    Frontend.SetFrontendReady();
                    Frontend.SyncPatchNumberWithServer(sqlCon.ConnectionString);
                    newFrontendPath = Frontend.FileName;
                }
                
                // Both system variables get the Access-form connection string, so the frontend and
                // the database agree on the backend location.
                dbHelper.SetSysVariable("15", AccessHelper.SQLConnectionStringToAccess(sqlCon.ConnectionString));
                dbHelper.SetSysVariable("BackendConnString", AccessHelper.SQLConnectionStringToAccess(sqlCon.ConnectionString));

                try { 
                    this.bgWorkerUpdate.ReportProgress(60, "Copying Frontend");
                    // Overwrites any file with the same name in the target folder. Any failure is
                    // rethrown as a message that shows the source and target paths.
                    File.Copy(newFrontendPath, Path.Combine(FrontendPath, Path.GetFileName(newFrontendPath)), true); }
                catch { throw new Exception(string.Format("Could not copy the frontend from: {0} To: {1}", newFrontendPath, Path.Combine(FrontendPath, "workbook.mde"))); }
            }

            if (this.WebAccess)
            {
                string WebAccessPath = this.NewWebAccessPath;
                // Without an explicit path, the folder comes from basic setting 205. It must
                // already exist, because nothing here creates it.
                if (string.IsNullOrEmpty(WebAccessPath))
                {
                    WebAccessPath = dbHelper.GetSysVariable("205");
                }
                if(!Directory.Exists(WebAccessPath))
                    throw new Exception("The Web Access path is not valid! Please corret basic setting 205 or set the path manualy.");
                
                this.bgWorkerUpdate.ReportProgress(0, "Downloading Web Access");
                WebAccessWrapper wAccess = this.UseLocalDataFiles ? new WebAccessWrapper(this.LocalDataWebAccess, false) : new WebAccessWrapper(CurrentBuildNo);

                this.bgWorkerUpdate.ReportProgress(0, "Settng Connection String");
                wAccess.SetConnectionString(sqlCon.ConnectionString);

                this.bgWorkerUpdate.ReportProgress(0, "Copying to destination");
                // The connection string is written into the downloaded package before its folder
                // contents are copied over the target folder.
                FileHandling.CopyFilesAndDirectorysInDirectory(wAccess.FolderName, WebAccessPath);
            }

            if(this.Silverlight)
            {
                string sLightPath = this.NewSilverlightPath;

                if(string.IsNullOrEmpty(sLightPath))
                {
                    // Works like the Web Access stage, using basic setting 654 as the default
                    // folder.
                    sLightPath = dbHelper.GetSysVariable("654");
                }
                if(!Directory.Exists(sLightPath)) throw new Exception("The Silverlight Path is not valid! Please correct basic setting 654 or set the paht manualy.");

                this.bgWorkerUpdate.ReportProgress(0, "Downloading Silverlight");
                SilverlightWrapper sLight = this.UseLocalDataFiles ? new SilverlightWrapper(this.LocalDataSilverlight,false) : new SilverlightWrapper(CurrentBuildNo);

                this.bgWorkerUpdate.ReportProgress(0, "Setting connection string");
                sLight.SetConnectionString(sqlCon.ConnectionString);

                this.bgWorkerUpdate.ReportProgress(0, "Copying to destination");
                FileHandling.CopyFilesAndDirectorysInDirectory(sLight.FolderName, sLightPath);
            }

            this.bgWorkerUpdate.ReportProgress(100, "Done");
            // Handed to RunCompleted subscribers as the Result of the completion args.
            e.Result = "Frontend Done, Please run CopyNewWorkBook to test if every thing is working";
            }
        }

        /// <summary>
        /// Polls tmpUpdateProgress in the temporary database and reports each new ExecDescr row as
        /// progress, in RecId order.
        /// </summary>
        void bgWorkerDBUpdateStatus_DoWork(object sender, DoWorkEventArgs e)
        {
            // The argument must be a string connection string; a null argument fails on GetType
            // before this test is reached.
            if (e.Argument.GetType() != typeof(string))
                throw new Exception("Argument needs to be a connection string");
            SqlConnectionString sqlCon = new SqlConnectionString((string)e.Argument);

            // The first poll waits 10 seconds so the update procedure has had time to start
            // filling its progress table.
            Thread.Sleep(10000); //This way we are sure the SP have started running (maybe running)
            try
            {
                using (SqlConnection cnn = new SqlConnection(sqlCon.ConnectionString))
                {
                    cnn.Open();
                    string sql = "SELECT * FROM tmpUpdateProgress WHERE RecId > {0} ORDER BY RecId";
                    SqlCommand cmd = cnn.CreateCommand();
                    int LastReceivedRecId = 0;
                    // e.Cancel is not set anywhere in this method, so the loop ends only through
                    // CancellationPending or an exception.
                    while (!e.Cancel && !this.bgWorkerDBUpdateStatus.CancellationPending)
                    {
                        // Only rows above the last RecId seen are fetched. If rows 1 to 3 were
                        // reported, the next poll asks for RecId > 3, so no message is reported
                        // twice.
                        cmd.CommandText = string.Format(sql, LastReceivedRecId);
                        using (SqlDataReader rdr = cmd.ExecuteReader())
                        {
                            while (rdr.Read())
                            {
                                this.bgWorkerDBUpdateStatus.ReportProgress(0, rdr["ExecDescr"]);
                                LastReceivedRecId = (int)rdr["RecId"];
                            }
                        }
                        Thread.Sleep(500);
                    }
                }
            }
            catch (Exception exp) { Debug.WriteLine(exp.Message); }
        }

        void bgWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            OnProgressChanged(e);
        }

        /// <summary>
        /// Wraps a name as a bracketed identifier and doubles any closing bracket: a]b becomes
        /// [a]]b], and null becomes [].
        /// </summary>
        static string SqlIdentifier(string name)
        {
            return "[" + (name ?? string.Empty).Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted literal: O'Brien becomes
        /// O''Brien. The caller supplies the surrounding quotes.
        /// </summary>
        static string SqlLiteral(string value)
        {
            return (value ?? string.Empty).Replace("'", "''");
        }
    }
    #endregion
}
