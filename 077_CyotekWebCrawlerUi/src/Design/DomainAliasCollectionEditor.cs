/*
 * Lets the user edit the project's domain alias list in a list-based collection editor.
 * ReadSettings wraps each entry of Settings.DomainAliases in a new Filter and hands the copies to
 * the editor, so edits never touch the project until WriteSettings runs. The selected item is
 * shown in a single FilterEditor that CreateEmbeddedEditor builds and reuses. IsValid checks each
 * item with the default expression service. WriteSettings replaces the project's aliases with the
 * edited expressions.
 */
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Cyotek;
using Cyotek.Collections;

namespace Cyotek.Web.Crawler.Ui.Design
{
  public class DomainAliasCollectionEditor : CollectionEditorBase<ObservableCollection<Filter>, Filter>
  {
    #region  

    private FilterEditor _editor;

    #endregion

    #region  Constructors 

    public DomainAliasCollectionEditor()
    {
      this.HelpText = "TEMP_TEXT";
      this.HelpTopic = "TEMP_TOPIC";
      this.ShowCheckBoxes = false;
    }

    #endregion

    #region  Overrides 

    public override void ReadSettings()
    {
      FilterCollection aliases;
      ObservableCollection<Filter> filters;
      int count;

      base.ReadSettings();

      aliases = this.Settings.DomainAliases;
      count = aliases.Count;
      // The list is pre-sized to the alias count because exactly one Filter is added per alias.
      filters = new ObservableCollection<Filter>(count);

      for (int i = 0; i < count; i++)
      {
        filters.Add(new Filter(aliases[i]));
      }

      this.Collection = filters;
    }

    public override void WriteSettings()
    {
      FilterCollection aliases;
      ObservableCollection<Filter> filters;

      base.WriteSettings();

      aliases = this.Settings.DomainAliases;
      filters = this.Collection;

      // The clear and re-add run inside LockUpdates. IsUpdatePending is set before the lock is
      // disposed, telling it the collection changed.
      using (IDeferredObservable updates = aliases.LockUpdates())
      {
        aliases.Clear();

        for (int i = 0; i < filters.Count; i++)
        {
          Filter filter;

          filter = filters[i];

          // Rows with a null or empty expression are dropped, so three rows with one left blank
          // save as two aliases.
          if (!string.IsNullOrEmpty(filter.Expression))
          {
            aliases.Add(filter.Expression);
          }
        }

        updates.IsUpdatePending = true;
      }
    }

    protected override Control CreateEmbeddedEditor()
    {
      // One editor instance is shared across items; it is rebuilt only if it was never made or has
      // been disposed.
      if (this._editor == null || this._editor.IsDisposed)
      {
        this._editor = new FilterEditor
        {
          Text = "TEMP_EDITOR_TEXT"
        };
      }

      return this._editor;
    }

    #endregion

    protected override void EditItem(Filter item)
    {
      // This relies on CreateEmbeddedEditor having run first, since _editor is otherwise null.
      this._editor.Filter = item;
    }

    protected override void InitializeListView(ListView control)
    {
      control.Columns.Add(new ColumnHeader
      {
        Text = "TEMP_COLUMN_TEXT",
        Width = 240
      });
    }

    protected override bool IsValid(Filter item)
    {
      return DefaultExpressionService.Default.IsExpression(item.Expression);
    }

    protected override void UpdateItem(ListViewItem displayItem, Filter item)
    {
      displayItem.Text = item.Expression;
    }
  }
}
