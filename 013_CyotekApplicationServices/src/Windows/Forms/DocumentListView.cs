/*
 * Shows a list of documents, one row per document, keyed by the string form of the document's Id.
 * LoadDocuments sets up the columns and image list and then fills the rows through
 * UpdateDocumentItem. The same key names the row, its image and its cached icon, so
 * RemoveDocumentItem and later updates can find the row again. The control disposes the image list
 * and its images only when it created that list itself.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using Cyotek.Drawing;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  internal class DocumentListView : Cyotek.Windows.Forms.ListView
  {
    #region Instance Fields

    /// <summary>
    /// Set only when InitializeImages creates the small image list, so Dispose frees just a list
    /// this control owns.
    /// </summary>
    private bool _isImagesListInitialized;

    #endregion Instance Fields

    #region Constructors

    public DocumentListView()
    {
      this.DefaultView = View.Details;
      this.FullRowSelectEnabled = true;
    }

    #endregion Constructors

    #region Public Properties

    [DefaultValue(true)]
    public bool FullRowSelectEnabled
    {
      get { return base.FullRowSelect; }
      set { base.FullRowSelect = value; }
    }

    /// <summary>
    /// Each row's Tag is the document stored in UpdateDocumentItem, so the cast holds for rows
    /// added through that method.
    /// </summary>
    public IDocument[] SelectedDocuments => this.SelectedItems.Cast<ListViewItem>().Select(x => (IDocument)x.Tag).ToArray();

    [DefaultValue(typeof(View), "Details")]
    public View DefaultView
    {
      get { return base.View; }
      set { base.View = value; }
    }

    #endregion Public Properties

    #region Public Methods

    /// <summary>
    /// Relies on SmallImageList being set, which LoadDocuments ensures. A new row gets one empty
    /// subitem per column on top of the item's own first subitem, so indexes 0 and 1 exist once the
    /// two default columns are added.
    /// </summary>
    public void UpdateDocumentItem(IDocument document)
    {
      string key;
      Guid id;
      ListViewItem item;

      id = document.Id;
      key = id.ToString();

      if (this.Items.ContainsKey(key))
      {
        item = this.Items[key];
      }
      else
      {
        item = new ListViewItem
        {
          Name = key,
          ImageKey = key,
          Tag = document
        };

        for (int i = 0; i < this.Columns.Count; i++)
        {
          item.SubItems.Add(string.Empty);
        }

        this.Items.Add(item);
      }

      // The icon is cached once per key; a later change to the document's icon does not replace
      // it.
      if (!this.SmallImageList.Images.ContainsKey(key) && document.Icon != null)
      {
        this.SmallImageList.Images.Add(key, document.Icon.ToSmallBitmap());
      }

      item.SubItems[0].Text = document.Caption;

      string path;

      path = document.FullPath;
      // For example, a full path of "docs/a.txt" shows "docs"; a document with no path shows an
      // empty cell.
      item.SubItems[1].Text = string.IsNullOrEmpty(path) ? string.Empty : Path.GetDirectoryName(path);
    }

    public void LoadDocuments(IEnumerable<IDocument> range)
    {
      // Columns and images must exist before UpdateDocumentItem writes subitems and icons.
      this.InitializeColumns();
      this.InitializeImages();
      this.BeginUpdate();
      // Clearing rows leaves cached icons in the image list, so reloaded documents reuse them.
      this.Items.Clear();

      foreach (IDocument document in range)
      {
        this.UpdateDocumentItem(document);
      }

      this.EndUpdate();
    }

    public void RemoveDocumentItem(IDocument document)
    {
      Guid id;
      string key;

      id = document.Id;
      key = id.ToString();

      // Unknown documents are ignored, and the cached icon stays in the image list.
      if (this.Items.ContainsKey(key))
      {
        this.Items.RemoveByKey(key);
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this._isImagesListInitialized)
      {
        ImageList imageList;

        imageList = this.SmallImageList;

        // The list is detached before its images are disposed, so the control no longer draws from
        // it.
        this.SmallImageList = null;

        if (imageList != null)
        {
          foreach (Image image in imageList.Images)
          {
            image.Dispose();
          }

          imageList.Dispose();
        }
      }

      base.Dispose(disposing);
    }

    private void InitializeColumns()
    {
      // Runs only while there are no columns, so repeated loads keep any user sizing and sort.
      if (this.Columns.Count == 0)
      {
        this.Columns.Add(new ColumnHeader
        {
          Text = "Name",
          Tag = "Name",
          Width = 180
        });
        this.Columns.Add(new ColumnHeader
        {
          Text = "FileName",
          Tag = "FileName",
          Width = 360
        });

        this.ColumnSorter.SortColumn = 0;
        this.ColumnSorter.SortOrder = SortOrder.Ascending;
      }
    }

    private void InitializeImages()
    {
      ImageList list;

      list = this.SmallImageList;

      if (list == null)
      {
        this._isImagesListInitialized = true;

        this.SmallImageList = new ImageList
        {
          ColorDepth = ColorDepth.Depth32Bit,
          ImageSize = SystemInformation.SmallIconSize
        };
      }
    }

    #endregion Public Methods
  }
}
