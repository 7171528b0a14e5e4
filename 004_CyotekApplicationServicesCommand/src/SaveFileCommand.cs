using System;
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Commands
{
  /// <summary>
  /// Provides a command which allows saving a target object
  /// </summary>
  public class SaveFileCommand : FileCommand
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="SaveFileCommand"/> class.
    /// </summary>
    /// <param name="dialogTitle">The title of the file dialog.</param>
    public SaveFileCommand(string dialogTitle)
      : this(dialogTitle, null, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SaveFileCommand"/> class.
    /// </summary>
    /// <param name="dialogTitle">The title of the file dialog.</param>
    /// <param name="filter">The filter.</param>
    /// <param name="defaultExtension">The default extension.</param>
    public SaveFileCommand(string dialogTitle, string filter, string defaultExtension)
      : base("&Save", dialogTitle, filter, defaultExtension)
    {
      this.SmallImageName = Resources.Resources.Save_Small.Name;
      this.ShortcutKeys = Keys.Control | Keys.S;
      this.Accelerator = 's';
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

      // Uses the explicit argument first, then the current file name; the dialog appears only when
      // both are empty, as for an unsaved file.
      var fileName = arguments.Length == 0 ? base.Application.FileName : (string)arguments[0];

      if (String.IsNullOrEmpty(fileName))
      {
        fileName = this.GetSaveFileName();

        if (!String.IsNullOrEmpty(fileName))
        {
          // OnFileSelected runs only for a name picked in the dialog, not for an existing or
          // passed name.
          this.OnFileSelected(fileName, this.FilterIndex);
        }
      }

      if (!string.IsNullOrEmpty(fileName))
      {
        base.Application.SaveFile(fileName);
      }

      this.FilterIndex = 1;
    }

    #endregion
  }
}
