/*
 * Edits the project's cookie list through the generic collection editor, using Filter objects as
 * rows. ReadSettings wraps each stored cookie in a new Filter inside a new working collection, so
 * edits reach the project only through WriteSettings. WriteSettings clears the project's cookies
 * and adds back every non-empty expression while updates are locked. IsValid requires an '=' and,
 * when the project yields a URI, that CookieContainer.SetCookies accepts the text. A single
 * FilterEditor is created on demand and reused for each item.
 */
namespace Cyotek.Web.Crawler.Ui.Design
{
  public class CookiesCollectionEditor : CollectionEditorBase<Cyotek.Collections.ObservableCollection<Filter>, Filter>
  {
    #region Fields

    private FilterEditor _cookieEditor;

    #endregion Fields

    #region Constructors

    public CookiesCollectionEditor()
    {
      this.HelpText = "Use this screen to manage the cookies that should be added to each " +
                      "request.";
      this.HelpTopic = "CookiesCollectionEditor";
      this.ShowCheckBoxes = false;
    }

    #endregion Constructors

    #region Methods

    public override void ReadSettings()
    {
      base.ReadSettings();

      Cyotek.Collections.ObservableCollection<Filter> filters;
      FilterCollection cookies;

      cookies = this.Settings.Cookies;
      // The capacity is sized to the stored count; every row is a new Filter, not the project's
      // own entry.
      filters = new Cyotek.Collections.ObservableCollection<Filter>(cookies.Count);

      for (int i = 0; i < cookies.Count; i++)
      {
        filters.Add(new Filter(cookies[i]));
      }

      this.Collection = filters;
    }

    public override void WriteSettings()
    {
      Cyotek.Collections.ObservableCollection<Filter> filters;
      FilterCollection cookies;

      base.WriteSettings();

      filters = this.Collection;
      cookies = this.Settings.Cookies;

      // Clear and the re-adds run under LockUpdates, and IsUpdatePending is set before the using
      // block ends to flag that the collection did change.
      using (Cyotek.IDeferredObservable updates = cookies.LockUpdates())
      {
        cookies.Clear();

        for (int i = 0; i < filters.Count; i++)
        {
          Filter filter;

          filter = filters[i];

          // Rows with a null or empty expression are dropped on save rather than stored as blank
          // cookies.
          if (!string.IsNullOrEmpty(filter.Expression))
          {
            cookies.Add(filter.Expression);
          }
        }

        updates.IsUpdatePending = true;
      }
    }

    protected override System.Windows.Forms.Control CreateEmbeddedEditor()
    {
      // The pattern is true when the field is null or disposed, so a new editor is built then;
      // otherwise the same instance is returned.
      if (this._cookieEditor is not { IsDisposed: false })
      {
        this._cookieEditor = new FilterEditor
                             {
                               Text = "Cookie Editor",
                               LabelText = "Cookie:",
                               ShowExpressionEditor = false
                             };
      }

      return this._cookieEditor;
    }

    protected override bool IsValid(Filter item)
    {
      bool result;

      if (!string.IsNullOrEmpty(item.Expression))
      {
        // if it contains a =, try and add it to the collection
        result = item.Expression.IndexOf('=') != -1;

        // Only text with an '=' goes on to the parse check; for example "id" fails here, while
        // "id=1" continues.
        if (result)
        {
          System.Uri uri;

          // Without a project URI only the '=' test applies. With one, SetCookies parses the text
          // against that URI in a throwaway container, and any exception marks the item invalid.
          uri = this.Settings.GetUri();

          if (uri != null)
          {
            try
            {
              System.Net.CookieContainer container;

              container = new System.Net.CookieContainer();

              container.SetCookies(uri, item.Expression);
            }
            catch
            {
              result = false;
            }
          }
        }
      }
      else
      {
        // A null or empty expression is never valid.
        result = false;
      }

      return result;
    }

    protected override void EditItem(Filter item)
    {
      // This uses the editor built by CreateEmbeddedEditor, so that method must have run before
      // this one.
      this._cookieEditor.Filter = item;
    }

    protected override void InitializeListView(System.Windows.Forms.ListView control)
    {
      control.Columns.Add(new System.Windows.Forms.ColumnHeader
                          {
                            Text = "Cookie",
                            Width = 360
                          }
      );
    }

    protected override void UpdateItem(System.Windows.Forms.ListViewItem displayItem, Filter item)
    {
      displayItem.ImageKey = "Cookie.ico";
      displayItem.Text = item.Expression;
    }

    #endregion Methods
  }
}
