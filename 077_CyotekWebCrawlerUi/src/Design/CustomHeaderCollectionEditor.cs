/*
 * Edits the project's custom headers through the generic collection editor. ReadSettings hands the
 * editor CustomHeaders.Clone() instead of the project's own instance. WriteSettings clears the
 * project's headers under LockUpdates and adds a Clone of each working item. Row check boxes map
 * to each header's Enabled flag: OnItemChecked writes it and UpdateItem reads it back.
 */
namespace Cyotek.Web.Crawler.Ui.Design
{
  public sealed class CustomHeaderCollectionEditor : CollectionEditorBase<CustomHeaderCollection, CustomHeader>
  {
    #region Fields

    private CustomHeaderEditor _headerEditor;

    #endregion Fields

    #region Constructors

    public CustomHeaderCollectionEditor()
    {
      this.HelpText = "Use this screen to manage the headers that should be added to each " +
                      "request.";
      this.HelpTopic = "CustomHeaderCollectionEditor";
    }

    #endregion Constructors

    #region Methods

    public override void ReadSettings()
    {
      base.ReadSettings();

      // The editor works on the result of Clone(), not on the collection held by Settings.
      this.Collection = this.Settings.CustomHeaders.Clone();
    }

    public override void WriteSettings()
    {
      CustomHeaderCollection filters;
      CustomHeaderCollection headers;

      base.WriteSettings();

      filters = this.Collection;
      headers = this.Settings.CustomHeaders;

      using (Cyotek.IDeferredObservable updates = headers.LockUpdates())
      {
        // Clearing first means rows deleted in the editor are removed from the project. Disabled
        // headers are still saved, since nothing here filters on Enabled.
        headers.Clear();

        for (int i = 0; i < filters.Count; i++)
        {
          headers.Add(filters[i].Clone());
        }

        updates.IsUpdatePending = true;
      }
    }

    protected override System.Windows.Forms.Control CreateEmbeddedEditor()
    {
      // Project is assigned only when the editor is created, so a reused instance keeps the
      // Settings it was built with.
      if (this._headerEditor is not { IsDisposed: false })
      {
        this._headerEditor = new CustomHeaderEditor
                             {
                               Project = this.Settings
                             };
      }

      return this._headerEditor;
    }

    protected override void EditItem(CustomHeader item)
    {
      this._headerEditor.Header = item;
    }

    protected override void InitializeListView(System.Windows.Forms.ListView control)
    {
      System.Windows.Forms.ListView.ColumnHeaderCollection columns;

      columns = control.Columns;

      // These three columns line up with SubItems[0], [1] and [2] in UpdateItem, so a change to
      // their number or order must be made in both places.
      columns.Add(new System.Windows.Forms.ColumnHeader
                  {
                    Width = 120, Text = "HeaderName"
                  });

      columns.Add(new System.Windows.Forms.ColumnHeader
                  {
                    Width = 120, Text = "Value"
                  });

      columns.Add(new System.Windows.Forms.ColumnHeader
                  {
                    Width = 120,
                    Text = "URI"
                  });
    }

    protected override void OnItemChecked(CollectionEditorItemCheckedEventArgs<CustomHeader> e)
    {
      base.OnItemChecked(e);
      // Ticking a row writes straight into the working item's Enabled flag. That flag then decides
      // the check mark and the icon in UpdateItem.
      e.Item.Enabled = e.Checked;
    }

    protected override void UpdateItem(System.Windows.Forms.ListViewItem displayItem, CustomHeader item)
    {
      displayItem.ImageKey = this.GetItemImageKey(item);
      displayItem.Checked = item.Enabled;
      // SubItems[0] is the item's own text, so the name fills the first column.
      displayItem.SubItems[0].Text = item.Name;
      displayItem.SubItems[1].Text = item.Value;
      displayItem.SubItems[2].Text = item.Uri;
    }

    private string GetItemImageKey(CustomHeader item)
    {
      // Disabled headers get a separate icon, so their state shows even without the check mark.
      return item.Enabled
               ? "GenericHeader.ico"
               : "GenericHeaderDisabled.ico";
    }
    #endregion Methods
  }
}
