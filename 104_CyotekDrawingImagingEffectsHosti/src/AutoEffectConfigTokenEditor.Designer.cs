namespace Cyotek.Drawing.Imaging.Effects.Hosting
{
  partial class AutoEffectConfigTokenEditor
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
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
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
      this.host = new Cyotek.Windows.Forms.IndirectUi.UiSettingEditorHost();
      this.SuspendLayout();
      // 
      // host
      // 
      this.host.Dock = System.Windows.Forms.DockStyle.Fill;
      this.host.Location = new System.Drawing.Point(0, 0);
      this.host.Name = "host";
      this.host.Size = new System.Drawing.Size(181, 232);
      this.host.TabIndex = 0;
      this.host.SettingChanged += new System.EventHandler(this.Host_SettingChanged);
      // 
      // AutoEffectConfigTokenEditor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.host);
      this.Name = "AutoEffectConfigTokenEditor";
      this.Size = new System.Drawing.Size(181, 232);
      this.ResumeLayout(false);

    }

    #endregion

    private Cyotek.Windows.Forms.IndirectUi.UiSettingEditorHost host;
  }
}
