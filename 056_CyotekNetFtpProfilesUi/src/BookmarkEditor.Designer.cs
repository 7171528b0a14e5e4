namespace Cyotek.Net.Ftp.Profiles.Ui
{
	partial class BookmarkEditor
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private global::System.ComponentModel.IContainer components = null;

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
			this.remoteDirectoryTextBox = new global::System.Windows.Forms.TextBox();
			this.remoteDirectoryLabel = new global::System.Windows.Forms.Label();
			this.tabControl = new global::Cyotek.Windows.Forms.TabControl();
			this.bookmarkTabPage = new global::System.Windows.Forms.TabPage();
			this.tabControl.SuspendLayout();
			this.bookmarkTabPage.SuspendLayout();
			this.SuspendLayout();
			// 
			// remoteDirectoryTextBox
			// 
			this.remoteDirectoryTextBox.Anchor = ((global::System.Windows.Forms.AnchorStyles)(((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left)
			            | global::System.Windows.Forms.AnchorStyles.Right)));
			this.remoteDirectoryTextBox.Location = new global::System.Drawing.Point(101, 6);
			this.remoteDirectoryTextBox.Name = "remoteDirectoryTextBox";
			this.remoteDirectoryTextBox.Size = new global::System.Drawing.Size(246, 20);
			this.remoteDirectoryTextBox.TabIndex = 1;
			this.remoteDirectoryTextBox.TextChanged += new global::System.EventHandler(this.remoteDirectoryTextBox_TextChanged);
			// 
			// remoteDirectoryLabel
			// 
			this.remoteDirectoryLabel.AutoSize = true;
			this.remoteDirectoryLabel.Location = new global::System.Drawing.Point(3, 9);
			this.remoteDirectoryLabel.Name = "remoteDirectoryLabel";
			this.remoteDirectoryLabel.Size = new global::System.Drawing.Size(92, 13);
			this.remoteDirectoryLabel.TabIndex = 0;
			this.remoteDirectoryLabel.Text = "R&emote Directory:";
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.bookmarkTabPage);
			this.tabControl.Dock = global::System.Windows.Forms.DockStyle.Fill;
			this.tabControl.Location = new global::System.Drawing.Point(0, 0);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new global::System.Drawing.Size(361, 252);
			this.tabControl.TabIndex = 0;
			// 
			// bookmarkTabPage
			// 
			this.bookmarkTabPage.Controls.Add(this.remoteDirectoryTextBox);
			this.bookmarkTabPage.Controls.Add(this.remoteDirectoryLabel);
			this.bookmarkTabPage.Location = new global::System.Drawing.Point(4, 22);
			this.bookmarkTabPage.Name = "bookmarkTabPage";
			this.bookmarkTabPage.Padding = new global::System.Windows.Forms.Padding(3);
			this.bookmarkTabPage.Size = new global::System.Drawing.Size(353, 226);
			this.bookmarkTabPage.TabIndex = 1;
			this.bookmarkTabPage.Text = "Bookmark";
			this.bookmarkTabPage.UseVisualStyleBackColor = true;
			// 
			// BookmarkEditor
			// 
			this.AutoScaleDimensions = new global::System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tabControl);
			this.Name = "BookmarkEditor";
			this.Size = new global::System.Drawing.Size(361, 252);
			this.tabControl.ResumeLayout(false);
			this.bookmarkTabPage.ResumeLayout(false);
			this.bookmarkTabPage.PerformLayout();
			this.ResumeLayout(false);
		}

	#endregion

		private global::System.Windows.Forms.TextBox remoteDirectoryTextBox;
		private global::System.Windows.Forms.Label remoteDirectoryLabel;
		private global::Cyotek.Windows.Forms.TabControl tabControl;
		private global::System.Windows.Forms.TabPage bookmarkTabPage;
	}
}
