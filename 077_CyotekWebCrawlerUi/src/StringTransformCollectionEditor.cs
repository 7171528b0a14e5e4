/*
 * A generic list editor for StringTransform collections that works on a copy. ReadSettings
 * replaces the editor's Collection with GetCollectionCopy, and rows are edited on that copy
 * through an embedded StringTransformEditor. WriteSettings then puts clones of them back into the
 * list from GetCollection, inside a LockUpdates block. Subclasses supply both lists by overriding
 * GetCollection and GetCollectionCopy, whose base versions return null. Rows show pattern,
 * replacement and condition columns, with the check box bound to Enabled.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui
{
  public class StringTransformCollectionEditor<TCollection> : CollectionEditorBase<TCollection, StringTransform>
    where TCollection : class, IList<StringTransform>, IObservableObject
  {
    #region Fields

    /// <summary>
    /// Created lazily by CreateEmbeddedEditor and recreated after disposal. EditItem uses this
    /// field directly, so CreateEmbeddedEditor must have run first.
    /// </summary>
    private StringTransformEditor _editor;

    #endregion

    #region Public Methods

    public sealed override void ReadSettings()
    {
      base.ReadSettings();

      this.Collection = this.GetCollectionCopy();
    }

    public sealed override void WriteSettings()
    {
      base.WriteSettings();

      TCollection source;
      TCollection destination;

      source = this.Collection;
      destination = this.GetCollection();

      using (IDeferredObservable observable = destination.LockUpdates())
      {
        destination.Clear();

        for (int i = 0; i < source.Count; i++)
        {
          // Each item is cloned, so the live list never shares instances with the edited copy. For
          // example, a copy holding 3 transforms leaves the destination with 3 new clones in the
          // same order.
          destination.Add(source[i].Clone());
        }

        observable.IsUpdatePending = true;
      }
    }

    #endregion

    #region Protected Methods

    protected sealed override Control CreateEmbeddedEditor()
    {
      if (this._editor == null || this._editor.IsDisposed)
      {
        // The project is handed over so the editor can enable its condition URI browse button.
        this._editor = new StringTransformEditor
        {
          Project = this.Settings
        };
      }

      return this._editor;
    }

    protected sealed override void EditItem(StringTransform item)
    {
      this._editor.Transform = item;
    }

    protected virtual TCollection GetCollection()
    {
      return default(TCollection);
    }

    protected virtual TCollection GetCollectionCopy()
    {
      return default(TCollection);
    }

    protected sealed override void InitializeListView(ListView control)
    {
      ListView.ColumnHeaderCollection columns;

      columns = control.Columns;

      columns.Add(new ColumnHeader { Text = Strings.CollectionEditor_Pattern, Width = 160 });
      columns.Add(new ColumnHeader { Text = Strings.CollectionEditor_Replacement, Width = 160 });
      columns.Add(new ColumnHeader { Text = Strings.CollectionEditor_Condition, Width = 160 });
    }

    protected sealed override void OnItemChecked(CollectionEditorItemCheckedEventArgs<StringTransform> e)
    {
      base.OnItemChecked(e);

      // Checking a row writes straight into Enabled, which UpdateItem also uses to choose the tick
      // or cross image.
      e.Item.Enabled = e.Checked;
    }

    protected sealed override void UpdateItem(ListViewItem displayItem, StringTransform item)
    {
      displayItem.ImageKey = this.GetImageKey(item);
      displayItem.Text = item.Pattern;
      // Sub-item indexes 1 and 2 line up with the second and third columns added in
      // InitializeListView. The condition column shows the transform's Uri.
      displayItem.SubItems[1].Text = item.Replacement;
      displayItem.SubItems[2].Text = item.Uri;
      displayItem.Checked = item.Enabled;
    }

    #endregion

    #region  Private methods

    private string GetImageKey(StringTransform configItem)
    {
      string imageKey;

      if (configItem.Enabled)
      {
        imageKey = "tick";
      }
      else
      {
        imageKey = "cross";
      }

      return imageKey;
    }

    #endregion
  }
}
