/*
 * Shows the import/export dialog for items of type T and reports what was imported. The importer
 * and exporter plugin managers are static, so every wizard of the same T shares them. The first
 * Show loads each manager from a plugin folder under the startup directory, and later calls reuse
 * it. Each Show builds a fresh dialog, copies the current item, file name, help topic and title
 * into it, and keeps the imported item only on OK. Dispose detaches this instance's handlers from
 * the shared managers and disposes them.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.ImportExport
{
  public sealed class ImportExportWizard<T> : IDisposable
    where T : class
  {
    #region Instance Fields

    private string _currentFileName;

    private string _helpTopic;

    private T _imported;

    private string _pluginPath;

    private string _title;

    private bool _isDisposed;

    /// <summary>
    /// This stays null when its plugin folder is missing, so the next Show tries to load it again.
    /// </summary>
    [SuppressMessage("ReSharper", "StaticMemberInGenericType", Justification = "<Pending>")]
    private static PluginManager<IImportProvider<T>> _importers;

    [SuppressMessage("ReSharper", "StaticMemberInGenericType", Justification = "Correct, not really, but permit it")]
    private static PluginManager<IExportProvider<T>> _exporters;

    #endregion Instance Fields

    #region Destructors

    ~ImportExportWizard()
    {
      this.Dispose(false);
    }

    #endregion Destructors

    #region Instance Properties

    public string CurrentFileName
    {
      get { return _currentFileName; }
      set { _currentFileName = value; }
    }

    [DefaultValue(null)]
    [Category("Behavior")]
    public string HelpTopic
    {
      get
      {
        return _helpTopic;
      }
      set
      {
        _helpTopic = value;
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public T Imported
    {
      get { return _imported; }
    }

    [Browsable(false)]
    public bool IsDisposed
    {
      get { return _isDisposed; }
      private set
      {
        _isDisposed = value;
      }
    }

    public string PluginPath
    {
      get { return _pluginPath; }
      set { _pluginPath = value; }
    }

    public string Title
    {
      get { return _title; }
      set { _title = value; }
    }

    #endregion Instance Properties

    #region Instance Methods

    public DialogResult Show(T current)
    {
      return this.Show(null, current);
    }

    public DialogResult Show()
    {
      // The cast selects the IWin32Window overload, because a bare null would be ambiguous with
      // Show(T).
      return this.Show((IWin32Window)null);
    }

    public DialogResult Show(IWin32Window owner)
    {
      return this.Show(owner, null);
    }

    public DialogResult Show(IWin32Window owner, T current)
    {
      if (_importers == null)
      {
        this.InitializeImporters();
      }

      if (_exporters == null)
      {
        this.InitializeExporters();
      }

      // This is cleared first so that a cancelled or throwing run leaves Imported null rather than
      // holding a previous result.
      _imported = default;

      DialogResult result;

      using (ImportExportDialog<T> form = new ImportExportDialog<T>(_importers, _exporters))
      {
        form.CurrentItem = current;
        form.FileName = this.CurrentFileName;
        form.HelpTopic = this.HelpTopic;

        if (!string.IsNullOrEmpty(_title))
        {
          form.Text = _title;
        }

        result = form.ShowDialog(owner);

        // Any result other than OK, such as Cancel, leaves Imported null.
        this._imported = result == DialogResult.OK ? form.ImportedItem : default;
      }

      return result;
    }

    /// <summary>
    /// Only the disposing path touches the managers. The finalizer path just sets the flag.
    /// </summary>
    private void Dispose(bool disposing)
    {
      if (!this.IsDisposed)
      {
        if (disposing)
        {
          if (_importers != null)
          {
            _importers.Exception -= this.ImporterManager_Exception;
            _importers.Dispose();
          }

          if (_exporters != null)
          {
            _exporters.Exception -= this.ExporterManager_Exception;
            _exporters.Dispose();
          }
        }

        this.IsDisposed = true;
      }
    }

    /// <summary>
    /// Reports a failure raised by the export manager to the user, with a localized message and
    /// title, and marks it handled. The import handler below does the same for importers.
    /// </summary>
    private void ExporterManager_Exception(object sender, PluginExceptionEventArgs<IExportProvider<T>> e)
    {
      e.ExceptionHandled = true;
      Cyotek.ExceptionHandler.ExceptionManager.ProcessUserException(e.Exception, Resources.Strings.ImportExportWizard_ExporterManager_Exception_Message, Resources.Strings.ApplicationError_Title);
    }

    private void ImporterManager_Exception(object sender, PluginExceptionEventArgs<IImportProvider<T>> e)
    {
      e.ExceptionHandled = true;
      Cyotek.ExceptionHandler.ExceptionManager.ProcessUserException(e.Exception, Resources.Strings.ImportExportWizard_ImporterManager_Exception_Message, Resources.Strings.ApplicationError_Title);
    }

    /// <summary>
    /// Uses PluginPath when it is set, otherwise relativePath, and runs action only when that
    /// folder exists under the startup directory. If the folder is missing, it writes a trace
    /// message and action is never called. The check uses the combined path, but action receives
    /// the uncombined one. For example, with an empty PluginPath it checks StartupPath\Export and
    /// passes Export. A rooted PluginPath is used as it stands, because Path.Combine returns a
    /// rooted second argument unchanged.
    /// </summary>
    private void WithPluginPath(string relativePath, Action<string> action)
    {
      string pluginPath;
      string path;

      pluginPath = this.PluginPath;

      if (string.IsNullOrEmpty(this.PluginPath))
      {
        pluginPath = relativePath;
      }

      path = Path.Combine(Application.StartupPath, pluginPath);

      if (!Directory.Exists(path))
      {
        System.Diagnostics.Trace.WriteLine(string.Format(Resources.Strings.ImportExportWizard_WithPluginPath_NotExists_Message, path));
      }
      else
      {
        action(pluginPath);
      }
    }

    private void InitializeExporters()
    {
      this.WithPluginPath(@"Export", this.CreateExporters);
    }

    private void InitializeImporters()
    {
      this.WithPluginPath(@"Import", this.CreateImporters);
    }

    #endregion Instance Methods

    #region Interface Implementations

    #region IDisposable

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    #endregion IDisposable

    /// <summary>
    /// The handler is attached before Load so that any Exception event raised during loading is
    /// already handled.
    /// </summary>
    private void CreateExporters(string pluginDirectory)
    {
      _exporters = new PluginManager<IExportProvider<T>>(pluginDirectory, PluginDiscoveryMode.Named);
      _exporters.Exception += this.ExporterManager_Exception;
      _exporters.Load();
    }

    private void CreateImporters(string pluginDirectory)
    {
      _importers = new PluginManager<IImportProvider<T>>(pluginDirectory, PluginDiscoveryMode.Named);
      _importers.Exception += this.ImporterManager_Exception;
      _importers.Load();
    }

    #endregion Interface Implementations
  }
}
