/*
 * Base class for commands that show or hide a named window from the application's Windows
 * collection. Each command's id joins Constants.CommandId and the window name. At construction the
 * window caption becomes the command text, but only if the window is already registered. Each
 * Execute looks the window up again, so a window registered later can still be toggled.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices.Commands;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  public abstract class ToggleWindowCommand : Command
  {
    #region Fields
    
    private string _windowName;

    #endregion

    #region Constructors

    /// <summary>
    /// If the window is not registered yet, Text is left as the base command sets it.
    /// </summary>
    protected ToggleWindowCommand(IApplication application, string windowName)
      : base(application, Constants.CommandId + windowName)
    {
      this.WindowName = windowName;
      IWindow window = this.GetWindow();
      if (window == null)
        return;
      this.Text = window.Caption;
    }

    #endregion

    #region Properties

    protected string WindowName
    {
      get { return _windowName; }
      set { _windowName = value; }
    }

    #endregion

    #region Overridden Methods

    public override void Execute(CommandSource source, params object[] arguments)
    {
      base.Execute(source, arguments);

      IWindow window = this.GetWindow();
      // Visibility flips each time, and if no window of that name exists the user gets a message
      // instead.
      if (window != null)
      {
        if (window.IsVisible)
          window.Hide();
        else
          window.Show();
      }
      else
        MessageWindow.Show("WindowUnavailable.Prompt", string.Format("WindowUnavailable.Title", this.WindowName), "WindowUnavailable.LinkUrl", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
    }

    /// <summary>
    /// Returns null for an unknown name rather than letting the dictionary indexer throw, so
    /// callers only need to check for null.
    /// </summary>
    private IWindow GetWindow()
    {
      return !this.Application.Windows.ContainsKey(this.WindowName) ? null : this.Application.Windows[this.WindowName];
    }

    #endregion
  }
}
