namespace WorkBook.Update6
{
    partial class LocalDataFiles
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
            this.checkUseLocalDataFiles = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textUpdatePack = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textFrontend = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textPatchData = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.textStaticData = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.textWebAccess = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.textSilverlight = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // checkUseLocalDataFiles
            // 
            this.checkUseLocalDataFiles.AutoSize = true;
            this.checkUseLocalDataFiles.Location = new System.Drawing.Point(12, 12);
            this.checkUseLocalDataFiles.Name = "checkUseLocalDataFiles";
            this.checkUseLocalDataFiles.Size = new System.Drawing.Size(129, 17);
            this.checkUseLocalDataFiles.TabIndex = 0;
            this.checkUseLocalDataFiles.Text = "Use local data files";
            this.checkUseLocalDataFiles.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 44);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Update Pack:";
            // 
            // textUpdatePack
            // 
            this.textUpdatePack.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textUpdatePack.Location = new System.Drawing.Point(90, 41);
            this.textUpdatePack.Name = "textUpdatePack";
            this.textUpdatePack.Size = new System.Drawing.Size(382, 20);
            this.textUpdatePack.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 70);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(54, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Frontend:";
            // 
            // textFrontend
            // 
            this.textFrontend.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textFrontend.Location = new System.Drawing.Point(90, 67);
            this.textFrontend.Name = "textFrontend";
            this.textFrontend.Size = new System.Drawing.Size(382, 20);
            this.textFrontend.TabIndex = 4;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 96);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(66, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "Patch Data:";
            // 
            // textPatchData
            // 
            this.textPatchData.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textPatchData.Location = new System.Drawing.Point(90, 93);
            this.textPatchData.Name = "textPatchData";
            this.textPatchData.Size = new System.Drawing.Size(382, 20);
            this.textPatchData.TabIndex = 6;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 122);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(72, 13);
            this.label4.TabIndex = 7;
            this.label4.Text = "Static Data:";
            // 
            // textStaticData
            // 
            this.textStaticData.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textStaticData.Location = new System.Drawing.Point(90, 119);
            this.textStaticData.Name = "textStaticData";
            this.textStaticData.Size = new System.Drawing.Size(382, 20);
            this.textStaticData.TabIndex = 8;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 148);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(66, 13);
            this.label5.TabIndex = 9;
            this.label5.Text = "Web Access:";
            // 
            // textWebAccess
            // 
            this.textWebAccess.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textWebAccess.Location = new System.Drawing.Point(90, 145);
            this.textWebAccess.Name = "textWebAccess";
            this.textWebAccess.Size = new System.Drawing.Size(382, 20);
            this.textWebAccess.TabIndex = 10;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(12, 174);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(72, 13);
            this.label6.TabIndex = 11;
            this.label6.Text = "Silverlight:";
            // 
            // textSilverlight
            // 
            this.textSilverlight.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textSilverlight.Location = new System.Drawing.Point(90, 171);
            this.textSilverlight.Name = "textSilverlight";
            this.textSilverlight.Size = new System.Drawing.Size(382, 20);
            this.textSilverlight.TabIndex = 12;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(316, 203);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 13;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(397, 203);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 14;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // LocalDataFiles
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(484, 238);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.textSilverlight);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.textWebAccess);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.textStaticData);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.textPatchData);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.textFrontend);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textUpdatePack);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.checkUseLocalDataFiles);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LocalDataFiles";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Local Data Files";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox checkUseLocalDataFiles;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textUpdatePack;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textFrontend;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textPatchData;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textStaticData;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox textWebAccess;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox textSilverlight;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
