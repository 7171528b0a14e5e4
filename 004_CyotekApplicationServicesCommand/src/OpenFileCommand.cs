using System;
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Commands
{
  /// <summary>
  /// Represents a command that instructs the owning <see cref="IApplication"/> to open a file.
  /// </summary>
  public class OpenFileCommand : FileCommand
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="OpenFileCommand"/> class.
    /// </summary>
    /// <param name="dialogTitle">The title of the file dialog.</param>
    public OpenFileCommand(string dialogTitle)
      : this(dialogTitle, null, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="OpenFileCommand"/> class.
    /// </summary>
    /// <param name="dialogTitle">The title of the file dialog.</param>
    /// <param name="filter">The filter.</param>
    /// <param name="defaultExtension">The default extension.</param>
    public OpenFileCommand(string dialogTitle, string filter, string defaultExtension)
      : base(string.Concat("&Open", Resources.Resources.CommandOpenFileNameSuffix), dialogTitle, filter,
             defaultExtension)
    {
      this.SmallImageName = Resources.Resources.Open_Folder_Small.Name;
      this.Accelerator = 'o';
      this.ShortcutKeys = Keys.Control | Keys.O;
    }

    #endregion

    #region Instance Methods

    /// <summary>
    /// Executes the specified command.
    /// </summary>
    /// <param name="commandSource">Specifies the source that is executing the command.</param>
    /// <param name="arguments">The command arguments.</param>
    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      // A file name given as the first argument skips the dialog; a non-string argument makes this
      // cast throw.
      string fileName = arguments.Length == 0 ? this.GetOpenFileName() : (string)arguments[0];

      // An empty name means the dialog was cancelled or nothing was passed, so nothing is opened.
      if (!String.IsNullOrEmpty(fileName))
      {
        base.Application.OpenFile(fileName);
      }

      // Reset on every execution, cancelled or not, so the next dialog opens on the first filter.
      this.FilterIndex = 1;
    }

    #endregion Instance Methods
  }
}
