namespace Cyotek.Windows.Forms
{
  using System.Windows.Forms;

  partial class ProgressDialog
  {
    private void InitializeComponent()
    {
      this._progressBar = new ProgressBar();
      this.statusText = new Label();
      this.actionText = new Label();
      this.animation = new Animation();
      this._cancelButton = new Button();
      this._pauseButton = new Button();

      this.SuspendLayout();
      //
      // _animation
      //
      this.animation.FileName = null;
      this.animation.Location = new System.Drawing.Point(12, 12);
      this.animation.Name = "_animation";
      this.animation.Size = new System.Drawing.Size(360, 50);
      this.animation.TabIndex = 1;
      this.animation.TabStop = false;
      this.animation.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      //
      // _progressBar
      //
      this._progressBar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this._progressBar.Location = new System.Drawing.Point(12, 116);
      this._progressBar.Name = "_progressBar";
      this._progressBar.Size = new System.Drawing.Size(360, 23);
      this._progressBar.TabIndex = 0;
      //
      // _statusText
      //
      this.statusText.AutoEllipsis = true;
      this.statusText.Location = new System.Drawing.Point(9, 94);
      this.statusText.Name = "_statusText";
      this.statusText.Size = new System.Drawing.Size(363, 19);
      this.statusText.TabIndex = 4;
      this.statusText.UseMnemonic = false;
      this.statusText.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      //
      // _actionText
      //
      this.actionText.AutoEllipsis = true;
      this.actionText.Location = new System.Drawing.Point(9, 75);
      this.actionText.Name = "_actionText";
      this.actionText.Size = new System.Drawing.Size(363, 19);
      this.actionText.TabIndex = 3;
      this.actionText.UseMnemonic = false;
      this.actionText.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      // 
      // _cancelButton
      // 
      this._cancelButton.DialogResult = DialogResult.Cancel;
      this._cancelButton.Location = new System.Drawing.Point(199, 145);
      this._cancelButton.Name = "_cancelButton";
      this._cancelButton.Size = new System.Drawing.Size(75, 23);
      this._cancelButton.TabIndex = 2;
      this._cancelButton.Text = Strings.Instance.Cancel;
      this._cancelButton.UseVisualStyleBackColor = true;
      this._cancelButton.Click += this.CancelButton_Click;
      // 
      // _pauseButton
      // 
      this._pauseButton.Location = new System.Drawing.Point(118, 145);
      this._pauseButton.Name = "_pauseButton";
      this._pauseButton.Size = new System.Drawing.Size(75, 23);
      this._pauseButton.TabIndex = 5;
      this._pauseButton.Text = Strings.Instance.Pause;
      this._pauseButton.UseVisualStyleBackColor = true;
      this._pauseButton.Visible = false;
      this._pauseButton.Click += this.PauseButton_Click;
      // 
      // ProgressDialog
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.CancelButton = this._cancelButton;
      this.ClientSize = new System.Drawing.Size(384, 180);
      this.Controls.Add(this.statusText);
      this.Controls.Add(this.actionText);
      this.Controls.Add(this._pauseButton);
      this.Controls.Add(this._cancelButton);
      this.Controls.Add(this.animation);
      this.Controls.Add(this._progressBar);
      this.MinimizeBox = true;
      this.Name = "ProgressDialog";
      this.ResumeLayout(false);
    }

    static ProgressDialog()
    {
      _canceledKey = new object();
      _cancelingKey = new object();
      _pausedKey = new object();
      _resumedKey = new object();
    }
  }
}
