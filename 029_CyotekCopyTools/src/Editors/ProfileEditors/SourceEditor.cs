/*
 * Specializes the end point editor for a profile's source side, fixing AllowedEndPoint to Source
 * and setting its header text during initialization.
 */
namespace Cyotek.CopyTools.Editors.ProfileEditors
{
  using System.ComponentModel;

  public class SourceEditor : EndPointEditor
  {
    #region Fields

    private IContainer components;

    #endregion

    #region Constructors

    public SourceEditor()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Properties

    protected override string DisplayName
    {
      get { return Strings.SourceEditorDisplayName; }
    }

    protected override string HelpTopic
    {
      get
      {
        IEndPointEditorControl editor;

        editor = this.ActiveEditor;

        // Uses the active end point editor's help topic, or general source help when none is
        // shown.
        return editor == null ? Strings.SourceEditorHelp : editor.HelpTopic;
      }
    }

    #endregion

    #region Methods

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.SuspendLayout();
      // 
      // SourceEditor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AllowedEndPoint = Cyotek.CopyTools.EndPoints.Source;
      this.Name = "SourceEditor";
      this.HeaderText = Strings.SourceEditorHeaderText;
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
