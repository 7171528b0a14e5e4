/*
 * Base control for profile editor pages. It implements IProfileEditorControl explicitly and
 * forwards each member to a protected virtual that subclasses override. By default the name and
 * help topic are empty, the hooks do nothing and validation passes. MoveNext lets a page advance
 * its hosting dialog.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Cyotek.CopyTools.Editors.ProfileEditors
{
  [ToolboxItem(false)]
  public class ProfileEditor : UserControl, IProfileEditorControl
  {
    #region Properties

    protected virtual string DisplayName => string.Empty;

    protected virtual string HelpTopic => string.Empty;

    #endregion Properties

    #region Methods

    protected virtual void OnActivate(Profile profile)
    {
    }

    protected virtual void OnApply(Profile profile)
    {
    }

    protected virtual void OnLoad(Profile profile)
    {
    }

    protected virtual bool ValidateEditor(Profile profile)
    {
      return true;
    }

    #endregion Methods

    #region Interface IProfileEditorControl

    void IProfileEditorControl.OnActivate(Profile profile)
    {
      this.OnActivate(profile);
    }

    void IProfileEditorControl.OnApply(Profile profile)
    {
      this.OnApply(profile);
    }

    void IProfileEditorControl.OnLoad(Profile profile)
    {
      this.OnLoad(profile);
    }

    /// <summary>
    /// Calls ValidateEditor; UserControl's own parameterless Validate() is a separate method and is
    /// not used here.
    /// </summary>
    bool IProfileEditorControl.Validate(Profile profile)
    {
      return this.ValidateEditor(profile);
    }

    #endregion Interface IProfileEditorControl

    #region Properties

    string IProfileEditorControl.DisplayName => this.DisplayName;

    string IProfileEditorControl.HelpTopic => this.HelpTopic;

    #endregion Properties

    public void MoveNext()
    {
      // The as-cast yields null when the control is not on a form or sits on another form type, so
      // MoveNext then does nothing.
      ProfileEditorDialog form = this.FindForm() as ProfileEditorDialog;

      if (form != null)
      {
        form.MoveNext();
      }
    }
  }
}
