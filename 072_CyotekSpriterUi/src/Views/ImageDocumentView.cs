/*
 * Shows the sprite sheet built from the current project in a zoomable, pannable image box, with a
 * link label over it that runs the add-image-file command when clicked. On initialize it registers
 * the actual size, size-to-fit and zoom commands, all bound to the image box, and inserts them
 * into the main toolbar and the View menu. A reload binds the box to the project, subscribes to
 * layout updates and refreshes. A refresh rebuilds the image only while the view is active;
 * otherwise it marks an update as pending. Project property changes show or hide the label.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Windows.Forms.Commands;
using Cyotek.ExceptionHandler;
using Cyotek.Spriter.ApplicationServices;
using Cyotek.Spriter.Ui.Commands;
using Cyotek.Spriter.Ui.Properties;
using Cyotek.Windows.Forms;

namespace Cyotek.Spriter.Ui.Views
{
  public class ImageDocumentView : SpriterViewInterfaceBase
  {
    #region Fields

    private IContainer _container;

    private SpriteImageBox _image;

    private Cyotek.Windows.Forms.LinkLabel _infoLabel;

    #endregion Fields

    #region Constructors

    public ImageDocumentView()
    {
      this.InitializeComponent();
    }

    #endregion Constructors

    #region Methods

    /// <summary>
    /// Releases the unmanaged resources used by the Windows Forms control and optionally releases the managed resources.
    /// </summary>
    /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
    protected override void Dispose(Boolean disposing)
    {
      if (disposing)
      {
        if (_container != null)
        {
          _container.Dispose();
        }
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// The base call runs first, so the application that is read through the base class is
    /// available for the toolbar and menu lookups below.
    /// </summary>
    protected override void OnInitialize(IViewer view)
    {
      base.OnInitialize(view);

      ICommandManager commandManager = ServiceManager.Current.CommandManager;
      IToolbar toolbar = base.Application.Toolbars[Resources.ToolbarMain];
      // Each insert below uses this same index. If an insert shifts the existing items along, the
      // last item inserted ends up first, giving size-to-fit, actual size, the zoom combo, then
      // the separator, ahead of the view group.
      Int32 toolbarIndex = toolbar.GetIndexOf(Resources.ToolbarViewGroup);
      IMenu menu = base.Application.MainMenu.MenuItems[Resources.MenuView];
      Int32 menuIndex = menu.GetIndexOf(Resources.MenuViewGroup);
      ICommand actualSizeCommand = commandManager.Add(new ImageBoxActualSizeCommand(_image));
      ICommand sizeToFitCommand = commandManager.Add(new ImageBoxSizeToFitCommand(_image));
      // The cast is needed because InsertComboBox takes an IListCommand, while Add returns a plain
      // ICommand.
      IListCommand zoomCommand = (IListCommand)commandManager.Add(new ImageBoxZoomCommand(_image));

      toolbar.InsertSeparator(toolbarIndex);
      toolbar.InsertComboBox(toolbarIndex, zoomCommand, 75);
      toolbar.InsertButton(toolbarIndex, actualSizeCommand);
      toolbar.InsertButton(toolbarIndex, sizeToFitCommand);

      menu.InsertSeparator(menuIndex);
      menu.InsertMenuItem(menuIndex, actualSizeCommand);
      menu.InsertMenuItem(menuIndex, sizeToFitCommand);
    }

    protected override void OnProjectChanged()
    {
      base.OnProjectChanged();

      if (base.Project != null)
      {
        base.Project.PropertyChanged += this.OnProjectPropertyChanged;
      }

      this.UpdateInfoLabel();
    }

    protected override void OnRefreshRequest()
    {
      if (this.IsActive)
      {
        ISpriterApplication application = this.Application;
        SpriterProjectBuilder builder = application.ProjectBuilder;
        Image image;

        application.StatusText = Resources.StatusText_GeneratingImagePreview;

        // The image is cleared before the rebuild, so a failed build leaves the box empty instead
        // of showing the previous sheet.
        _image.Image = null;

        try
        {
          image = builder.GetSpriteImage();
          _image.Image = image;
        }
        catch (ArgumentException)
        {
          MessageWindow.Show(Resources.BackgroundUpdate_MaximumImageSize,
                             Resources.Caption_WarningDialog,
                             application.ProductName,
                             MessageBoxButtons.OK,
                             MessageBoxIcon.Warning);
        }
        catch (Exception ex)
        {
          ExceptionManager.ProcessUserException(ex, Resources.ExceptionError_Caption, Resources.UnexpectedError_Description);
        }

        // The box is shown even after a failure, because a reload without a project hides it.
        _image.Show();

        application.StatusText = String.Empty;

        // The flag is cleared only after an actual rebuild. When the view is inactive, the else
        // branch sets it to record that a refresh was skipped.
        this.IsUpdatePending = false;
      }
      else
      {
        this.IsUpdatePending = true;
      }
    }

    protected override void OnReloadRequested()
    {
      SpriterProject project = base.Project;

      if (project != null)
      {
        _image.Project = base.Project;
        base.Project.LayoutUpdated += this.OnProjectLayoutUpdated;
        this.OnRefreshRequest();
      }
      else
      {
        _image.Visible = false;
      }

      // The sprite view context menu is attached only when the box has neither a ContextMenu nor a
      // ContextMenuStrip, so an existing menu is never replaced.
      if (_image.ContextMenu == null && _image.ContextMenuStrip == null)
      {
        _image.ContextMenuStrip = (ContextMenuStrip)base.Application.ContextMenus[Resources.ContextMenuSpriteView];
      }

      base.OnReloadRequested();
    }

    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);

      // Centres the label in the view. For example, a 300x300 view and a 217x14 label give a
      // location of (41, 143), the designer value.
      // (Mono scales the base control before this view's own controls exist)
      if (_infoLabel != null)
      {
        _infoLabel.Location = new Point((base.Width - _infoLabel.Width) / 2, (base.Height - _infoLabel.Height) / 2);
      }
    }

    private void InfoLabel_Click(Object sender, EventArgs e)
    {
      ServiceManager.Current.CommandManager[typeof(AddImageFileCommand)].Execute(CommandSource.Other);
    }

    private void OnProjectLayoutUpdated(Object sender, EventArgs e)
    {
      this.OnRefreshRequest();
    }

    private void OnProjectPropertyChanged(Object sender, PropertyChangedEventArgs e)
    {
      this.UpdateInfoLabel();
    }

    private void ShowEffectProperties(Object sender, EffectEventArgs e)
    {
      ProjectHelpers.ShowPropertiesDialog(e.Effect);
    }

    private void ShowImageProperties(Object sender, SpriteImageEventArgs e)
    {
      ProjectHelpers.ShowPropertiesDialog(e.Image, this.Project);
    }

    /// <summary>
    /// The label shows only when a project exists and cannot be exported. With a null project it is
    /// hidden.
    /// </summary>
    private void UpdateInfoLabel()
    {
      _infoLabel.Visible = base.Project != null && !base.Project.CanExport;
    }

    #endregion Methods

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this._image = new SpriteImageBox();
      this._infoLabel = new Cyotek.Windows.Forms.LinkLabel();
      this.SuspendLayout();
      // 
      // _image
      // 
      this._image.BackColor = System.Drawing.SystemColors.InactiveCaption;
      this._image.Dock = System.Windows.Forms.DockStyle.Fill;
      this._image.GridDisplayMode = Cyotek.Windows.Forms.ImageBoxGridDisplayMode.Image;
      this._image.ImageBorderStyle = Cyotek.Windows.Forms.ImageBoxBorderStyle.FixedSingleGlowShadow;
      this._image.Location = new System.Drawing.Point(0, 0);
      this._image.Name = "_image";
      this._image.PanMode = Cyotek.Windows.Forms.ImageBoxPanMode.Middle;
      this._image.SelectionMode = Cyotek.Windows.Forms.ImageBoxSelectionMode.Rectangle;
      this._image.ShowIndexes = false;
      this._image.ShowNames = false;
      this._image.Size = new System.Drawing.Size(300, 300);
      this._image.TabIndex = 1;
      this._image.EffectDblClick += new EventHandler<EffectEventArgs>(this.ShowEffectProperties);
      this._image.ImageDoubleClick += new EventHandler<SpriteImageEventArgs>(this.ShowImageProperties);
      // 
      // _infoLabel
      // 
      this._infoLabel.BackColor = System.Drawing.SystemColors.InactiveCaption;
      this._infoLabel.Location = new System.Drawing.Point(41, 143);
      this._infoLabel.Name = "_infoLabel";
      this._infoLabel.Size = new System.Drawing.Size(217, 14);
      this._infoLabel.TabIndex = 2;
      this._infoLabel.Text = Resources.ImageDocument_InformationLabel;
      this._infoLabel.Click += new System.EventHandler(this.InfoLabel_Click);
      // 
      // ImageDocumentView
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this._infoLabel);
      this.Controls.Add(this._image);
      this.Name = "ImageDocumentView";
      this.Size = new System.Drawing.Size(300, 300);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion Component Designer generated code
  }
}
