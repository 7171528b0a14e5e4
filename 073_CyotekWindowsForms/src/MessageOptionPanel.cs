/*
 * Shows a centered text message as an option page that has no settings; every IOptionPage and
 * IDirty member either does nothing or returns a constant.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  ///   Wrapper for rendering a simple informational message as an options page.
  /// </summary>
  public class MessageOptionPanel : Label, IOptionPage, IDirty
  {
    #region  Constructors

    public MessageOptionPanel()
    {
      this.TextAlign = ContentAlignment.MiddleCenter;
    }

    #endregion

    #region  Properties

    /// <summary>
    /// This override exists to attach DefaultValue, so the designer treats MiddleCenter, the value
    /// set in the constructor, as the default and does not serialize it.
    /// </summary>
    [DefaultValue(typeof(ContentAlignment), "MiddleCenter")]
    public override ContentAlignment TextAlign
    {
      get => base.TextAlign;
      set => base.TextAlign = value;
    }

    #endregion

    #region  Interface Implementations

    /// <summary>
    /// The page is never dirty, and assigned values are discarded.
    /// </summary>
    bool IDirty.IsDirty
    {
      get => false;
      set
      {
      }
    }

    string IOptionPage.Name
    {
      get => "Message";
    }

    object IOptionPage.SettingsObject
    {
      get => null;
      set
      {
      }
    }

    void IOptionPage.Initialize(ServiceContainer serviceProvider, object options)
    {
    }

    void IOptionPage.ReadSettings()
    {
    }

    /// <summary>
    /// Validation always passes, since there are no settings to check.
    /// </summary>
    bool IOptionPage.ValidateSettings()
    {
      return true;
    }

    void IOptionPage.WriteSettings()
    {
    }

    #endregion
  }
}
