namespace AdvancedUpdate
{
    partial class FileUpdateCtrl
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.FileNameET = new System.Windows.Forms.TextBox();
			this.DownloadProgressBar = new AdvancedProgressBar();
			this.DownloadPB = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// FileNameET
			// 
			this.FileNameET.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FileNameET.Location = new System.Drawing.Point(3, 3);
			this.FileNameET.Name = "FileNameET";
			this.FileNameET.ReadOnly = true;
			this.FileNameET.Size = new System.Drawing.Size(206, 29);
			this.FileNameET.TabIndex = 0;
			// 
			// DownloadProgressBar
			// 
			this.DownloadProgressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.DownloadProgressBar.Location = new System.Drawing.Point(215, 3);
			this.DownloadProgressBar.Name = "DownloadProgressBar";
			this.DownloadProgressBar.Size = new System.Drawing.Size(347, 29);
			this.DownloadProgressBar.TabIndex = 1;
			// 
			// DownloadPB
			// 
			this.DownloadPB.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.DownloadPB.Location = new System.Drawing.Point(568, 3);
			this.DownloadPB.Name = "DownloadPB";
			this.DownloadPB.Size = new System.Drawing.Size(75, 29);
			this.DownloadPB.TabIndex = 3;
			this.DownloadPB.Text = "Download";
			this.DownloadPB.UseVisualStyleBackColor = true;
			this.DownloadPB.Click += new System.EventHandler(this.OnDownloadPB_Click);
			// 
			// FileUpdateCtrl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.DownloadPB);
			this.Controls.Add(this.DownloadProgressBar);
			this.Controls.Add(this.FileNameET);
			this.Name = "FileUpdateCtrl";
			this.Size = new System.Drawing.Size(646, 37);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.TextBox FileNameET;
		private AdvancedProgressBar DownloadProgressBar;
		private System.Windows.Forms.Button DownloadPB;
	}
}
