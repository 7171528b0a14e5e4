using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.Collections;
using Cyotek.Drawing;
using Cyotek.Spriter.ApplicationServices;
using Cyotek.Spriter.Ui.Commands;

namespace Cyotek.Spriter.Ui
{
  /// <summary>
  /// <para>
  /// Glue to link the UI for a standard ListView and SpriterProject class, enabling 2 way updates.
  /// </para>
  /// </summary>
  /// <seealso cref="Cyotek.Windows.Forms.ListView" />
  /// <seealso cref="Cyotek.ApplicationServices.IActionProcessor" />
  /// <remarks>
  /// <para>
  /// As this control is largely UI linked to another piece of UI, you can't really use this to do much on it's own, so I
  /// haven't gone overboard commenting and fully documenting it, preferring instead to invest my time in other things that
  /// are probably more useful.
  /// </para>
  /// </remarks>
  public class ImagesListView : Cyotek.Windows.Forms.ListView, IActionProcessor
  {
    #region Fields

    private SpriterProject _project;

    private bool _updating;

    private IContainer _components;

    private ColumnHeader _colFile;

    private ColumnHeader _colFolder;

    private ColumnHeader _colClassName;

    private ColumnHeader _colIncluded;

    private ColumnHeader _colIncludeDerivedImages;

    private ColumnHeader _colLocked;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ImagesListView"/> class.
    /// </summary>
    public ImagesListView()
    {
      this.InitializeComponent();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ImagesListView"/> class using a container.
    /// </summary>
    /// <param name="container">The container.</param>
    public ImagesListView(IContainer container)
    {
      container.Add(this);

      this.InitializeComponent();
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the project.
    /// </summary>
    /// <value>The project.</value>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public SpriterProject Project
    {
      get => _project;
      set
      {
        if (_project != value)
        {
          ISpriterApplication application;

          application = (ISpriterApplication)ServiceManager.Current.Application;

          // Handlers are detached from the old project before the field changes, so its events
          // stop updating this list.
          if (_project != null)
          {
            _project.Images.CollectionChanged -= this.ImageCollectionChangedHandler;
            application.SelectedImages.CollectionChanged -= this.SelectedImagesCollectionChangedHandler;
            _project.Images.PropertyChanged -= this.PropertyChangedHandler;
          }

          _project = value;

          // The list is rebuilt before the new handlers are attached, so loading does not react to
          // its own events.
          this.LoadImages();

          if (_project != null)
          {
            // A context menu assigned by the host is kept. The shared menu is only used when none
            // is set.
            if (this.ContextMenuStrip == null && this.ContextMenu == null)
            {
              this.ContextMenuStrip = (ContextMenuStrip)ServiceManager.Current.Application.ContextMenus[Resources.ProjectTreeViewContextMenuKey];
            }

            _project.Images.CollectionChanged += this.ImageCollectionChangedHandler;
            _project.Images.PropertyChanged += this.PropertyChangedHandler;
            // SelectedImages belongs to the application rather than the project, but it is
            // attached and detached together with the project handlers.
            application.SelectedImages.CollectionChanged += this.SelectedImagesCollectionChangedHandler;

          }
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is updating a related control.
    /// </summary>
    protected bool IsUpdating
    {
      get => _updating;
      set => _updating = value;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Gets the image represented by the specified item.
    /// </summary>
    /// <param name="item">The list view item.</param>
    /// <returns>The associated image or null if none exists.</returns>
    /// <remarks>
    /// The implementation in this control by default doesn't hold a direct relation between a list view
    /// item and it's associated image object. Instead, the tag field is used to store the id of the image,
    /// which must then be looked up in the project
    /// </remarks>
    public virtual SpriteImage GetImage(ListViewItem item)
    {
      // Tag must hold the image's Guid; the cast throws if Tag is null.
      return this.Project.Images[(Guid)item.Tag];
    }

    /// <summary>
    /// Gets the list view item associated with the specified image.
    /// </summary>
    /// <param name="image">The image.</param>
    /// <returns>The associated list view item, or null if none exists.</returns>
    public virtual ListViewItem GetListViewItem(SpriteImage image)
    {
      return this.Items.Cast<ListViewItem>().FirstOrDefault(i => (Guid)i.Tag == image.Id);
    }

    /// <summary>
    /// Handles changes to the image collection of the project.
    /// </summary>
    protected virtual void ImageCollectionChangedHandler(object sender, ObservableCollectionChangedEventArgs<SpriteImage> e)
    {
      ListViewItem item;

      switch (e.ChangeType)
      {
        case ChangeType.Added:
          this.LoadImage(e.Item);
          break;
        case ChangeType.Removed:
          item = this.GetListViewItem(e.Item);
          if (item != null)
          {
            this.Items.Remove(item);
          }

          break;
        case ChangeType.Cleared:
          this.Items.Clear();
          break;
      }
    }

    /// <summary>
    /// Loads the image.
    /// </summary>
    /// <param name="image">The image.</param>
    protected virtual void LoadImage(SpriteImage image)
    {
      // LoadImage does nothing while IsUpdating is set, which stops nested reloads from change
      // notifications raised during an update.
      bool isUpdating;

      isUpdating = this.IsUpdating;

      if (!isUpdating)
      {
        ListViewItem item;
        FileInfo fileInfo;
        string key;
        Guid id;

        this.ClearFilters();

        id = image.Id;
        key = id.ToString();
        this.IsUpdating = true;

        // Only the file and directory names are read from FileInfo, so this does not require the
        // file to exist.
        fileInfo = new FileInfo(image.FileName);

        if (this.Items.ContainsKey(key))
        {
          item = this.Items[key];
        }
        else
        {
          item = new ListViewItem();

          // create placeholder
          for (int i = 1; i < this.Columns.Count; i++)
          {
            item.SubItems.Add(string.Empty);
          }

          // Inserting at an index equal to Items.Count appends, so only a larger index falls back
          // to Add.
          int index = this.Project.Images.IndexOf(image);

          if (index > this.Items.Count)
          {
            this.Items.Add(item);
          }
          else
          {
            this.Items.Insert(index, item);
          }
        }

        item.Tag = image.Id;

        // Sub item indices follow the column order set in InitializeComponent: 1 folder, 2 class
        // name, 3 included, 4 derived images, 5 locked. Reordering the columns means changing
        // these indices.
        item.SubItems[4].Text = TranslationProvider.TranslateYesNo(image.IncludeDerivedImages);
        item.SubItems[3].Text = TranslationProvider.TranslateYesNo(image.IsIncluded);
        item.SubItems[5].Text = TranslationProvider.TranslateYesNo(image.IsLocked);
        item.Name = key;
        // IsUpdating is still true here, so the ItemChecked raised by this assignment is ignored
        // by OnItemChecked. Without that guard the value would be written straight back to the
        // image.
        item.Checked = image.IsIncluded;
        item.SubItems[2].Text = image.ClassName;
        item.Text = fileInfo.Name;
        item.SubItems[1].Text = fileInfo.DirectoryName;

        // Excluded images are greyed out whether or not the file is valid. Only included images
        // are checked with FreeImage.
        if (!image.IsIncluded)
        {
          item.ForeColor = SystemColors.GrayText;
          item.ImageKey = Resources.ImageKeyImageExcluded;
        }
        else if (FreeImage.IsValidImage(image.FileName))
        {
          item.ImageKey = Resources.ImageKeyImage;
          item.ForeColor = this.ForeColor;
        }
        else
        {
          item.ForeColor = SystemColors.GrayText;
          item.ImageKey = Resources.ImageKeyImageError;
        }

        this.IsUpdating = false;
      }
    }

    /// <summary>
    /// Loads all the images.
    /// </summary>
    protected virtual void LoadImages()
    {
      // BeginUpdate and EndUpdate batch the rebuild into a single redraw.
      this.BeginUpdate();
      this.Items.Clear();
      this.Groups.Clear();

      if (this.Project != null)
      {
        // The groups are recreated for each non-null project, and the list is left empty when
        // there is no project.
        this.Groups.Add(Resources.ImageFilterAll, Resources.ImageFilterAll);
        this.Groups.Add(Resources.ImageProcessingModeResize, Resources.ImageProcessingModeResize);
        this.Groups.Add(Resources.ImageFilterUpdateRequired, Resources.ImageFilterUpdateRequired);

        foreach (SpriteImage image in this.Project.Images)
        {
          this.LoadImage(image);
        }
      }

      this.EndUpdate();
    }

    /// <summary>
    /// Reorders the images when an item of this control is dropped onto it.
    /// </summary>
    /// <param name="e">A <see cref="T:System.Windows.Forms.DragEventArgs" />.</param>
    protected override void OnDragDrop(DragEventArgs e)
    {
      if (e.Data.GetDataPresent(typeof(ListViewItem)))
      {
        // Only items dragged from this same list are reordered. Other drag data falls through to
        // the base handler.
        if (((ListViewItem)e.Data.GetData(typeof(ListViewItem))).ListView == this)
        {
          if (this.InsertionMark.Index != -1)
          {
            ListViewItem dragged = (ListViewItem)e.Data.GetData(typeof(ListViewItem));
            int insertIndex = this.InsertionMark.Index;
            // Removing the image first shifts every later index down by one, so the adjustment
            // below compensates for that. For example, dragging item 1 to after item 3 gives
            // insertIndex 4, lowered to 3. After the removal, the old item 3 sits at 2, so
            // inserting at 3 lands the image directly after it.
            SpriteImage image = this.Project.Images[(Guid)dragged.Tag];

            if (this.InsertionMark.AppearsAfterItem)
            {
              insertIndex++;
            }

            // Only drops below the dragged item's own position need lowering. Indices before it
            // are unaffected by the removal.
            if (insertIndex > dragged.Index)
            {
              insertIndex--;
            }

            this.Project.Images.Remove(image);
            this.Project.Images.Insert(insertIndex, image);
          }

          // The mark is cleared after every drop from this list, even one made where no insertion
          // point was shown.
          this.InsertionMark.Index = -1;
        }
      }

      base.OnDragDrop(e);
    }

    /// <summary>
    /// Resets the insert mark when the mouse leaves the control.
    /// </summary>
    protected override void OnDragLeave(EventArgs e)
    {
      base.OnDragLeave(e);

      this.InsertionMark.Index = -1;
    }

    /// <summary>
    /// Controls the insertion marker for reordering images.
    /// </summary>
    /// <param name="e">An <see cref="T:System.Windows.Forms.DragEventArgs" />.</param>
    protected override void OnDragOver(DragEventArgs e)
    {
      if (e.Data.GetDataPresent(typeof(ListViewItem)))
      {
        ListView source = ((ListViewItem)e.Data.GetData(typeof(ListViewItem))).ListView;
        ImagesListView target = this;

        if (source == target)
        {
          e.Effect = DragDropEffects.Move;

          int index;
          Point pt;
          Rectangle rect;

          pt = this.PointToClient(new Point(e.X, e.Y));
          // NearestIndex returns -1 when no item is near the point, and assigning -1 hides the
          // mark.
          index = this.InsertionMark.NearestIndex(pt);

          if (index > -1)
          {
            rect = this.GetItemRect(index);

            // The mark goes after the item when the pointer is right of the item's horizontal
            // midpoint.
            this.InsertionMark.AppearsAfterItem = pt.X > rect.Left + (rect.Width / 2);
          }

          this.InsertionMark.Index = index;
        }
        else
        {
          // Drags from another source are refused, so this control accepts only internal
          // reordering.
          e.Effect = DragDropEffects.None;
        }
      }

      base.OnDragOver(e);
    }

    /// <summary>
    /// Raises the <see cref="System.Windows.Forms.Control.ItemActivate" /> event.
    /// </summary>
    /// <param name="e">An <see cref="T:System.EventArgs" /> that contains the event data.</param>
    protected override void OnItemActivate(EventArgs e)
    {
      base.OnItemActivate(e);

      ListViewItem item = this.FocusedItem;

      if (item != null)
      {
        ProjectHelpers.ShowPropertiesDialog(this.GetImage(item), this._project);
      }
    }

    /// <summary>
    /// Raises the <see cref="E:System.Windows.Forms.ListView.ItemChecked" /> event.
    /// </summary>
    /// <param name="e">An <see cref="T:System.Windows.Forms.ItemCheckedEventArgs" /> that contains the event data.</param>
    protected override void OnItemChecked(ItemCheckedEventArgs e)
    {
      // check is also called during filtering, but we need to
      // ignore those operations
      if (!this.IsProcessingFilter && !this.IsUpdating && this.Project != null)

      {
        // GetImage casts Tag to Guid, so items without a Tag are skipped before calling it.
        if (e.Item.Tag != null)
        {
          SpriteImage image = this.GetImage(e.Item);
          if (image != null)
          {
            // Only a check made while the control has focus is pushed to the image. Programmatic
            // check changes, such as those made during filtering, leave IsIncluded alone.
            if (this.Focused)
            {
              image.IsIncluded = e.Item.Checked;
            }
          }
        }
      }

      base.OnItemChecked(e);
    }

    /// <summary>
    /// Raises the <see cref="E:System.Windows.Forms.ListView.ItemDrag" /> event.
    /// </summary>
    /// <param name="e">An <see cref="T:System.Windows.Forms.ItemDragEventArgs" /> that contains the event data.</param>
    protected override void OnItemDrag(ItemDragEventArgs e)
    {
      base.OnItemDrag(e);

      // The ListViewItem itself is the drag data, which OnDragOver and OnDragDrop check for by
      // type.
      this.DoDragDrop(e.Item, DragDropEffects.Move);
    }

    /// <summary>
    /// Handles changes to the selected images of the application.
    /// </summary>
    protected virtual void SelectedImagesCollectionChangedHandler(object sender, ObservableCollectionChangedEventArgs<SpriteImage> e)
    {
      ListViewItem item;

      switch (e.ChangeType)
      {
        case ChangeType.Added:
        case ChangeType.Removed:
          item = this.GetListViewItem(e.Item);
          if (item != null)
          {
            // An Added change selects the matching item and a Removed change deselects it. Images
            // without an item in this list are ignored.
            item.Selected = e.ChangeType == ChangeType.Added;
            item.EnsureVisible();
          }
          break;
        case ChangeType.Cleared:
          this.SelectedItems.Clear();
          break;
      }
    }

    private void PropertyChangedHandler(object sender, PropertyChangedEventArgs e)
    {
      if (this.Project != null && !string.IsNullOrEmpty(e.PropertyName) && e.PropertyName.Contains('.'))
      {
        // The text after the last dot in the property name is taken as an image index; for example
        // "Images.2" reloads image 2. Convert.ToInt32 throws if that text is not numeric.
        int index = Convert.ToInt32(e.PropertyName.Substring(e.PropertyName.LastIndexOf('.') + 1));

        // Out of range indices are ignored, so a notification for an image that is already gone
        // does nothing.
        if (index >= 0 && index < this.Project.Images.Count)
        {
          this.LoadImage(this.Project.Images[index]);
        }
      }
    }

    #region IActionProcessor Support

    bool IActionProcessor.Execute(ApplicationAction action)
    {
      bool handled = false;

      switch (action)
      {
        case ApplicationAction.Copy:
        case ApplicationAction.Cut:
          StringCollection files;

          files = new StringCollection();

          foreach (ListViewItem item in this.SelectedItems)
          {
            SpriteImage image;

            image = this.GetImage(item);

            // The clipboard receives the source file paths of the selected images as a file drop
            // list.
            files.Add(image.FileName);
          }

          Cyotek.Windows.Forms.ClipboardHelpers.SetFileDropList(files);
          handled = true;
          break;

        case ApplicationAction.Paste:
          // Paste is reported as handled only when the clipboard holds files, which lets other
          // processors deal with other content.
          if (Clipboard.ContainsFileDropList())
          {
            ProjectHelpers.AddImages(this.Project, (Clipboard.GetFileDropList()).Cast<string>().ToArray());
            handled = true;
          }

          break;

        case ApplicationAction.Delete:
          handled = true;
          ServiceManager.Current.CommandManager[typeof(RemoveSelectedImageFilesCommand)].Execute(CommandSource.Delete);
          break;

        case ApplicationAction.SelectAll:
          this.SelectAll();
          handled = true;
          break;

        case ApplicationAction.SelectNone:
          handled = true;
          ((ISpriterApplication)ServiceManager.Current.Application).SelectedImages.Clear();
          break;
      }

      // False tells the caller that this control did not process the action.
      return handled;
    } 

    #endregion

    /// <summary>
    /// Releases the unmanaged resources used by the control and its child controls and optionally releases the managed resources.
    /// </summary>
    /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (_components != null))
      {
        _components.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for view designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this._colFile = new ColumnHeader();
      this._colFolder = new ColumnHeader();
      this._colClassName = new ColumnHeader();
      this._colIncluded = new ColumnHeader();
      this._colIncludeDerivedImages = new ColumnHeader();
      this._colLocked = new ColumnHeader();
      this.SuspendLayout();
      // 
      // _colFile
      // 
      this._colFile.Text = Resources.ListViewFileColumn;
      this._colFile.Width = 180;
      // 
      // _colFolder
      // 
      this._colFolder.Text = Resources.ListViewFolderColumn;
      this._colFolder.Width = 280;
      // 
      // _colClassName
      // 
      this._colClassName.Text = Resources.ListViewClassNameColumn;
      this._colClassName.Width = 180;
      // 
      // _colIncluded
      // 
      this._colIncluded.Text = Resources.GroupBoxName;
      // 
      // _colIncludeDerivedImages
      // 
      this._colIncludeDerivedImages.Text = Resources.ListViewIncludeDerivedImagesColumn;
      // 
      // _colLocked
      // 
      this._colLocked.Text = Resources.ListViewLockedColumn;
      // 
      // ImagesListView
      // 
      this.Columns.AddRange(new ColumnHeader[] { this._colFile, this._colFolder, this._colClassName, this._colIncluded, this._colIncludeDerivedImages, this._colLocked });
      this.ShowFilterBar = true;
      this.View = View.Details;
      this.ResumeLayout(false);

    }

    #endregion
  }
}
