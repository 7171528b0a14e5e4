/*
 * Declares the output tool window, which starts docked at the bottom and hands its UI to an
 * OutputHostForm created through CreateHost. Log listeners reach it through IOutputWindow. It
 * forwards log updates and log selection to the host only when a host exists, so calls made before
 * then are ignored.
 */
using Cyotek.ApplicationServices;
using Cyotek.Windows.Forms.Docking;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  [AutoRegister]
  [WindowType("c90738c1-d6c3-4474-9aba-3099ed844c11")]
  [MetaData(MetaDataType.Title, "Output.Title")]
  [MetaData(MetaDataType.Image, "output-window.ico")]
  public sealed class OutputWindow : Window, IOutputWindow
  {
    #region Constructors

    public OutputWindow(IApplication application)
      : base(application)
    {
      this.Name = "Output";
    }

    #endregion

    #region Overridden Methods

    protected override IWindowHost CreateHost()
    {
      return new OutputHostForm();
    }

    /// <summary>
    /// Copy, undo and redo report as supported; every other action falls back to the base class.
    /// </summary>
    protected override bool SupportsAction(ApplicationAction action)
    {
      bool result;

      switch (action)
      {
        case ApplicationAction.Copy:
        case ApplicationAction.Undo:
        case ApplicationAction.Redo:
          result = true; // RTB should handles these internally
          break;
        default:
          result = base.SupportsAction(action);
          break;
      }

      return result;
    }

    #endregion

    #region Interface Implementations

    #region IOutputWindow

    void IOutputWindow.NotifyLogUpdate(string logName)
    {
      if (this.Host != null)
      {
        ((OutputHostForm)this.Host).AppendLatestLine(logName);
      }
    }

    void IOutputWindow.ShowLog(string logName)
    {
      if (this.Host != null)
      {
        ((OutputHostForm)this.Host).SelectLog(logName);
      }
    }
    #endregion

    #endregion

    #region Properties

    public ICommandBarItems Items
    {
      // Returns null while no host exists.
      get { return this.Host == null ? null : ((OutputHostForm)this.Host).CommandItems; }
    }

    protected override WindowCreateParams CreateParams
    {
      get
      {
        WindowCreateParams results;

        results = base.CreateParams;
        // Bottom docking with a proportion of 0.4 is layered onto the base parameters.
        results.DockState = DockState.DockBottom;
        results.Proportion = 0.4;

        return results;
      }
    }

    #endregion
  }
}
