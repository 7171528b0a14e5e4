/*
 * Link label that also serves as an option page named "Stack Trace" and holds the Exception
 * assigned to it. As a page it keeps no settings: it is never dirty, reading and writing do
 * nothing, and validation always passes. Clicking the link hands the stored exception to
 * MessageWindow.Show.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  public class ExceptionOptionPanel : LinkLabelEx, IOptionPage, IDirty
  {
    #region Fields

    private Exception _exception;

    #endregion Fields

    #region Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Exception Exception
    {
      get
      {
        return _exception;
      }
      set
      {
        _exception = value;
      }
    }

    #endregion Properties

    #region Interface Members

    #region IDirty

    bool IDirty.IsDirty
    {
      get
      {
        return false;
      }
      set
      {
        // do nothing
      }
    }

    #endregion IDirty

    #region IOptionPage

    string IOptionPage.Name
    {
      get
      {
        return "Stack Trace";
      }
    }

    object IOptionPage.SettingsObject
    {
      get
      {
        return null;
      }
      set
      {
        // do nothing
      }
    }

    void IOptionPage.Initialize(ServiceContainer services, object vsSettingsObject)
    {
      // do nothing
    }

    void IOptionPage.ReadSettings()
    {
      // do nothing
    }

    bool IOptionPage.ValidateSettings()
    {
      return true;
    }

    void IOptionPage.WriteSettings()
    {
      // do nothing
    }

    #endregion IOptionPage

    #endregion Interface Members

    #region Event Handlers

    protected override void OnLinkClicked(LinkLabelLinkClickedEventArgs e)
    {
      base.OnLinkClicked(e);

      // Uses whatever exception is stored when the link is clicked, so it can be assigned after
      // the panel is created.
      MessageWindow.Show(_exception);
    }

    #endregion Event Handlers
  }
}
