using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Commands
{
  /// <summary>
  /// Provides a command which allows saving an object under a different file name
  /// </summary>
  public class SaveFileAsCommand : FileCommand
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="SaveFileAsCommand"/> class.
    /// </summary>
    /// <param name="dialogTitle">The title of the file dialog.</param>
    public SaveFileAsCommand(string dialogTitle)
      : this(dialogTitle, null, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SaveFileAsCommand"/> class.
    /// </summary>
    /// <param name="dialogTitle">The title of the file dialog.</param>
    /// <param name="filter">The filter.</param>
    /// <param name="defaultExtension">The default extension.</param>
    public SaveFileAsCommand(string dialogTitle, string filter, string defaultExtension)
      : base(string.Concat("&Save", Resources.Resources.CommandSaveAsFileNameSuffix), dialogTitle, filter,
             defaultExtension)
    {
      this.Accelerator = 'a';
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

      // Save As always shows the dialog and ignores both the current file name and the arguments.
      string fileName = this.GetSaveFileName();

      if (!string.IsNullOrEmpty(fileName))
      {
        // Derived commands are told which file and filter were picked before the application
        // saves.
        this.OnFileSelected(fileName, this.FilterIndex);
      }

      if (!string.IsNullOrEmpty(fileName))
      {
        base.Application.SaveFile(fileName);
      }

      // Reset even when cancelled, so the next dialog begins on the first filter.
      this.FilterIndex = 1;
    }

    #endregion
  }
}
