/*
 * Modal dialog that lists the plugin exporters and importers for items of type T. Whenever the
 * page changes, it hands the selected provider the current item and file name, and on confirmation
 * it runs either the import or the export. The imported result stays in ImportedItem for the
 * caller to read after the dialog closes. CurrentItem and FileName should be set before the dialog
 * is shown so that OnPageChanged has values to pass on.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace Cyotek.ApplicationServices.ImportExport
{
  internal sealed class ImportExportDialog<T> : ImportExportForm
    where T : class
  {
    #region Instance Fields

    private readonly PluginManager<IExportProvider<T>> _exporters;

    private readonly PluginManager<IImportProvider<T>> _importers;

    private T _current;

    private string _currentFileName;

    private T _imported;

    #endregion Instance Fields

    #region Constructors

    public ImportExportDialog(PluginManager<IImportProvider<T>> importers, PluginManager<IExportProvider<T>> exporters)
    {
      _importers = importers;
      _exporters = exporters;
    }

    #endregion Constructors

    #region Instance Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public T CurrentItem
    {
      get { return _current; }
      set { _current = value; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string FileName
    {
      get { return _currentFileName; }
      set { _currentFileName = value; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public T ImportedItem
    {
      get { return _imported; }
      set { _imported = value; }
    }

    #endregion Instance Properties

    #region Instance Methods

    /// <summary>
    /// An importer is checked first, so a provider that implements both interfaces imports. A null
    /// Provider matches neither cast and throws. When no exception escapes, the result is always
    /// OK.
    /// </summary>
    protected override DialogResult ResolveDialogResult()
    {
      DialogResult result;
      IImportExportProvider provider;
      IImportProvider<T> importer;
      IExportProvider<T> exporter;

      result = DialogResult.OK;
      provider = this.Provider;
      importer = provider as IImportProvider<T>;
      exporter = provider as IExportProvider<T>;

      if (importer != null)
      {
        _imported = importer.Import();
      }
      else if (exporter != null)
      {
        exporter.Export(_current);
      }
      else
      {
        throw new InvalidOperationException(Resources.Strings.ImportExportForm_DoAction_Invalid_Exception_Message);
      }

      return result;
    }

    /// <summary>
    /// Current goes to whichever provider interface matches, checking the importer first. The file
    /// name goes to any non-null provider, including one that is neither an importer nor an
    /// exporter.
    /// </summary>
    protected override void OnPageChanged()
    {
      IImportProvider<T> importer;

      base.OnPageChanged();

      IImportExportProvider provider = this.Provider;

      if (provider != null)
      {
        provider.CurrentFileName = _currentFileName;
        importer = provider as IImportProvider<T>;

        if (importer != null)
        {
          importer.Current = _current;
        }
        else if (provider is IExportProvider<T> exporter)
        {
          exporter.Current = _current;
        }
      }
    }

    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);

      ListBox listBox;

      listBox = this.PageList;

      // Redrawing of the page list is suspended while both managers fill it. Exporters are loaded
      // ahead of importers.
      listBox.BeginUpdate();

      this.LoadProviders(_exporters);
      this.LoadProviders(_importers);

      listBox.EndUpdate();
    }

    #endregion Instance Methods
  }
}
