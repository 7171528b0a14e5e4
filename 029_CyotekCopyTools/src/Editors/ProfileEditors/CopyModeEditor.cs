/*
 * Lets the user pick one of four copy modes for a profile and holds the choice in _copyMode
 * between loading and applying. OnLoad reads the profile's mode and checks the matching command
 * link. A click on a link stores its mode, refreshes the checks and asks the hosting dialog to
 * move on. OnApply writes the held mode back to the profile, and ValidateEditor shows a warning
 * and fails for any value outside the four modes.
 */
using System;
using System.Windows.Forms;

namespace Cyotek.CopyTools.Editors.ProfileEditors
{
  public partial class CopyModeEditor : ProfileEditor
  {
    #region Fields

    /// <summary>
    /// Working copy of the mode; the profile itself changes only when OnApply runs.
    /// </summary>
    private CopyMode _copyMode;

    #endregion Fields

    #region Constructors

    public CopyModeEditor()
    {
      this.InitializeComponent();
    }

    #endregion Constructors

    #region Properties

    protected override string DisplayName => Strings.CopyModeEditor_DisplayName;

    protected override string HelpTopic => Constants.HelpTopics.ProfileEditorCopyMode;

    #endregion Properties

    #region Methods

    protected override void OnApply(Profile profile)
    {
      profile.CopyMode = this._copyMode;
    }

    protected override void OnLoad(Profile profile)
    {
      this._copyMode = profile.CopyMode;
      this.GetModeState();
    }

    protected override bool ValidateEditor(Profile profile)
    {
      bool result;

      // Any value not listed below, such as one cast from an out-of-range integer, makes
      // validation fail after the warning is shown.
      switch (this._copyMode)
      {
        case CopyMode.Copy:
        case CopyMode.Move:
        case CopyMode.Mirror:
        case CopyMode.Delete:
          result = true;
          break;
        default:
          Cyotek.Windows.Forms.MessageWindow.Show(Strings.CopyModeEditor_Invalid_Text, Strings.CopyModeEditor_Invalid_Caption, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
          result = false;
          break;
      }

      return result;
    }

    private void _copyModeCopyCommandLink_Click(object sender, EventArgs e)
    {
      this.SetMode(CopyMode.Copy);
    }

    private void _copyModeDeleteCommandLink_Click(object sender, EventArgs e)
    {
      this.SetMode(CopyMode.Delete);
    }

    private void _copyModeMirrorCommandLink_Click(object sender, EventArgs e)
    {
      this.SetMode(CopyMode.Mirror);
    }

    private void _copyModeMoveCommandLink_Click(object sender, EventArgs e)
    {
      this.SetMode(CopyMode.Move);
    }

    private void GetModeState()
    {
      // One link is checked when the mode is one of the four, and none are checked for any other
      // value.
      this._copyModeCopyCommandLink.Checked = this._copyMode == CopyMode.Copy;
      this._copyModeMirrorCommandLink.Checked = this._copyMode == CopyMode.Mirror;
      this._copyModeMoveCommandLink.Checked = this._copyMode == CopyMode.Move;
      this._copyModeDeleteCommandLink.Checked = this._copyMode == CopyMode.Delete;
    }

    private void SetMode(CopyMode mode)
    {
      // The mode is stored before GetModeState so the checks show the new choice; MoveNext then
      // advances the dialog.
      this._copyMode = mode;

      this.GetModeState();
      this.MoveNext();
    }

    #endregion Methods
  }
}
