/*
 * Tells the user that an export finished and lists the files it wrote. The options constructor
 * adds the CSS, sprite sheet and HTML file names to the results list, each only when that output
 * was enabled and has a name. When the dialog is shown, it plays the success sound if the settings
 * allow sounds.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.Media.Audio.Common;
using Cyotek.Windows.Forms;

namespace Cyotek.Spriter.Ui
{
  public class ExportCompleteDialog : Dialog
  {
    #region Fields

    private IContainer components;

    private Label label1;

    private Button okButton;

    private ExportResults results;

    #endregion Fields

    #region Constructors

    public ExportCompleteDialog()
    {
      this.InitializeComponent();
    }

    public ExportCompleteDialog(ExportOptions options) : this()
    {
      if (options.ExportCss && !string.IsNullOrEmpty(options.CssFileName))
      {
        this.results.AddResult(options.CssFileName);
      }

      if (options.ExportSpriteSheet && !string.IsNullOrEmpty(options.ImageFileName))
      {
        this.results.AddResult(options.ImageFileName);
      }

      if (options.ExportHtml && !string.IsNullOrEmpty(options.HtmlFileName))
      {
        this.results.AddResult(options.HtmlFileName);
      }
    }

    #endregion Constructors

    #region Methods

    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);

      if (ServiceManager.Current.Settings.PlaySounds)
      {
        AudioResourcePlayer.PlaySuccess();
      }
    }

    /// <summary>
    /// The designer gives the button a Cancel result, so this click handler sets OK before closing.
    /// </summary>
    private void okButton_Click(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.OK;

      this.Close();
    }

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
      this.components = new Container();
      this.label1 = new System.Windows.Forms.Label();
      this.okButton = new System.Windows.Forms.Button();
      this.results = new Cyotek.Spriter.Ui.ExportResults(this.components);
      this.SuspendLayout();
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(9, 9);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(278, 13);
      this.label1.TabIndex = 0;
      this.label1.Text = "The export has been completed successfully.";
      // 
      // okButton
      // 
      this.okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
      this.okButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.okButton.Location = new System.Drawing.Point(454, 217);
      this.okButton.Name = "okButton";
      this.okButton.Size = new System.Drawing.Size(75, 23);
      this.okButton.TabIndex = 2;
      this.okButton.Text = "OK";
      this.okButton.UseVisualStyleBackColor = true;
      this.okButton.Click += new System.EventHandler(this.okButton_Click);
      // 
      // results
      // 
      this.results.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.results.Location = new System.Drawing.Point(12, 25);
      this.results.Name = "results";
      this.results.Size = new System.Drawing.Size(517, 186);
      this.results.TabIndex = 1;
      // 
      // ExportCompleteDialog
      // 
      this.AcceptButton = this.okButton;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.okButton;
      this.ClientSize = new System.Drawing.Size(541, 252);
      this.Controls.Add(this.results);
      this.Controls.Add(this.okButton);
      this.Controls.Add(this.label1);
      this.Name = "ExportCompleteDialog";
      this.Text = "Export Complete";
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion Methods
  }
}
