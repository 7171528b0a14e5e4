/*
 * Shows the current palette as a virtual-mode list box and keeps its selection in step with the
 * application's selected color index. On reload the view subscribes to the palette's batch events,
 * so list updates are suspended between BatchStarting and BatchCompleted. Selection changes
 * restart a short timer whose tick copies the selected index and color back to the application.
 * Mouse clicks apply the selection at once and may open the context menu or run the copy command.
 * Settings changes recompute the row height.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ColorPaletteEditor.ApplicationServices.Commands;
using Cyotek.Windows.Forms;
using KeyEventArgs = System.Windows.Forms.KeyEventArgs;

namespace Cyotek.ColorPaletteEditor.ApplicationServices.Views
{
  public class ColorListViewInterface : ColorViewInterfaceBase, ITransactionalView
  {
    #region Fields

    /// <summary>
    /// Palette whose batch events this view is subscribed to, kept so the handlers can be detached
    /// when a different palette is loaded.
    /// </summary>
    private ColorPalette _palette;
    private IContainer components;
    private PaletteListBox _list;
    private Timer _showToolTipTimer;

    #endregion Fields

    #region Constructors

    public ColorListViewInterface()
    {
      this.InitializeComponent();
    }

    #endregion Constructors

    #region Methods

    public void BeginTransaction()
    {
      _list.StartUpdate();
    }

    public void EndTransaction()
    {
      _list.FinishUpdate();
    }

    protected override Color GetSelectedColor()
    {
      return this.Palette[_list.SelectedIndex].ToColor();
    }

    protected override int GetSelectedColorIndex()
    {
      return _list.SelectedIndex;
    }

    protected override void OnInitialize(IViewer view)
    {
      base.OnInitialize(view);

      this.Application.SelectedColorIndexChanged += this.ApplicationOnSelectedColorIndexChanged;
      _list.Application = this.Application;

      this.UpdateListBox();
    }

    protected override void OnReloadRequested()
    {
      base.OnReloadRequested();

      // Detaching first means a replaced palette no longer starts or finishes update batches on
      // this list.
      if (_palette != null)
      {
        _palette.BatchStarting -= this.Palette_BatchStarting;
        _palette.BatchCompleted -= this.Palette_BatchCompleted;
      }

      ColorPalette old = this.Palette;

      if (old != null)
      {
        old.BatchStarting += this.Palette_BatchStarting;
        old.BatchCompleted += this.Palette_BatchCompleted;
        _list.Palette = old;
        // Re-applies the application's selected index now that the list reflects the new palette's
        // item count.
        this.ApplicationOnSelectedColorIndexChanged(null, EventArgs.Empty);
      }

      _palette = old;
    }

    protected override void OnSettingsChanged()
    {
      base.OnSettingsChanged();

      this.UpdateListBox();
    }

    protected override void SetSelectedColorIndex(int index)
    {
      _list.SelectedIndex = index;
    }

    private void ApplicationOnSelectedColorIndexChanged(object sender, EventArgs e)
    {
      // Only indices inside the list's virtual range are applied; with 16 colors, 0 to 15 are
      // copied, while -1 or 16 leave the list selection unchanged.
      if (this.Application.SelectedColorIndex.Between(0, _list.VirtualCount-1))
      {
        _list.SelectedIndex = this.Application.SelectedColorIndex;
      }
    }

    private void Editor_KeyUp(object sender, KeyEventArgs e)
    {
      if (e.KeyData.IsContextMenuHotKey())
      {
        if (_list.SelectedIndex != -1)
        {
          // The menu opens at the left edge just below the selected item, since a keyboard request
          // has no mouse position.
          Rectangle itemRectangle = _list.GetItemRectangle(_list.SelectedIndex);
          int x = itemRectangle.X;
          int y = itemRectangle.Bottom;

          this.Application.ContextMenus[Constants.ColorListContextMenu].Show(this, x, y);
        }
      }
    }

    private void HandleMouseClick(object sender, MouseEventArgs e)
    {
      int index;

      // Returns -1 when the point is not over an item, so clicks on empty space do nothing.
      index = _list.IndexFromPoint(e.Location);

      if (index != -1)
      {
        _list.SelectedIndex = index;

        // Updates the application's index and color now and cancels the timer that the selection
        // change just restarted.
        this.ShowToolTip();

        if (e.Button == MouseButtons.Right)
        {
          this.Application.ContextMenus[Constants.ColorListContextMenu].Show(this, e.Location);
        }
        else if (e.Button == MouseButtons.Left && Control.ModifierKeys == Keys.Control)
        {
          // The copy command runs only when Control is the sole modifier held.
          ServiceManager.Current.CommandManager[typeof(CopyColorCommand)].Execute(CommandSource.ContextMenu);
        }
      }
    }

    private void List_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Restarting debounces rapid changes, such as a held arrow key; the application is updated
      // only after 50 ms pass without another change.
      _showToolTipTimer.Restart();
    }

    private void UpdateListBox()
    {
      // Rows fit the taller of swatch and font plus 4 pixels; a swatch height of 16 with a
      // 13-pixel font gives 20.
      _list.ItemHeight = Math.Max(this.Settings.SwatchHeight, this.Font.Height) + 4;
    }

    private void Palette_BatchCompleted(object sender, EventArgs e)
    {
      this.EndTransaction();
    }

    private void Palette_BatchStarting(object sender, EventArgs e)
    {
      this.BeginTransaction();
    }

    private void ShowToolTip()
    {
      int index;

      // Stopping here keeps a pending tick from repeating an update that a direct call has already
      // applied.
      _showToolTipTimer.Stop();

      index = _list.SelectedIndex;

      if (index != -1)
      {
        IPaletteEditorApplication app;

        app = this.Application;

        app.SelectedColorIndex = index;
        app.SelectedColor = app.Palette[index];
      }
    }

    private void ShowToolTip_Tick(object sender, EventArgs e)
    {
      this.ShowToolTip();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = new Container();
      this._list = new PaletteListBox();
      this._list.SelectedIndexChanged += this.List_SelectedIndexChanged;
      this._list.KeyUp += this.Editor_KeyUp;
      this._list.MouseUp += this.HandleMouseClick;
      this._showToolTipTimer = new Timer(this.components);
      this.SuspendLayout();
      //
      // _list
      //
      this._list.AllowDrop = true;
      this._list.AllowItemDrag = true;
      this._list.Application = null;
      this._list.Dock = DockStyle.Fill;
      this._list.FormattingEnabled = true;
      this._list.ItemHeight = 17;
      this._list.Location = new System.Drawing.Point(0, 0);
      this._list.Name = "Editor";
      this._list.Size = new System.Drawing.Size(359, 360);
      this._list.TabIndex = 0;
      this._list.VirtualMode = true;
      //
      // _showToolTipTimer
      //
      this._showToolTipTimer.Tick += this.ShowToolTip_Tick;
      this._showToolTipTimer.Interval = 50;
      //
      // ColorListViewInterface
      //
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(this._list);
      this.Name = "ColorListViewInterface";
      this.Size = new Size(359, 360);
      this.ResumeLayout(false);
    }

    #endregion Methods
  }
}
