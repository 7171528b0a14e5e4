using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Commands
{

  // Care must be taken with commands that load out content from files. The current
  // API for FileCommand makes it appropriate for both load and save commands, but
  // the filtering is not intelligent in relation to load/save options.

  /// <summary>
  /// Provides a base class for all commands that relate to file operations
  /// </summary>
  [AutoLoad(false)]
  [Localizable(true)]
  public abstract class FileCommand : ApplicationCommand<IApplication>
  {
    #region Fields

    private string _defaultExtension;

    private string _dialogTitle;

    private string _filter;

    private int _filterIndex;

    #endregion

    #region  Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="FileCommand"/> class.
    /// </summary>
    /// <param name="name">Name of the command.</param>
    /// <param name="dialogTitle">The dialog title.</param>
    /// <param name="filter">The filter.</param>
    /// <param name="defaultExtension">The default extension.</param>
    protected FileCommand(string name, string dialogTitle, string filter, string defaultExtension)
      : base(name)
    {
      this.DialogTitle = dialogTitle;
      this.Filter = filter;
      this.DefaultExtension = defaultExtension;
    }

    #endregion

    #region  Properties

    /// <summary>
    /// Gets or sets the default extension.
    /// </summary>
    /// <value>The default extension.</value>
    public string DefaultExtension
    {
      get { return _defaultExtension; }
      set { _defaultExtension = value; }
    }

    /// <summary>
    /// Gets or sets the dialog title.
    /// </summary>
    /// <value>The dialog title.</value>
    public string DialogTitle
    {
      get { return _dialogTitle; }
      set { _dialogTitle = value; }
    }

    /// <summary>
    /// Gets or sets the filter.
    /// </summary>
    /// <value>The filter.</value>
    public string Filter
    {
      get { return _filter; }
      set { _filter = value; }
    }

    /// <summary>
    /// Gets or sets the index of the filter.
    /// </summary>
    /// <value>The index of the filter.</value>
    public int FilterIndex
    {
      get { return _filterIndex; }
      protected set { _filterIndex = value; }
    }

    #endregion

    #region  Methods

    /// <summary>
    /// Gets the name of the file to display in an open file dialog
    /// </summary>
    /// <returns>The name of the selected file, or null of the dialog was cancelled</returns>
    public string GetOpenFileName()
    {
      return this.GetOpenFileName(string.Empty);
    }

    /// <summary>
    /// Gets the name of the file to display in an open file dialog
    /// </summary>
    /// <param name="defaultFileName">Default file name of the dialog</param>
    /// <returns>The name of the selected file, or null of the dialog was cancelled</returns>
    public string GetOpenFileName(string defaultFileName)
    {
      string result;

      using (FileDialog dialog = new OpenFileDialog())
      {
        if (Extensions.SetFileDialogInformation(dialog, defaultFileName, this.DialogTitle, this.Filter, this.DefaultExtension) == DialogResult.OK)
        {
          result = dialog.FileName;
          // The chosen filter is remembered, so the next save dialog opens with the same filter.
          _filterIndex = dialog.FilterIndex;
        }
        else
        {
          result = null;
        }
      }

      return result;
    }

    /// <summary>
    /// Gets the name of the file to display in a save file dialog
    /// </summary>
    /// <returns>The name of the selected file, or null of the dialog was cancelled</returns>
    public string GetSaveFileName()
    {
      // Offers the application's current file name as the default.
      return this.GetSaveFileName(this.Application.FileName);
    }

    /// <summary>
    /// Gets the name of the file to display in a save file dialog
    /// </summary>
    /// <param name="defaultFileName">Default file name of the dialog</param>
    /// <returns>The name of the selected file, or null of the dialog was cancelled</returns>
    public string GetSaveFileName(string defaultFileName)
    {
      string result;

      using (FileDialog dialog = new SaveFileDialog())
      {
        // Restores the last used filter before the dialog is shown. A value of 0 means no index
        // has been recorded yet, because FilterIndex is 1-based.
        dialog.FilterIndex = this.FilterIndex;
        if (Extensions.SetFileDialogInformation(dialog, defaultFileName, this.DialogTitle, this.Filter, this.DefaultExtension) == DialogResult.OK)
        {
          result = dialog.FileName;
          // Only a confirmed dialog updates the remembered filter. If the dialog is cancelled, the
          // result is null and the previous index is kept.
          _filterIndex = dialog.FilterIndex;
        }
        else
        {
          result = null;
        }
      }

      return result;
    }

    /// <summary>
    /// A hook for subclasses. Nothing in this class calls it.
    /// </summary>
    protected virtual void OnFileSelected(string fileName, int filterIndex)
    {
      // do nothing
    }

    #endregion
  }
}
