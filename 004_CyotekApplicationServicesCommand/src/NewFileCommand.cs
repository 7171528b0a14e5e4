using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Commands
{
  /// <summary>
  /// Represents a command that instructs the owning <see cref="IApplication"/> to create a new file.
  /// </summary>
  public class NewFileCommand : FileCommand
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="NewFileCommand"/> class.
    /// </summary>
    public NewFileCommand()
      : base("&New", string.Empty, string.Empty, string.Empty)
    {
      this.SmallImageName = Resources.Resources.New_File_Small.Name;
      // Empty dialog title, filter and extension are passed because creating a new file shows no
      // file dialog.
      this.Accelerator = 'n';
      this.ShortcutKeys = Keys.Control | Keys.N;
    }

    #endregion

    #region Instance Methods

    /// <summary>
    /// Executes the specified command.
    /// </summary>
    /// <param name="commandSource">Specifies the source that is executing the command.</param>
    /// <param name="arguments">The command parameters.</param>
    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      // The base call runs first, and then creating the file is handed to the application.
      base.Application.NewFile();
    }

    #endregion
  }
}
