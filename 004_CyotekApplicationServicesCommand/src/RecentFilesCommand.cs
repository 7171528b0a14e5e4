using Cyotek.Windows.Forms;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Commands
{
  /// <summary>
  /// Provides a menu for opening recently edited files.
  /// </summary>
  [AutoLoad(false),
   Localizable(true)]
  public class RecentFilesCommand : ApplicationCommand<IApplication>
  {
    #region Instance Fields

    private MostRecentlyUsed _recentFiles;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="RecentFilesCommand"/> class.
    /// </summary>
    /// <param name="recentFiles">The recent files.</param>
    public RecentFilesCommand(MostRecentlyUsed recentFiles)
      : this(recentFiles, "Rece&nt Files")
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RecentFilesCommand"/> class.
    /// </summary>
    /// <param name="recentFiles">The recent files.</param>
    /// <param name="name">The name.</param>
    public RecentFilesCommand(MostRecentlyUsed recentFiles, string name)
      : base(name)
    {
      // The list is loaded here, so one given to this command must not need loading again later.
      recentFiles.Load();
      this.RecentFiles = recentFiles;
      this.Accelerator = 'f';
    }

    #endregion

    #region Instance Properties

    /// <summary>
    /// Gets or sets the <see cref="MostRecentlyUsed"/> database being used by this command.
    /// </summary>
    /// <value>The items.</value>
    public MostRecentlyUsed RecentFiles
    {
      get { return this._recentFiles; }
      protected set { this._recentFiles = value; }
    }

    #endregion

    #region Instance Methods

    /// <summary>
    /// Executes the specified command.
    /// </summary>
    /// <param name="commandSource">Specifies the source that is executing the command.</param>
    /// <param name="arguments">Commands parameters</param>
    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      // Runs only when a non-empty file name is passed; otherwise even the base Execute is
      // skipped.
      string fileName = arguments.Length < 1 ? string.Empty : (string)arguments[0];

      if (!string.IsNullOrEmpty(fileName))
      {
        base.Execute(commandSource, arguments);

        if (File.Exists(fileName))
        {
          this.Application.OpenFile(fileName);
        }
        else if (MessageWindow.Show(string.Format("The file {0} could not be found. Do you want to remove it from the recently used list?", fileName), "File Not Found", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
        {
          this.RecentFiles.Remove(fileName);
        }
      }
    }

    #endregion
  }
}
