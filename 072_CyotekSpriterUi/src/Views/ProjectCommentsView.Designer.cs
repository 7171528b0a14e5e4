namespace Cyotek.Spriter.Ui.Views
{
  partial class ProjectCommentsView
  {
    #region Fields

    private System.ComponentModel.IContainer components;

    private System.Windows.Forms.TextBox _commentsTextBox;

    #endregion

    #region Methods

    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this._commentsTextBox = new System.Windows.Forms.TextBox();
      this.SuspendLayout();
      // 
      // _commentsTextBox
      // 
      this._commentsTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this._commentsTextBox.Location = new System.Drawing.Point(0, 0);
      this._commentsTextBox.Multiline = true;
      this._commentsTextBox.Name = "_commentsTextBox";
      this._commentsTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this._commentsTextBox.Size = new System.Drawing.Size(190, 265);
      this._commentsTextBox.TabIndex = 0;
      this._commentsTextBox.TextChanged += this.CommentsTextBox_TextChanged;
      // 
      // ProjectCommentsView
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this._commentsTextBox);
      this.Name = "ProjectCommentsView";
      this.Size = new System.Drawing.Size(190, 265);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
