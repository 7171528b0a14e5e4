/*
 * Hosts the destination side of an endpoint editor: InitializeComponent limits it to
 * EndPoints.Destination and sets the browse header text.
 */
using System.ComponentModel;

namespace Cyotek.CopyTools.Editors.ProfileEditors
{
  public class DestinationEditor : EndPointEditor
  {
    #region Fields

    private IContainer _imageListContainer;

    #endregion

    #region Constructors

    public DestinationEditor()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Properties

    protected override string DisplayName
    {
      get { return Resources.DESTINATION_EDITOR_DISPLAY_NAME; }
    }

    protected override string HelpTopic
    {
      get
      {
        // Defers to the active endpoint control's help topic and falls back to the destination
        // summary topic when no control is active.
        IEndPointEditorControl control = ActiveEditor;

        return control == null ? Resources.DESTINATION_EDITOR_HELP_SUMMARY_TOPIC : control.HelpTopic;
      }
    }

    #endregion

    #region Methods

    protected override void Dispose(bool disposing)
    {
      if (disposing && _imageListContainer != null)
      {
        _imageListContainer.Dispose();
      }

      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.SuspendLayout();
      // 
      // DestinationEditor
      // 
      AllowedEndPoint = EndPoints.Destination;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.HeaderText = "Browse for Destination folder";
      this.Name = "DestinationEditor";
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion
  }
}
