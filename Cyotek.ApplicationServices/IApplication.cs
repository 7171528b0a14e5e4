// Generation A application contract (the 003 copy of IApplication is the generation B shape); members from its
// users: ApplicationForm (013) implements it, commands, viewers and add-ins reach it through ServiceManager.
using System;
using System.Windows.Forms;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// The contract the client forms are reached through. Each MainForm.BuildMenus takes it as a
  /// parameter and adds to MainMenu, ContextMenus and Toolbars by key.
  /// </summary>
  public interface IApplication
  {
    #region Events

    event EventHandler FileChanged;

    event EventHandler FileCreated;

    event EventHandler FileOpened;

    /// <summary>
    /// Its arguments carry a group Name and a Categories tree. The sitemap creator's form fills
    /// Categories for its project group in OnOptionDialogInitializing.
    /// </summary>
    event EventHandler<OptionDialogInitializationEventArgs> OptionDialogInitializing;

    event EventHandler SettingsChanged;

    #endregion

    #region Properties

    ImageList ApplicationImages { get; }

    IMenuCollection ContextMenus { get; }

    /// <summary>
    /// Holds the open file's object. The palette editor sets it to the ColorPalette and the sitemap
    /// creator to its project, each from the setter that swaps the open file.
    /// </summary>
    object Document { get; set; }

    string FileName { get; }

    Form MainForm { get; }

    /// <summary>
    /// AddMenu on it takes a key and a display text whose &amp; marks the access key, for example
    /// ("File", "&amp;File").
    /// </summary>
    IMenu MainMenu { get; }

    string ProductName { get; }

    AppSettings Settings { get; }

    IToolbar StatusBar { get; }

    /// <summary>
    /// Setting it to an empty string clears the status bar text, as ClearStatus and
    /// CreateSitemapsCommand do.
    /// </summary>
    string StatusText { get; set; }

    IToolbarCollection Toolbars { get; }

    ExternalToolsCollection Tools { get; }

    IViewerManager Views { get; }

    #endregion

    #region Methods

    void ActivateView(IViewer view);

    void ActivateView(string name);

    bool ConfirmCloseFile();

    void DownloadFile(Uri source, string destination);

    bool IsViewActive(IViewer view);

    bool IsViewActive(string name);

    void LaunchUri(Uri source);

    bool NewFile();

    void NotifyOptionDialogInitializing(OptionDialogInitializationEventArgs e);

    void NotifySettingsChanged();

    void NotifyThemeChanged();

    bool OpenFile(string fileName);

    void ReportException(Exception ex, bool fatal);

    bool SaveFile(string fileName);

    DialogResult ShowExceptionDialog(Exception ex, string action, string description);

    #endregion
  }
}
