/*
 * Lists the project's images in a checkable list and shows a preview of the selected image below
 * it. Changes to list selection are mirrored into the application's shared SelectedImages
 * collection. A timer delays the preview, so it loads once the selection settles. The list is
 * bound again when the project changes or a reload is requested.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Windows.Forms;
using Cyotek.Drawing;
using Cyotek.ExceptionHandler;
using Cyotek.Spriter.ApplicationServices;

namespace Cyotek.Spriter.Ui.Views
{
  public class FilesListPropertiesView : SpriterViewInterfaceBase
  {
    #region Instance Fields

    /// <summary>
    /// Holds a copy of the previewed image that this view owns. It is disposed before the next
    /// preview replaces it.
    /// </summary>
    private Image _image;

    private IContainer _components;

    private ImagesListView _imagesListView;

    private Cyotek.Windows.Forms.SplitContainer _splitContainer1;

    private ThemedImageBox _previewImage;

    /// <summary>
    /// Tick fires only after the interval passes with no further selection change.
    /// </summary>
    private Timer _previewDelayTimer;

    #endregion Instance Fields

    #region Constructors

    public FilesListPropertiesView()
    {
      this.InitializeComponent();
    }

    #endregion Constructors

    #region Methods

    protected override void OnInitialize(IViewer view)
    {
      base.OnInitialize(view);

      this._imagesListView.SmallImageList = ServiceManager.Current.Application.ApplicationImages;
      this._previewImage.InterpolationMode = ((SpriterAppSettings) ServiceManager.Current.Settings).InterpolationMode;
    }

    protected override void OnProjectChanged()
    {
      base.OnProjectChanged();

      this._imagesListView.Project = this.Project;
      // With no project loaded, the list is disabled.
      this._imagesListView.Enabled = this.Project != null;
    }

    protected override void OnReloadRequested()
    {
      this.OnProjectChanged();
    }

    protected override void OnSettingsChanged()
    {
      base.OnSettingsChanged();
      this._previewImage.InterpolationMode = ((SpriterAppSettings) ServiceManager.Current.Settings).InterpolationMode;
    }

    private void _imagesListView_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
    {
      Guid tag;

      // Stopping and restarting the timer resets its interval. A burst of selection changes
      // therefore produces one preview load.
      this._previewDelayTimer.Stop();
      this._previewDelayTimer.Start();

      tag = (Guid) e.Item.Tag;
      // Items whose Guid is no longer in the project are ignored.
      if (this.Project.Images.ContainsKey(tag))
      {
        SpriteImageCollection selectedImages;
        SpriteImage image;

        selectedImages = this.Application.SelectedImages;
        image = this.Project.Images[tag];

        // SelectedImages is keyed by file name, and the checks prevent duplicate adds and removals
        // of missing keys.
        if (e.IsSelected && !selectedImages.ContainsKey(image.FileName))
          selectedImages.Add(image);
        else if (!e.IsSelected && selectedImages.ContainsKey(image.FileName))
          selectedImages.Remove(image.FileName);

        // Effects are cleared on each selection change of a known image.
        this.Application.SelectedEffects.Clear();
      }
    }

    private void _previewDelayTimer_Tick(object sender, EventArgs e)
    {
      this._previewDelayTimer.Stop();

      // The control is detached before the old image is disposed, so it never draws a disposed
      // image.
      this._previewImage.Image = null;
      if (this._image != null)
      {
        this._image.Dispose();
        this._image = null;
      }

      // Only the first selected item is previewed.
      if (this._imagesListView.SelectedItems.Count != 0)
      {
        SpriteImage image = this._imagesListView.GetImage(this._imagesListView.SelectedItems[0]);
        if (image != null)
        {
          try
          {
            // The original is disposed after it is copied, so the preview holds its own copy.
            using (Image originalImage = image.GetOriginalImage())
            {
              if (originalImage != null)
              {
                this._image = originalImage.Copy();
                this._previewImage.Image = this._image;
              }
            }
          }
          catch (Exception ex)
          {
            // Load failures are reported to the user rather than escaping the timer handler.
            ExceptionManager.ProcessUserException(ex, q.ui(26250), string.Format(q.ui(26342)));
          }
        }
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this._components != null)
        this._components.Dispose();
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this._components = (IContainer) new Container();
      this._imagesListView = new ImagesListView(this._components);
      this._splitContainer1 = new Cyotek.Windows.Forms.SplitContainer();
      this._previewImage = new ThemedImageBox();
      this._previewDelayTimer = new Timer(this._components);
      this._splitContainer1.Panel1.SuspendLayout();
      this._splitContainer1.Panel2.SuspendLayout();
      this._splitContainer1.SuspendLayout();
      this.SuspendLayout();
      this._imagesListView.AllowDrop = true;
      this._imagesListView.CheckBoxes = true;
      this._imagesListView.DisableItemCheckOnDoubleClick = true;
      this._imagesListView.Dock = DockStyle.Fill;
      this._imagesListView.FullRowSelect = true;
      this._imagesListView.Location = new Point(0, 0);
      this._imagesListView.Name = q.ui(26125);
      this._imagesListView.ShowFilterBar = true;
      this._imagesListView.ShowGroups = false;
      this._imagesListView.Size = new Size(391, 251);
      this._imagesListView.TabIndex = 0;
      this._imagesListView.UseCompatibleStateImageBehavior = false;
      this._imagesListView.View = System.Windows.Forms.View.Details;
      this._imagesListView.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(this._imagesListView_ItemSelectionChanged);
      this._splitContainer1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this._splitContainer1.FixedPanel = FixedPanel.Panel2;
      this._splitContainer1.Location = new Point(3, 3);
      this._splitContainer1.Name = q.ui(22958);
      this._splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
      this._splitContainer1.Panel1.Controls.Add((Control) this._imagesListView);
      this._splitContainer1.Panel2.Controls.Add((Control) this._previewImage);
      this._splitContainer1.Size = new Size(391, 425);
      this._splitContainer1.SplitterDistance = 251;
      this._splitContainer1.TabIndex = 1;
      this._splitContainer1.TogglePanel = FixedPanel.Panel2;
      this._previewImage.Dock = DockStyle.Fill;
      this._previewImage.Location = new Point(0, 0);
      this._previewImage.Name = q.ui(22974);
      this._previewImage.Size = new Size(391, 166);
      this._previewImage.TabIndex = 0;
      this._previewDelayTimer.Tick += new EventHandler(this._previewDelayTimer_Tick);
      this.AutoScaleDimensions = new SizeF(6f, 13f);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add((Control) this._splitContainer1);
      this.Name = q.ui(26182);
      this.Size = new Size(397, 431);
      this._splitContainer1.Panel1.ResumeLayout(false);
      this._splitContainer1.Panel2.ResumeLayout(false);
      this._splitContainer1.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #endregion Methods
  }
}
