/*
 * A Windows form that collects a frontend file path, database connection details and a choice of
 * update components, then hands them to one FullUpdateWrapper that runs the update in the
 * background. Picking a frontend file fills the connection string, and the connection string and
 * the server, database, user and password boxes each rebuild the other when edited; a successful
 * database read fills the new-path boxes and build labels. Start locks the form and copies every
 * input onto the wrapper. The wrapper's progress, prompt and completion events feed the log, a
 * Yes/No box and the unlocking of the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Microsoft.WindowsAPICodePack.Taskbar;
using WorkBook.Update;
using WorkBook.Update6.Properties;
using Settings = WorkBook.Update6.Properties.Settings;
using System.Data.SqlClient;
using WorkBook.SQL;

namespace WorkBook.Update6 {
	public partial class Main : Form {
		#region fields

		/// <summary>
		/// The one wrapper used for every run; Start overwrites its settings each time, and
		/// FormClosing checks its IsBusy.
		/// </summary>
		private FullUpdateWrapper UpdateWrapper = new FullUpdateWrapper();

		/// <summary>
		/// Times the current run for the status bar: reset and started in btnStart_Click, stopped
		/// in UpdateWrapper_RunCompleted, so before any run Log shows 00:00:00.
		/// </summary>
		private Stopwatch sw = new Stopwatch();

		public Main() {
			// Must come first, because Log writes to the status strip labels created here.
			InitializeComponent();

			Log("Application Starting");

			// Upgrade runs before UpdateMode because UpdateMode reads Advancemode.
			Settings.Default.Upgrade();

			UpdateMode();

			// Setting this text fires textFrontendPath_TextChanged, so a located frontend file can
			// trigger a database read while the form is still being built.
			this.textFrontendPath.Text = Workbook.LocateFrontend();

			this.bgWorkerUpdateBackendVersionList.RunWorkerCompleted += bgWorkerUpdateBackendVersionList_RunWorkerCompleted;
			this.bgWorkerUpdateBackendVersionList.DoWork += bgWorkerUpdateBackendVersionList_DoWork;

			this.UpdateWrapper.ProgressChanged += UpdateWrapper_ProcessChanged;
			this.UpdateWrapper.RunCompleted += UpdateWrapper_RunCompleted;
			this.UpdateWrapper.UserPrompt += UpdateWrapper_UserPrompt;


			// The reminder appears only when the program is neither network-deployed nor running
			// under a debugger.
			if (!System.Deployment.Application.ApplicationDeployment.IsNetworkDeployed && !System.Diagnostics.Debugger.IsAttached)
			{
				System.Windows.Forms.MessageBox.Show("Please remember to check for updates manualy", "WorkBook Update 6");
			}


			Log(string.Format("Username: {0} Userdomain: {1}", System.Environment.UserName, System.Environment.UserDomainName));

			Log("Ready");
		}

		/// <summary>
		/// The wrapper's progress reports carry their message in UserState; the percentage is not
		/// used.
		/// </summary>
		private void UpdateWrapper_ProcessChanged(object sender, ProgressChangedEventArgs e) {
			Log(e.UserState.ToString());
		}

		/// <summary>
		/// The wrapper's question becomes a Yes/No box whose title joins the form title and the
		/// subject; Response is true only for Yes.
		/// </summary>
		private void UpdateWrapper_UserPrompt(object sender, FullUpdateWrapper.UserPromptEventArgs e) {
			var result = System.Windows.Forms.MessageBox.Show(e.Message, string.Format("{0} - {1}", this.Text, e.Subject),
				System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Asterisk);

			if (result == System.Windows.Forms.DialogResult.Yes) {
				e.Response = true;
			}
			else {
				e.Response = false;
			}
		}

		/// <summary>
		/// An error sets the taskbar to Error, logs the full exception and then its message.
		/// Success is reported only when there is no error and Result is non-null, so a run ending
		/// with neither shows no box. After either box is closed, the taskbar progress is cleared.
		/// </summary>
		private void UpdateWrapper_RunCompleted(object sender, RunWorkerCompletedEventArgs e) {
			sw.Stop();

			this.LockForm(false);

			this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Blocks;

			this.BringToFront();
			this.Focus();
			if (e.Error != null) {
				SetTaskbar(TaskbarProgressBarState.Error, 100, 100);
				Log(e.Error.ToString());
				Log(string.Format("Error while running: {0}", e.Error.Message));
				System.Windows.Forms.MessageBox.Show(string.Format("Error while running:\n{0}", e.Error.Message), this.Text,
					System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
			}

			if (e.Error == null && e.Result != null) {
				Log("Done");
				SetTaskbar(TaskbarProgressBarState.Normal, 100, 100);
				System.Windows.Forms.MessageBox.Show("Done", this.Text, System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Asterisk);
			}

			SetTaskbar(TaskbarProgressBarState.NoProgress);

		}

		#endregion

		#region update version

		/// <summary>
		/// Created here; its DoWork and RunWorkerCompleted handlers are attached in the
		/// constructor.
		/// </summary>
		private BackgroundWorker bgWorkerUpdateBackendVersionList = new BackgroundWorker();

		/// <summary>
		/// Runs off the UI thread. It keeps active releases whose status is not RC, newest build
		/// number first, and the list becomes the combo's DataSource, shown through its DisplayText
		/// member.
		/// </summary>
		private void bgWorkerUpdateBackendVersionList_DoWork(object sender, DoWorkEventArgs e) {
			UpdatePackListWrapper updatePackList = new UpdatePackListWrapper();

			e.Result = updatePackList.UpdatePackReleaseList
				.Where(x => x.IsActive && x.Status != UpdatePackListWrapper.UpdatePackRelease.StatusCode.RC)
				.OrderByDescending(x => x.BuildNo)
				.ToList();
		}

		/// <summary>
		/// On failure the combo keeps the "Loading....." text and no list.
		/// </summary>
		private void bgWorkerUpdateBackendVersionList_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
			if (e.Error != null) {
				System.Windows.Forms.MessageBox.Show("Could not load Backend Version List", this.Text, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
			}
			else {
				this.comboNewBackendVersion.DataSource = e.Result;
			}
		}

		#endregion

		#region taskbar

		/// <summary>
		/// The IsPlatformSupported guard makes this a no-op where taskbar progress is unavailable.
		/// </summary>
		private static void SetTaskbar(TaskbarProgressBarState state) {
			if (TaskbarManager.IsPlatformSupported) {
				TaskbarManager.Instance.SetProgressState(state);
			}
		}

		/// <summary>
		/// Sets the state and then the bar fill. For example, 100 of 100 shows a full bar in the
		/// given state colour.
		/// </summary>
		private static void SetTaskbar(TaskbarProgressBarState state, int current, int max) {
			if (TaskbarManager.IsPlatformSupported) {
				TaskbarManager.Instance.SetProgressState(state);
				TaskbarManager.Instance.SetProgressValue(current, max);
			}
		}

		#endregion

		/// <summary>
		/// Each path group is enabled only when the form is unlocked and its component box is
		/// checked, so unlocking restores the same state the CheckedChanged handlers produce.
		/// </summary>
		private void LockForm(bool locked) {
			this.groupBoxFrontendPath.Enabled = !locked;
			this.groupBoxDatabaseInfo.Enabled = !locked;
			this.groupBoxUpdate.Enabled = !locked;
			this.groupBoxNewFrontendPath.Enabled = !locked && this.checkFrontend.Checked;
			this.groupBoxSilverlightPath.Enabled = !locked && this.checkSilverlight.Checked;
			this.groupBoxWebAcccessPath.Enabled = !locked && this.checkWebAccess.Checked;
			this.groupBoxBackendVersion.Enabled = !locked && this.checkBackend.Checked;

			this.btnStart.Enabled = !locked;
		}

		/// <summary>
		/// Advanced mode shows the database info menu item and relabels the toggle to offer the
		/// other mode.
		/// </summary>
		private void UpdateMode() {
			if (Settings.Default.Advancemode == true) {
				this.advanceInterfaceToolStripMenuItem.Text = "Simple Mode";
				this.databaseInfoToolStripMenuItem.Visible = true;

				this.Height = 620;
			}
			else {
				this.advanceInterfaceToolStripMenuItem.Text = "Advance Mode";
				this.databaseInfoToolStripMenuItem.Visible = false;
				this.Height = 162;
			}

			Log(Settings.Default.Advancemode ? "Advance Mode On" : "Simple Mode On");
		}

		private void UpdateBackendVersionList() {
			// This placeholder is replaced when the worker completes and sets the DataSource.
			this.comboNewBackendVersion.Text = "Loading.....";

			// A list still loading from an earlier tick fills the combo when it completes.
			if (!this.bgWorkerUpdateBackendVersionList.IsBusy) {
				this.bgWorkerUpdateBackendVersionList.RunWorkerAsync();
			}
		}

		private void exitToolStripMenuItem_Click(object sender, EventArgs e) {
			Application.Exit();
		}

		/// <summary>
		/// The toggle is saved before the layout is redrawn, so the next start opens in the same
		/// mode.
		/// </summary>
		private void advanceInterfaceToolStripMenuItem_Click(object sender, EventArgs e) {
			if (Settings.Default.Advancemode == true) {
				Settings.Default.Advancemode = false;
			}
			else {
				Settings.Default.Advancemode = true;
			}
			Settings.Default.Save();
			UpdateMode();
		}

		private void aboutToolStripMenuItem_Click(object sender, EventArgs e) {
			using (AboutBox about = new AboutBox()) {
				about.ShowDialog();
			}
		}
		/// <summary>
		/// Also called with null arguments when a database is chosen and when a frontend file
		/// yields a connection string. Three system variables, selected by id, fill the new-path
		/// boxes. The latest build reuses the database's own build number, asking the web service
		/// only for its highest patch. Any failure shows one message, and boxes filled before it
		/// keep their new values.
		/// </summary>
		private void databaseInfoToolStripMenuItem_Click(object sender, EventArgs e) {
			try {
				using (DatabaseHelper helper = new DatabaseHelper(this.textConnectionString.Text)) {

					this.textNewFrontendLocation.Text = helper.GetSysVariable("146");

					this.textNewWebAccessPath.Text = helper.GetSysVariable("205");

					this.textNewSilverlightPath.Text = helper.GetSysVariable("654");

					int buildNo = helper.GetDatabaseBuildNo();

					this.labelCurrentBuild.Text = string.Format("Current Build: {0}.{1}", buildNo, helper.GetDatabaseBuildPatchNo());

					this.labelLatestBuild.Text = string.Format("Latest Build: {0}.{1}", buildNo, Web.GetMaxPatchNo(buildNo));
				}
			}
			catch {
				System.Windows.Forms.MessageBox.Show("Could not connect to Database", this.Text);
			}




		}

		private void openLogToolStripMenuItem_Click(object sender, EventArgs e) {
			// GetDirectoryName of StartupPath is the folder one level above the executable's
			// folder; Log and the clear command use the same path.
			String LogPath = Path.Combine(Path.GetDirectoryName(Application.StartupPath), "wbLog.txt");
			// The file is opened through its associated program. The Process object is disposed
			// right after starting, without waiting for the program.
			using (Process proc = new Process()) {
				proc.StartInfo.FileName = LogPath;
				proc.Start();
			}
		}

		/// <summary>
		/// Opened lazily by the first Log call and set back to null when the log is cleared.
		/// </summary>
		private StreamWriter LogStreamWriter { get; set; }

		private void Log(String text) {
			if (LogStreamWriter == null) {
				LogStreamWriter = File.AppendText(Path.Combine(Path.GetDirectoryName(Application.StartupPath), "wbLog.txt"));
			}

			// The writer is held in a local so Exit releases the same object that was entered,
			// even if the property is replaced meanwhile.
			StreamWriter lockedWriter = LogStreamWriter;
			Monitor.Enter(lockedWriter);
			try {
				// Each entry is one line: the local time, then the text. Flushing keeps the file
				// current while the writer stays open.
				LogStreamWriter.WriteLine(string.Format("DateTime: {0} Text: {1}", DateTime.Now.ToString(), text));
				LogStreamWriter.Flush();

				this.toolStripStatusLabel1.Text = text;

				this.toolStripStatusLabelTime.Text = string.Format("{0:00}:{1:00}:{2:00}", sw.Elapsed.Hours, sw.Elapsed.Minutes, sw.Elapsed.Seconds);
			}
			finally {
				Monitor.Exit(lockedWriter);
			}
		}

		private void localDataFilesToolStripMenuItem_Click(object sender, EventArgs e) {
			using (LocalDataFiles dlgLocalDataFiles = new LocalDataFiles()) {
				dlgLocalDataFiles.ShowDialog();
			}
		}

		private void clearLogToolStripMenuItem_Click(object sender, EventArgs e) {
			if (System.Windows.Forms.MessageBox.Show("Are you sure you wish to clear the log?", this.Text, System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes) {
				// The writer, open unless nothing was logged since the last clear, is closed before
				// the delete because the file is held open by it. The next Log call recreates the file.
				if (this.LogStreamWriter != null) {
					this.LogStreamWriter.Dispose();
				}
				this.LogStreamWriter = null;

				File.Delete(Path.Combine(Path.GetDirectoryName(Application.StartupPath), "wbLog.txt"));

			}
		}

		private void Main_FormClosing(object sender, FormClosingEventArgs e) {
			// Closing is refused while an update runs, unless Windows itself is shutting down.
			if (this.UpdateWrapper.IsBusy && e.CloseReason != CloseReason.WindowsShutDown) {
				e.Cancel = true;
			}
		}
		#region buttonwork
		private void btnStart_Click(object sender, EventArgs e) {
			this.LockForm(true);
			this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;

			// Indeterminate taskbar progress is set only when the OS major version is 6.
			if (Environment.OSVersion.Version.Major == 6) {
				SetTaskbar(TaskbarProgressBarState.Indeterminate);
			}

			sw.Reset();
			sw.Start();

			this.UpdateWrapper.ConnectionString = this.textConnectionString.Text;
			// If the list never loaded or nothing is selected, this cast gives null.
			this.UpdateWrapper.ToRelease = (UpdatePackListWrapper.UpdatePackRelease)this.comboNewBackendVersion.SelectedItem;
			// The paths are copied even for unchecked components; the wrapper receives the
			// component flags separately below.
			this.UpdateWrapper.NewFrontendPath = this.textNewFrontendLocation.Text;
			this.UpdateWrapper.NewSilverlightPath = this.textNewSilverlightPath.Text;
			this.UpdateWrapper.NewWebAccessPath = this.textNewWebAccessPath.Text;

			// When UseLocalDataFiles is off, the local data properties are not touched, so values
			// from an earlier run on this wrapper stay set but are not used.
			this.UpdateWrapper.UseLocalDataFiles = Settings.Default.UseLocalDataFiles;
			if (Settings.Default.UseLocalDataFiles) {
				this.UpdateWrapper.LocalDataFrontend = Settings.Default.LocalDataFrontendPath;
				this.UpdateWrapper.LocalDataPatchData = Settings.Default.LocalDataPatchPath;
				this.UpdateWrapper.LocalDataSilverlight = Settings.Default.LocalDataSilverlightPath;
				this.UpdateWrapper.LocalDataStaticData = Settings.Default.LocalDataStaticPath;
				this.UpdateWrapper.LocalDataUpdatePack = Settings.Default.LocalDataUpdatePath;
				this.UpdateWrapper.LocalDataWebAccess = Settings.Default.LocalDataWebAccessPath;
			}

			this.UpdateWrapper.Backend = this.checkBackend.Checked;
			this.UpdateWrapper.Frontend = this.checkFrontend.Checked;
			this.UpdateWrapper.PatchData = this.checkPatch.Checked;
			this.UpdateWrapper.Silverlight = this.checkSilverlight.Checked;
			this.UpdateWrapper.StaticData = this.checkStatic.Checked;
			this.UpdateWrapper.WebAccess = this.checkWebAccess.Checked;

			this.UpdateWrapper.StartWorkAsync();
		}
		#endregion
		
		#region connectionstring/server/database/username/password
		/// <summary>
		/// Runs on every edit of the server, database, user or password box and rewrites the
		/// connection string box. When both user and password are empty, the Authentication flag is
		/// set and no credentials are passed. Otherwise both are copied, so user "sa" with an empty
		/// password still sets Authentication to false.
		/// </summary>
		private void DatabaseInfoChanged(object sender, EventArgs e) {
			SqlConnectionString cb = new SqlConnectionString();
			cb.Server = this.textServer.Text;
			cb.Database = this.comboDatabase.Text;

			if (string.IsNullOrEmpty(this.textUsername.Text) && string.IsNullOrEmpty(this.textPassword.Text)) {
				cb.Authentication = true;
			}
			else {
				cb.Authentication = false;
				cb.Password = this.textPassword.Text;
				cb.UserID = this.textUsername.Text;
			}

			this.textConnectionString.Text = cb.ConnectionString;

		}

		private void comboDatabase_SelectedIndexChanged(object sender, EventArgs e) {
			// Choosing a database reads its system variables and build numbers at once.
			databaseInfoToolStripMenuItem_Click(null, null);
		}

		/// <summary>
		/// The reverse of DatabaseInfoChanged: parses the connection string box back into the
		/// fields. The Authentication flag empties the user and password boxes.
		/// </summary>
		private void DatabaseInfoChanged_ConnectionString(object sender, EventArgs e) {
			SqlConnectionString cb = new SqlConnectionString(this.textConnectionString.Text);
			this.textServer.Text = cb.Server;
			this.comboDatabase.Text = cb.Database;
			if (cb.Authentication) {
				this.textUsername.Text = string.Empty;
				this.textPassword.Text = string.Empty;
			}
			else {
				this.textUsername.Text = cb.UserID;
				this.textPassword.Text = cb.Password;
			}
		}
		#endregion

		#region frontendpath
		private void textFrontendPath_TextChanged(object sender, EventArgs e) {
			// The connection string is read from the selected file. An empty result leaves the box
			// white and skips the database read.
			this.textConnectionString.Text = Workbook.GetConnectionStringFromWorkBookFile(this.textFrontendPath.Text);

			if (!string.IsNullOrEmpty(this.textConnectionString.Text)) {
				this.textFrontendPath.BackColor = Color.LightGreen;
				databaseInfoToolStripMenuItem_Click(null, null);
			}
			else {
				this.textFrontendPath.BackColor = Color.White;
			}
		}

		private UpdatePackListWrapper.UpdatePackRelease SelectedRelease {
			get;
			set;
		}

		#endregion

		#region combos dropdown
		private void comboNewBackendVersion_SelectedIndexChanged(object sender, EventArgs e) {
			this.SelectedRelease = (UpdatePackListWrapper.UpdatePackRelease)this.comboNewBackendVersion.SelectedItem;
		}
		/// <summary>
		/// The list is rebuilt from scratch on every drop-down, on the UI thread. The typed
		/// connection is used with its database switched to master, and only names matching 'wb%'
		/// are added. If the server can't be reached, the list stays empty and the combo text shows
		/// the message.
		/// </summary>
		private void comboDatabase_DropDown(object sender, EventArgs e) {
			this.comboDatabase.Items.Clear();

			SqlConnectionString cb = new SqlConnectionString(this.textConnectionString.Text);
			cb.Database = "master";

			using (SqlConnection conn = new SqlConnection(cb.ConnectionString)) {
				try {
					conn.Open();
				}
				catch {
					this.comboDatabase.Text = "Could not connect to server";
					return;
				}
				using (SqlCommand cmd = conn.CreateCommand()) {
					cmd.CommandText = "SELECT name FROM sys.databases WHERE name LIKE 'wb%'";

					using (SqlDataReader reader = cmd.ExecuteReader()) {
						while (reader.Read()) {
							this.comboDatabase.Items.Add(reader.GetString(0));
						}
					}
				}
			}
		}
		#endregion

		#region browse
		private void buttonFrontendPathBrowse_Click(object sender, EventArgs e) {
			string filename = BrowseForWorkBookFile("Please select your WorkBook file");

			if (!string.IsNullOrEmpty(filename)) {
				this.textFrontendPath.Text = filename;
			}

			// Called directly because picking the same file again, or cancelling, doesn't change
			// the text and so wouldn't refresh the connection details.
			this.textFrontendPath_TextChanged(null, null);
		}

		private void buttonNewFrontendPathBrowse_Click(object sender, EventArgs e) {
			// The dialog opens at the current path, and a cancel leaves the box unchanged; the
			// other two browse handlers do the same for their boxes.
			string path = PromptBrowseDirectory("Please select a location to save the workbook file in", this.textNewFrontendLocation.Text);

			if (!string.IsNullOrEmpty(path)) {
				this.textNewFrontendLocation.Text = path;
			}
		}
		private void buttonNewSilverlightPathBrowse_Click(object sender, EventArgs e) {
			string path = PromptBrowseDirectory("Please select a location to save the Silverlight files in", this.textNewSilverlightPath.Text);

			if (!string.IsNullOrEmpty(path)) {
				this.textNewSilverlightPath.Text = path;
			}
		}

		private void buttonNewWebAccessBrowse_Click(object sender, EventArgs e) {
			string path = PromptBrowseDirectory("Please select a location to save the Web Access files in", this.textNewWebAccessPath.Text);

			if (!string.IsNullOrEmpty(path)) {
				this.textNewWebAccessPath.Text = path;
			}
		}

		#endregion

		#region checkboxchanged

		private void checkFrontend_CheckedChanged(object sender, EventArgs e) {
			this.groupBoxNewFrontendPath.Enabled = this.checkFrontend.Checked;
		}

		/// <summary>
		/// Each time the box is checked, the version list is requested again; unchecking only
		/// disables the group.
		/// </summary>
		private void checkBackend_CheckedChanged(object sender, EventArgs e) {
			this.groupBoxBackendVersion.Enabled = this.checkBackend.Checked;

			if (this.checkBackend.Checked) {
				this.UpdateBackendVersionList();
			}
		}

		private void checkSilverlight_CheckedChanged(object sender, EventArgs e) {
			this.groupBoxSilverlightPath.Enabled = this.checkSilverlight.Checked;
		}

		private void checkWebAccess_CheckedChanged(object sender, EventArgs e) {
			this.groupBoxWebAcccessPath.Enabled = this.checkWebAccess.Checked;
		}
		#endregion

		#region promptbrowse
		private static string BrowseForWorkBookFile(string title) {
			using (OpenFileDialog dlg = new OpenFileDialog()) {
				dlg.Title = title;
				// The .mde filter comes first, so it is the one selected when the dialog opens.
				dlg.Filter = "WorkBook File (*.mde)|*.mde|All files (*.*)|*.*";

				if (dlg.ShowDialog() == DialogResult.OK) {
					return dlg.FileName;
				}
				else {
					return null;
				}
			}
		}

		/// <summary>
		/// Returns null on cancel, which the browse handlers treat as no change.
		/// </summary>
		private static string PromptBrowseDirectory(string title, string startFolder) {
			using (FolderBrowserDialog dlg = new FolderBrowserDialog()) {
				dlg.SelectedPath = startFolder;
				dlg.Description = title;

				if (dlg.ShowDialog() == DialogResult.OK) {
					return dlg.SelectedPath;
				}
				else {
					return null;
				}
			}
		}
		#endregion
	}
}
