namespace WorkBook.Update6
{
    partial class Main
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Main));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.advanceInterfaceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.localDataFilesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openLogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearLogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.databaseInfoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.groupBoxFrontendPath = new System.Windows.Forms.GroupBox();
            this.buttonFrontendPathBrowse = new System.Windows.Forms.Button();
            this.textFrontendPath = new System.Windows.Forms.TextBox();
            this.btnStart = new System.Windows.Forms.Button();
            this.groupBoxDatabaseInfo = new System.Windows.Forms.GroupBox();
            this.comboDatabase = new System.Windows.Forms.ComboBox();
            this.textPassword = new System.Windows.Forms.TextBox();
            this.textUsername = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.textServer = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.textConnectionString = new System.Windows.Forms.TextBox();
            this.groupBoxUpdate = new System.Windows.Forms.GroupBox();
            this.checkWebAccess = new System.Windows.Forms.CheckBox();
            this.checkSilverlight = new System.Windows.Forms.CheckBox();
            this.checkBackend = new System.Windows.Forms.CheckBox();
            this.checkFrontend = new System.Windows.Forms.CheckBox();
            this.checkStatic = new System.Windows.Forms.CheckBox();
            this.checkPatch = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.textNewFrontendLocation = new System.Windows.Forms.TextBox();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelTime = new System.Windows.Forms.ToolStripStatusLabel();
            this.groupBoxNewFrontendPath = new System.Windows.Forms.GroupBox();
            this.buttonNewFrontendPathBrowse = new System.Windows.Forms.Button();
            this.groupBoxBackendVersion = new System.Windows.Forms.GroupBox();
            this.comboNewBackendVersion = new System.Windows.Forms.ComboBox();
            this.groupBoxWebAcccessPath = new System.Windows.Forms.GroupBox();
            this.buttonNewWebAccessBrowse = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.textNewWebAccessPath = new System.Windows.Forms.TextBox();
            this.groupBoxSilverlightPath = new System.Windows.Forms.GroupBox();
            this.buttonNewSilverlightPathBrowse = new System.Windows.Forms.Button();
            this.label8 = new System.Windows.Forms.Label();
            this.textNewSilverlightPath = new System.Windows.Forms.TextBox();
            this.groupInfo = new System.Windows.Forms.GroupBox();
            this.labelLatestBuild = new System.Windows.Forms.Label();
            this.labelCurrentBuild = new System.Windows.Forms.Label();
            this.menuStrip1.SuspendLayout();
            this.groupBoxFrontendPath.SuspendLayout();
            this.groupBoxDatabaseInfo.SuspendLayout();
            this.groupBoxUpdate.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.groupBoxNewFrontendPath.SuspendLayout();
            this.groupBoxBackendVersion.SuspendLayout();
            this.groupBoxWebAcccessPath.SuspendLayout();
            this.groupBoxSilverlightPath.SuspendLayout();
            this.groupInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.databaseInfoToolStripMenuItem,
            this.aboutToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.menuStrip1.Size = new System.Drawing.Size(494, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.advanceInterfaceToolStripMenuItem,
            this.toolStripSeparator2,
            this.localDataFilesToolStripMenuItem,
            this.openLogToolStripMenuItem,
            this.clearLogToolStripMenuItem,
            this.toolStripSeparator1,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // advanceInterfaceToolStripMenuItem
            // 
            this.advanceInterfaceToolStripMenuItem.Name = "advanceInterfaceToolStripMenuItem";
            this.advanceInterfaceToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.advanceInterfaceToolStripMenuItem.Text = "Advance interface";
            this.advanceInterfaceToolStripMenuItem.Click += new System.EventHandler(this.advanceInterfaceToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(166, 6);
            // 
            // localDataFilesToolStripMenuItem
            // 
            this.localDataFilesToolStripMenuItem.Name = "localDataFilesToolStripMenuItem";
            this.localDataFilesToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.localDataFilesToolStripMenuItem.Text = "Local Data Files";
            this.localDataFilesToolStripMenuItem.Click += new System.EventHandler(this.localDataFilesToolStripMenuItem_Click);
            // 
            // openLogToolStripMenuItem
            // 
            this.openLogToolStripMenuItem.Name = "openLogToolStripMenuItem";
            this.openLogToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.openLogToolStripMenuItem.Text = "Open Log";
            this.openLogToolStripMenuItem.Click += new System.EventHandler(this.openLogToolStripMenuItem_Click);
            // 
            // clearLogToolStripMenuItem
            // 
            this.clearLogToolStripMenuItem.Name = "clearLogToolStripMenuItem";
            this.clearLogToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.clearLogToolStripMenuItem.Text = "Clear Log";
            this.clearLogToolStripMenuItem.Click += new System.EventHandler(this.clearLogToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(166, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // databaseInfoToolStripMenuItem
            // 
            this.databaseInfoToolStripMenuItem.Name = "databaseInfoToolStripMenuItem";
            this.databaseInfoToolStripMenuItem.Size = new System.Drawing.Size(112, 20);
            this.databaseInfoToolStripMenuItem.Text = "Get Database Info";
            this.databaseInfoToolStripMenuItem.Click += new System.EventHandler(this.databaseInfoToolStripMenuItem_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(52, 20);
            this.aboutToolStripMenuItem.Text = "About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // groupBoxFrontendPath
            // 
            this.groupBoxFrontendPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxFrontendPath.Controls.Add(this.buttonFrontendPathBrowse);
            this.groupBoxFrontendPath.Controls.Add(this.textFrontendPath);
            this.groupBoxFrontendPath.Location = new System.Drawing.Point(12, 27);
            this.groupBoxFrontendPath.Name = "groupBoxFrontendPath";
            this.groupBoxFrontendPath.Size = new System.Drawing.Size(470, 48);
            this.groupBoxFrontendPath.TabIndex = 1;
            this.groupBoxFrontendPath.TabStop = false;
            this.groupBoxFrontendPath.Text = "Frontend Path";
            // 
            // buttonFrontendPathBrowse
            // 
            this.buttonFrontendPathBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonFrontendPathBrowse.Location = new System.Drawing.Point(392, 17);
            this.buttonFrontendPathBrowse.Name = "buttonFrontendPathBrowse";
            this.buttonFrontendPathBrowse.Size = new System.Drawing.Size(72, 23);
            this.buttonFrontendPathBrowse.TabIndex = 1;
            this.buttonFrontendPathBrowse.Text = "Browse";
            this.buttonFrontendPathBrowse.UseVisualStyleBackColor = true;
            this.buttonFrontendPathBrowse.Click += new System.EventHandler(this.buttonFrontendPathBrowse_Click);
            // 
            // textFrontendPath
            // 
            this.textFrontendPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textFrontendPath.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.textFrontendPath.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
            this.textFrontendPath.Location = new System.Drawing.Point(6, 19);
            this.textFrontendPath.Name = "textFrontendPath";
            this.textFrontendPath.Size = new System.Drawing.Size(380, 20);
            this.textFrontendPath.TabIndex = 0;
            this.textFrontendPath.TextChanged += new System.EventHandler(this.textFrontendPath_TextChanged);
            // 
            // btnStart
            // 
            this.btnStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnStart.Location = new System.Drawing.Point(404, 81);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(72, 23);
            this.btnStart.TabIndex = 11;
            this.btnStart.Text = "Start";
            this.btnStart.UseVisualStyleBackColor = true;
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // groupBoxDatabaseInfo
            // 
            this.groupBoxDatabaseInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxDatabaseInfo.Controls.Add(this.comboDatabase);
            this.groupBoxDatabaseInfo.Controls.Add(this.textPassword);
            this.groupBoxDatabaseInfo.Controls.Add(this.textUsername);
            this.groupBoxDatabaseInfo.Controls.Add(this.label5);
            this.groupBoxDatabaseInfo.Controls.Add(this.label4);
            this.groupBoxDatabaseInfo.Controls.Add(this.textServer);
            this.groupBoxDatabaseInfo.Controls.Add(this.label3);
            this.groupBoxDatabaseInfo.Controls.Add(this.label2);
            this.groupBoxDatabaseInfo.Controls.Add(this.label1);
            this.groupBoxDatabaseInfo.Controls.Add(this.textConnectionString);
            this.groupBoxDatabaseInfo.Location = new System.Drawing.Point(12, 110);
            this.groupBoxDatabaseInfo.Name = "groupBoxDatabaseInfo";
            this.groupBoxDatabaseInfo.Size = new System.Drawing.Size(470, 154);
            this.groupBoxDatabaseInfo.TabIndex = 3;
            this.groupBoxDatabaseInfo.TabStop = false;
            this.groupBoxDatabaseInfo.Text = "Database Info";
            // 
            // comboDatabase
            // 
            this.comboDatabase.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.comboDatabase.Location = new System.Drawing.Point(66, 97);
            this.comboDatabase.MaxDropDownItems = 20;
            this.comboDatabase.Name = "comboDatabase";
            this.comboDatabase.Size = new System.Drawing.Size(398, 21);
            this.comboDatabase.TabIndex = 8;
            this.comboDatabase.SelectedIndexChanged += new System.EventHandler(this.comboDatabase_SelectedIndexChanged);
            this.comboDatabase.DropDown += new System.EventHandler(this.comboDatabase_DropDown);
            this.comboDatabase.TextChanged += new System.EventHandler(this.DatabaseInfoChanged);
            // 
            // textPassword
            // 
            this.textPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textPassword.Location = new System.Drawing.Point(66, 71);
            this.textPassword.Name = "textPassword";
            this.textPassword.Size = new System.Drawing.Size(398, 20);
            this.textPassword.TabIndex = 4;
            this.textPassword.UseSystemPasswordChar = true;
            this.textPassword.TextChanged += new System.EventHandler(this.DatabaseInfoChanged);
            // 
            // textUsername
            // 
            this.textUsername.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textUsername.Location = new System.Drawing.Point(66, 45);
            this.textUsername.Name = "textUsername";
            this.textUsername.Size = new System.Drawing.Size(398, 20);
            this.textUsername.TabIndex = 3;
            this.textUsername.TextChanged += new System.EventHandler(this.DatabaseInfoChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(3, 74);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(56, 13);
            this.label5.TabIndex = 7;
            this.label5.Text = "Password:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(3, 48);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(58, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "Username:";
            // 
            // textServer
            // 
            this.textServer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textServer.Location = new System.Drawing.Point(66, 19);
            this.textServer.Name = "textServer";
            this.textServer.Size = new System.Drawing.Size(398, 20);
            this.textServer.TabIndex = 1;
            this.textServer.TextChanged += new System.EventHandler(this.DatabaseInfoChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 100);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(56, 13);
            this.label3.TabIndex = 3;
            this.label3.Text = "Database:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 22);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(41, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Server:";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(6, 127);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(102, 20);
            this.label1.TabIndex = 1;
            this.label1.Text = "Connection String:";
            // 
            // textConnectionString
            // 
            this.textConnectionString.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textConnectionString.Location = new System.Drawing.Point(114, 124);
            this.textConnectionString.Name = "textConnectionString";
            this.textConnectionString.Size = new System.Drawing.Size(350, 20);
            this.textConnectionString.TabIndex = 0;
            this.textConnectionString.TabStop = false;
            this.textConnectionString.TextChanged += new System.EventHandler(this.DatabaseInfoChanged_ConnectionString);
            // 
            // groupBoxUpdate
            // 
            this.groupBoxUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxUpdate.Controls.Add(this.checkWebAccess);
            this.groupBoxUpdate.Controls.Add(this.checkSilverlight);
            this.groupBoxUpdate.Controls.Add(this.checkBackend);
            this.groupBoxUpdate.Controls.Add(this.checkFrontend);
            this.groupBoxUpdate.Controls.Add(this.checkStatic);
            this.groupBoxUpdate.Controls.Add(this.checkPatch);
            this.groupBoxUpdate.Location = new System.Drawing.Point(12, 486);
            this.groupBoxUpdate.Name = "groupBoxUpdate";
            this.groupBoxUpdate.Size = new System.Drawing.Size(300, 71);
            this.groupBoxUpdate.TabIndex = 4;
            this.groupBoxUpdate.TabStop = false;
            this.groupBoxUpdate.Text = "Update";
            // 
            // checkWebAccess
            // 
            this.checkWebAccess.AutoSize = true;
            this.checkWebAccess.Location = new System.Drawing.Point(159, 19);
            this.checkWebAccess.Name = "checkWebAccess";
            this.checkWebAccess.Size = new System.Drawing.Size(87, 17);
            this.checkWebAccess.TabIndex = 7;
            this.checkWebAccess.Text = "Web Access";
            this.checkWebAccess.UseVisualStyleBackColor = true;
            this.checkWebAccess.CheckedChanged += new System.EventHandler(this.checkWebAccess_CheckedChanged);
            // 
            // checkSilverlight
            // 
            this.checkSilverlight.AutoSize = true;
            this.checkSilverlight.Location = new System.Drawing.Point(74, 19);
            this.checkSilverlight.Name = "checkSilverlight";
            this.checkSilverlight.Size = new System.Drawing.Size(71, 17);
            this.checkSilverlight.TabIndex = 6;
            this.checkSilverlight.Text = "Silverlight";
            this.checkSilverlight.UseVisualStyleBackColor = true;
            this.checkSilverlight.CheckedChanged += new System.EventHandler(this.checkSilverlight_CheckedChanged);
            // 
            // checkBackend
            // 
            this.checkBackend.AutoSize = true;
            this.checkBackend.Location = new System.Drawing.Point(159, 48);
            this.checkBackend.Name = "checkBackend";
            this.checkBackend.Size = new System.Drawing.Size(69, 17);
            this.checkBackend.TabIndex = 10;
            this.checkBackend.TabStop = false;
            this.checkBackend.Text = "Backend";
            this.checkBackend.UseVisualStyleBackColor = true;
            this.checkBackend.CheckedChanged += new System.EventHandler(this.checkBackend_CheckedChanged);
            // 
            // checkFrontend
            // 
            this.checkFrontend.AutoSize = true;
            this.checkFrontend.Checked = true;
            this.checkFrontend.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkFrontend.Location = new System.Drawing.Point(6, 19);
            this.checkFrontend.Name = "checkFrontend";
            this.checkFrontend.Size = new System.Drawing.Size(68, 17);
            this.checkFrontend.TabIndex = 5;
            this.checkFrontend.Text = "Frontend";
            this.checkFrontend.UseVisualStyleBackColor = true;
            this.checkFrontend.CheckedChanged += new System.EventHandler(this.checkFrontend_CheckedChanged);
            // 
            // checkStatic
            // 
            this.checkStatic.AutoSize = true;
            this.checkStatic.Checked = true;
            this.checkStatic.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkStatic.Location = new System.Drawing.Point(74, 48);
            this.checkStatic.Name = "checkStatic";
            this.checkStatic.Size = new System.Drawing.Size(79, 17);
            this.checkStatic.TabIndex = 8;
            this.checkStatic.TabStop = false;
            this.checkStatic.Text = "Static Data";
            this.checkStatic.UseVisualStyleBackColor = true;
            // 
            // checkPatch
            // 
            this.checkPatch.AutoSize = true;
            this.checkPatch.Checked = true;
            this.checkPatch.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkPatch.Location = new System.Drawing.Point(6, 48);
            this.checkPatch.Name = "checkPatch";
            this.checkPatch.Size = new System.Drawing.Size(54, 17);
            this.checkPatch.TabIndex = 7;
            this.checkPatch.TabStop = false;
            this.checkPatch.Text = "Patch";
            this.checkPatch.UseVisualStyleBackColor = true;
            // 
            // label7
            // 
            this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label7.AutoSize = true;
            this.label7.BackColor = System.Drawing.Color.Transparent;
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F);
            this.label7.Location = new System.Drawing.Point(269, 6);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(189, 12);
            this.label7.TabIndex = 5;
            this.label7.Text = "Only change if you wish to use a custom path";
            // 
            // textNewFrontendLocation
            // 
            this.textNewFrontendLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textNewFrontendLocation.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.textNewFrontendLocation.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystemDirectories;
            this.textNewFrontendLocation.Location = new System.Drawing.Point(6, 19);
            this.textNewFrontendLocation.Name = "textNewFrontendLocation";
            this.textNewFrontendLocation.Size = new System.Drawing.Size(374, 20);
            this.textNewFrontendLocation.TabIndex = 8;
            // 
            // progressBar
            // 
            this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar.Location = new System.Drawing.Point(18, 81);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(380, 23);
            this.progressBar.TabIndex = 5;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.toolStripStatusLabelTime});
            this.statusStrip1.Location = new System.Drawing.Point(0, 560);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(494, 22);
            this.statusStrip1.SizingGrip = false;
            this.statusStrip1.TabIndex = 6;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(0, 17);
            // 
            // toolStripStatusLabelTime
            // 
            this.toolStripStatusLabelTime.Margin = new System.Windows.Forms.Padding(0, 3, 1, 2);
            this.toolStripStatusLabelTime.Name = "toolStripStatusLabelTime";
            this.toolStripStatusLabelTime.Size = new System.Drawing.Size(0, 17);
            this.toolStripStatusLabelTime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBoxNewFrontendPath
            // 
            this.groupBoxNewFrontendPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxNewFrontendPath.Controls.Add(this.buttonNewFrontendPathBrowse);
            this.groupBoxNewFrontendPath.Controls.Add(this.label7);
            this.groupBoxNewFrontendPath.Controls.Add(this.textNewFrontendLocation);
            this.groupBoxNewFrontendPath.Location = new System.Drawing.Point(12, 270);
            this.groupBoxNewFrontendPath.Name = "groupBoxNewFrontendPath";
            this.groupBoxNewFrontendPath.Size = new System.Drawing.Size(464, 48);
            this.groupBoxNewFrontendPath.TabIndex = 7;
            this.groupBoxNewFrontendPath.TabStop = false;
            this.groupBoxNewFrontendPath.Text = "New Frontend Path";
            // 
            // buttonNewFrontendPathBrowse
            // 
            this.buttonNewFrontendPathBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonNewFrontendPathBrowse.Location = new System.Drawing.Point(386, 17);
            this.buttonNewFrontendPathBrowse.Name = "buttonNewFrontendPathBrowse";
            this.buttonNewFrontendPathBrowse.Size = new System.Drawing.Size(72, 23);
            this.buttonNewFrontendPathBrowse.TabIndex = 2;
            this.buttonNewFrontendPathBrowse.Text = "Browse";
            this.buttonNewFrontendPathBrowse.UseVisualStyleBackColor = true;
            this.buttonNewFrontendPathBrowse.Click += new System.EventHandler(this.buttonNewFrontendPathBrowse_Click);
            // 
            // groupBoxBackendVersion
            // 
            this.groupBoxBackendVersion.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxBackendVersion.Controls.Add(this.comboNewBackendVersion);
            this.groupBoxBackendVersion.Enabled = false;
            this.groupBoxBackendVersion.Location = new System.Drawing.Point(12, 432);
            this.groupBoxBackendVersion.Name = "groupBoxBackendVersion";
            this.groupBoxBackendVersion.Size = new System.Drawing.Size(464, 48);
            this.groupBoxBackendVersion.TabIndex = 8;
            this.groupBoxBackendVersion.TabStop = false;
            this.groupBoxBackendVersion.Text = "New Backend Version";
            // 
            // comboNewBackendVersion
            // 
            this.comboNewBackendVersion.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.comboNewBackendVersion.DisplayMember = "DisplayText";
            this.comboNewBackendVersion.FormattingEnabled = true;
            this.comboNewBackendVersion.Location = new System.Drawing.Point(6, 19);
            this.comboNewBackendVersion.Name = "comboNewBackendVersion";
            this.comboNewBackendVersion.Size = new System.Drawing.Size(452, 21);
            this.comboNewBackendVersion.TabIndex = 6;
            this.comboNewBackendVersion.TabStop = false;
            this.comboNewBackendVersion.SelectedIndexChanged += new System.EventHandler(this.comboNewBackendVersion_SelectedIndexChanged);
            // 
            // groupBoxWebAcccessPath
            // 
            this.groupBoxWebAcccessPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxWebAcccessPath.Controls.Add(this.buttonNewWebAccessBrowse);
            this.groupBoxWebAcccessPath.Controls.Add(this.label6);
            this.groupBoxWebAcccessPath.Controls.Add(this.textNewWebAccessPath);
            this.groupBoxWebAcccessPath.Enabled = false;
            this.groupBoxWebAcccessPath.Location = new System.Drawing.Point(12, 378);
            this.groupBoxWebAcccessPath.Name = "groupBoxWebAcccessPath";
            this.groupBoxWebAcccessPath.Size = new System.Drawing.Size(464, 48);
            this.groupBoxWebAcccessPath.TabIndex = 8;
            this.groupBoxWebAcccessPath.TabStop = false;
            this.groupBoxWebAcccessPath.Text = "New Web Access Path";
            // 
            // buttonNewWebAccessBrowse
            // 
            this.buttonNewWebAccessBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonNewWebAccessBrowse.Location = new System.Drawing.Point(386, 17);
            this.buttonNewWebAccessBrowse.Name = "buttonNewWebAccessBrowse";
            this.buttonNewWebAccessBrowse.Size = new System.Drawing.Size(72, 23);
            this.buttonNewWebAccessBrowse.TabIndex = 2;
            this.buttonNewWebAccessBrowse.Text = "Browse";
            this.buttonNewWebAccessBrowse.UseVisualStyleBackColor = true;
            this.buttonNewWebAccessBrowse.Click += new System.EventHandler(this.buttonNewWebAccessBrowse_Click);
            // 
            // label6
            // 
            this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label6.AutoSize = true;
            this.label6.BackColor = System.Drawing.Color.Transparent;
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F);
            this.label6.Location = new System.Drawing.Point(269, 6);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(189, 12);
            this.label6.TabIndex = 5;
            this.label6.Text = "Only change if you wish to use a custom path";
            // 
            // textNewWebAccessPath
            // 
            this.textNewWebAccessPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textNewWebAccessPath.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.textNewWebAccessPath.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystemDirectories;
            this.textNewWebAccessPath.Location = new System.Drawing.Point(6, 19);
            this.textNewWebAccessPath.Name = "textNewWebAccessPath";
            this.textNewWebAccessPath.Size = new System.Drawing.Size(374, 20);
            this.textNewWebAccessPath.TabIndex = 10;
            // 
            // groupBoxSilverlightPath
            // 
            this.groupBoxSilverlightPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxSilverlightPath.Controls.Add(this.buttonNewSilverlightPathBrowse);
            this.groupBoxSilverlightPath.Controls.Add(this.label8);
            this.groupBoxSilverlightPath.Controls.Add(this.textNewSilverlightPath);
            this.groupBoxSilverlightPath.Enabled = false;
            this.groupBoxSilverlightPath.Location = new System.Drawing.Point(12, 324);
            this.groupBoxSilverlightPath.Name = "groupBoxSilverlightPath";
            this.groupBoxSilverlightPath.Size = new System.Drawing.Size(464, 48);
            this.groupBoxSilverlightPath.TabIndex = 9;
            this.groupBoxSilverlightPath.TabStop = false;
            this.groupBoxSilverlightPath.Text = "New Silverlight Path";
            // 
            // buttonNewSilverlightPathBrowse
            // 
            this.buttonNewSilverlightPathBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonNewSilverlightPathBrowse.Location = new System.Drawing.Point(386, 17);
            this.buttonNewSilverlightPathBrowse.Name = "buttonNewSilverlightPathBrowse";
            this.buttonNewSilverlightPathBrowse.Size = new System.Drawing.Size(72, 23);
            this.buttonNewSilverlightPathBrowse.TabIndex = 2;
            this.buttonNewSilverlightPathBrowse.Text = "Browse";
            this.buttonNewSilverlightPathBrowse.UseVisualStyleBackColor = true;
            this.buttonNewSilverlightPathBrowse.Click += new System.EventHandler(this.buttonNewSilverlightPathBrowse_Click);
            // 
            // label8
            // 
            this.label8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label8.AutoSize = true;
            this.label8.BackColor = System.Drawing.Color.Transparent;
            this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F);
            this.label8.Location = new System.Drawing.Point(269, 6);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(189, 12);
            this.label8.TabIndex = 5;
            this.label8.Text = "Only change if you wish to use a custom path";
            // 
            // textNewSilverlightPath
            // 
            this.textNewSilverlightPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textNewSilverlightPath.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.textNewSilverlightPath.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystemDirectories;
            this.textNewSilverlightPath.Location = new System.Drawing.Point(6, 19);
            this.textNewSilverlightPath.Name = "textNewSilverlightPath";
            this.textNewSilverlightPath.Size = new System.Drawing.Size(374, 20);
            this.textNewSilverlightPath.TabIndex = 9;
            // 
            // groupInfo
            // 
            this.groupInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupInfo.Controls.Add(this.labelLatestBuild);
            this.groupInfo.Controls.Add(this.labelCurrentBuild);
            this.groupInfo.Location = new System.Drawing.Point(318, 486);
            this.groupInfo.Name = "groupInfo";
            this.groupInfo.Size = new System.Drawing.Size(158, 71);
            this.groupInfo.TabIndex = 12;
            this.groupInfo.TabStop = false;
            this.groupInfo.Text = "Info";
            // 
            // labelLatestBuild
            // 
            this.labelLatestBuild.AutoSize = true;
            this.labelLatestBuild.Location = new System.Drawing.Point(6, 49);
            this.labelLatestBuild.Name = "labelLatestBuild";
            this.labelLatestBuild.Size = new System.Drawing.Size(65, 13);
            this.labelLatestBuild.TabIndex = 1;
            this.labelLatestBuild.Text = "Latest Build:";
            // 
            // labelCurrentBuild
            // 
            this.labelCurrentBuild.AutoSize = true;
            this.labelCurrentBuild.Location = new System.Drawing.Point(6, 20);
            this.labelCurrentBuild.Name = "labelCurrentBuild";
            this.labelCurrentBuild.Size = new System.Drawing.Size(73, 13);
            this.labelCurrentBuild.TabIndex = 0;
            this.labelCurrentBuild.Text = "Current Build: ";
            // 
            // Main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(494, 582);
            this.Controls.Add(this.groupInfo);
            this.Controls.Add(this.groupBoxSilverlightPath);
            this.Controls.Add(this.groupBoxWebAcccessPath);
            this.Controls.Add(this.groupBoxBackendVersion);
            this.Controls.Add(this.groupBoxNewFrontendPath);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.groupBoxUpdate);
            this.Controls.Add(this.groupBoxDatabaseInfo);
            this.Controls.Add(this.btnStart);
            this.Controls.Add(this.groupBoxFrontendPath);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(2500, 620);
            this.MinimumSize = new System.Drawing.Size(500, 620);
            this.Name = "Main";
            this.Text = "WorkBook Update 6";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Main_FormClosing);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.groupBoxFrontendPath.ResumeLayout(false);
            this.groupBoxFrontendPath.PerformLayout();
            this.groupBoxDatabaseInfo.ResumeLayout(false);
            this.groupBoxDatabaseInfo.PerformLayout();
            this.groupBoxUpdate.ResumeLayout(false);
            this.groupBoxUpdate.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.groupBoxNewFrontendPath.ResumeLayout(false);
            this.groupBoxNewFrontendPath.PerformLayout();
            this.groupBoxBackendVersion.ResumeLayout(false);
            this.groupBoxWebAcccessPath.ResumeLayout(false);
            this.groupBoxWebAcccessPath.PerformLayout();
            this.groupBoxSilverlightPath.ResumeLayout(false);
            this.groupBoxSilverlightPath.PerformLayout();
            this.groupInfo.ResumeLayout(false);
            this.groupInfo.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem advanceInterfaceToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.GroupBox groupBoxFrontendPath;
        private System.Windows.Forms.TextBox textFrontendPath;
        private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.GroupBox groupBoxDatabaseInfo;
        private System.Windows.Forms.GroupBox groupBoxUpdate;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textConnectionString;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textServer;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox textPassword;
        private System.Windows.Forms.TextBox textUsername;
        private System.Windows.Forms.TextBox textNewFrontendLocation;
        private System.Windows.Forms.CheckBox checkFrontend;
        private System.Windows.Forms.CheckBox checkStatic;
        private System.Windows.Forms.CheckBox checkPatch;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripMenuItem databaseInfoToolStripMenuItem;
        private System.Windows.Forms.Button buttonFrontendPathBrowse;
        private System.Windows.Forms.GroupBox groupBoxNewFrontendPath;
        private System.Windows.Forms.Button buttonNewFrontendPathBrowse;
        private System.Windows.Forms.CheckBox checkBackend;
        private System.Windows.Forms.GroupBox groupBoxBackendVersion;
        private System.Windows.Forms.ComboBox comboNewBackendVersion;
        private System.Windows.Forms.ToolStripMenuItem openLogToolStripMenuItem;
        private System.Windows.Forms.CheckBox checkSilverlight;
        private System.Windows.Forms.CheckBox checkWebAccess;
        private System.Windows.Forms.GroupBox groupBoxWebAcccessPath;
        private System.Windows.Forms.Button buttonNewWebAccessBrowse;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox textNewWebAccessPath;
        private System.Windows.Forms.GroupBox groupBoxSilverlightPath;
        private System.Windows.Forms.Button buttonNewSilverlightPathBrowse;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox textNewSilverlightPath;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem localDataFilesToolStripMenuItem;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelTime;
        private System.Windows.Forms.GroupBox groupInfo;
        private System.Windows.Forms.Label labelLatestBuild;
        private System.Windows.Forms.Label labelCurrentBuild;
        private System.Windows.Forms.ComboBox comboDatabase;
        private System.Windows.Forms.ToolStripMenuItem clearLogToolStripMenuItem;
    }
}
