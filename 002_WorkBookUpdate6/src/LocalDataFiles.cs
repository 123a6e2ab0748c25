/*
 * Dialog that shows the local-data-file switch and its six paths from the application settings,
 * and stores the edited values back through OK.
 */
using System;
using System.Windows.Forms;
using Settings = WorkBook.Update6.Properties.Settings;

namespace WorkBook.Update6 {
	public partial class LocalDataFiles : Form {
		public LocalDataFiles() {
			InitializeComponent();

			// The values are read again each time the dialog is built, so reopening it shows the
			// last saved state.
			this.checkUseLocalDataFiles.Checked = Settings.Default.UseLocalDataFiles;
			this.textUpdatePack.Text = Settings.Default.LocalDataUpdatePath;
			this.textFrontend.Text = Settings.Default.LocalDataFrontendPath;
			this.textPatchData.Text = Settings.Default.LocalDataPatchPath;
			this.textStaticData.Text = Settings.Default.LocalDataStaticPath;
			this.textWebAccess.Text = Settings.Default.LocalDataWebAccessPath;
			this.textSilverlight.Text = Settings.Default.LocalDataSilverlightPath;
		}

		/// <summary>
		/// Only OK writes the values back. Cancel closes the dialog and leaves the settings as they
		/// were.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e) {
			Settings.Default.UseLocalDataFiles = this.checkUseLocalDataFiles.Checked;
			Settings.Default.LocalDataUpdatePath = this.textUpdatePack.Text;
			Settings.Default.LocalDataFrontendPath = this.textFrontend.Text;
			Settings.Default.LocalDataPatchPath = this.textPatchData.Text;
			Settings.Default.LocalDataStaticPath = this.textStaticData.Text;
			Settings.Default.LocalDataWebAccessPath = this.textWebAccess.Text;
			Settings.Default.LocalDataSilverlightPath = this.textSilverlight.Text;
			// Save makes the values outlast this run; without it they stay only in memory.
			Settings.Default.Save();
		}
	}
}
