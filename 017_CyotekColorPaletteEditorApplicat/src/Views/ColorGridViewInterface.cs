/*
 * Shows the current palette as a grid of swatches, with a bottom strip holding a column-count
 * slider and a one-based position box for the selected swatch, and keeps the grid's selection in
 * step with the application's selection. OnReloadRequested moves the palette event subscriptions
 * to the new palette: batch start and end wrap grid updates in BeginUpdate/EndUpdate, and
 * collection changes refresh the position box's range. A grid selection change restarts a short
 * timer, and its tick (or a mouse click) pushes the index and color to the application. Index
 * changes made through the application flow back into the grid. SetColumns applies the column
 * layout from settings at initialization, on each settings change and, in manual mode, on resize.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ColorPaletteEditor.ApplicationServices.Commands;
using Cyotek.ColorPaletteEditor.Windows.Forms;
using Cyotek.Drawing;
using Cyotek.Windows.Forms;
using KeyEventArgs = System.Windows.Forms.KeyEventArgs;

namespace Cyotek.ColorPaletteEditor.ApplicationServices.Views {
    #region  Classes
    public class ColorGridViewInterface : ColorViewInterfaceBase, ITransactionalView {
        #region  Instance Fields
        /// <summary>
        /// Palette whose events are currently subscribed, kept separately so the next reload
        /// detaches from exactly this instance even after this.Palette has changed.
        /// </summary>
        private      ColorPalette       _palette;
        private      IContainer         _components;
        private      PeColorGrid        _colorGrid;
        /// <summary>
        /// Delays publishing a selection change; the 50 ms interval is set in InitializeComponent,
        /// and UpdateSelectedColor stops it so each tick publishes once.
        /// </summary>
        private      Timer             _swatchTimer;
        /// <summary>
        /// One-based position of the selected swatch; editing it selects that swatch in the grid.
        /// </summary>
        private IntegerUpDown _columnValueDisplay;
        /// <summary>
        /// Sets the manual column count, with a designer range of 1 to 32, and is enabled only in
        /// manual grid mode.
        /// </summary>
        private      Slider             _inspector;
        #endregion
        #region  Constructors
        public ColorGridViewInterface() {
            this.InitializeComponent();
        }
        #endregion
        #region  Interface Members
        #region  ITransactionalView Members
        /// <summary>
        /// Called from Palette_BatchStarting and paired with EndTransaction from
        /// Palette_BatchCompleted, so the grid redraws once per batch.
        /// </summary>
        public void BeginTransaction() {
            _colorGrid.BeginUpdate();
        }
        public void EndTransaction() {
            _colorGrid.EndUpdate();
        }
        #endregion
        #endregion
        #region  Methods
        protected override Color GetSelectedColor() {
            // A SelectedIndex of -1 means nothing is selected, so Color.Empty is returned instead
            // of indexing Colors.
            return _colorGrid.SelectedIndex == -1 ? Color.Empty : _colorGrid.Colors[_colorGrid.SelectedIndex].ToColor();
        }
        protected override int GetSelectedColorIndex() {
            return _colorGrid.SelectedIndex;
        }
        protected override void OnInitialize(IViewer view) {
            base.OnInitialize(view);
            // Index changes made through the application are mirrored into the grid; SetColumns
            // does nothing while Settings is null.
            Application.SelectedColorIndexChanged += this.Application_SelectedColorIndexChanged;
            this.SetColumns();
        }
        protected override void OnReloadRequested() {
            // Every handler is removed from the previous palette before any is added to the new
            // one; without this, the old palette would keep driving this grid, and reloading the
            // same palette would subscribe twice.
            if (_palette != null) {
                _palette.PropertyChanged -= this.palette_PropertyChanged;
                _palette.BatchCompleted -= this.Palette_BatchCompleted;
                _palette.Palette.ItemInserted -= this.PaletteCollection_CollectionChanged;
                _palette.BatchStarting -= this.Palette_BatchStarting;
                _palette.Palette.ItemRemoved -= this.PaletteCollection_CollectionChanged;
                // ItemInserted, ItemRemoved, CollectionChanged and ItemsCleared share one handler,
                // which only recalculates the position box's range.
                _palette.Palette.CollectionChanged -= this.PaletteCollection_CollectionChanged;
                _palette.Palette.ItemsCleared -= this.PaletteCollection_CollectionChanged;
            }

            ColorPalette palette = this.Palette;

            if (palette != null) {
                _colorGrid.ColorPalette = palette;
                palette.BatchStarting += this.Palette_BatchStarting;
                palette.Palette.ItemRemoved += this.PaletteCollection_CollectionChanged;
                palette.PropertyChanged += this.palette_PropertyChanged;
                palette.Palette.CollectionChanged += this.PaletteCollection_CollectionChanged;
                palette.BatchCompleted += this.Palette_BatchCompleted;
                palette.Palette.ItemInserted += this.PaletteCollection_CollectionChanged;
                palette.Palette.ItemsCleared += this.PaletteCollection_CollectionChanged;
            }
            else {
                _colorGrid.ColorPalette = null;
            }

            // Stored after subscribing so the next reload unhooks this instance; UpdateInspector
            // reads this field, so it has to run after the assignment.
            _palette = palette;
            this.UpdateInspector();
            base.OnReloadRequested();
        }
        protected override void OnResize(EventArgs e) {
            base.OnResize(e);
            // Only manual mode recomputes the layout on every resize.
            if (_colorGrid != null && Settings?.GridMode == GridMode.Manual) {
                this.SetColumns();
            }

            if (_inspector != null) {
                // Hides the slider once the right-anchored position box reaches it: with the box
                // at Left 306 and the slider's Right at 103 (3 + 100) it stays visible, and it
                // hides when narrowing brings the box's Left to 103 or less.
                _inspector.Visible = _columnValueDisplay.Left > _inspector.Right;
            }
        }
        protected override void OnSettingsChanged() {
            base.OnSettingsChanged();
            this.SetColumns();
        }
        protected override void OnStartupComplete() {
            base.OnStartupComplete();

            Form form = this.FindForm();

            if (form != null) {
                // KeyPreview lets the form see keys before the focused control, so Alt+arrow
                // navigation works wherever focus is on the form.
                form.KeyPreview = true;
                form.KeyDown += this.HandleShortcutKeys;
            }
        }
        protected override void SetSelectedColorIndex(int index) {
            _colorGrid.SelectedIndex = index;
        }
        private void Application_SelectedColorIndexChanged(object sender, EventArgs e) {
            _colorGrid.SelectedIndex = Application.SelectedColorIndex;
        }
        private void ColorGrid_SelectedIndexChanged(object sender, EventArgs e) {
            // Each change restarts the countdown, so a run of quick arrow-key moves is published
            // once, after the selection settles.
            _swatchTimer.Restart();
        }
        private void ColorGrid_KeyUp(object sender, KeyEventArgs e) {
            // The context menu opens at the selected cell's location and only when a swatch is
            // selected.
            if (e.KeyData.IsContextMenuHotKey() && _colorGrid.SelectedIndex != -1) {
                ServiceManager.Current.Application.ContextMenus["ColorGridContextMenu"].Show(this, _colorGrid.GetCellLocation(_colorGrid.SelectedIndex));
            }
        }
        private void ColorGrid_MouseClick(object sender, MouseEventArgs e) {
            if (_colorGrid.SelectedIndex != -1) {
                // A click publishes the selection at once instead of waiting for the timer.
                this.UpdateSelectedColor();

                if (e.Button == MouseButtons.Right) {
                    ServiceManager.Current.Application.ContextMenus["ColorGridContextMenu"].Show(this, e.Location);
                }
                else if (e.Button == MouseButtons.Left && Control.ModifierKeys == Keys.Control) {
                    ServiceManager.Current.CommandManager[typeof(CopyColorCommand)].Execute(CommandSource.Keyboard);
                }
            }
        }
        private void HandleShortcutKeys(object sender, KeyEventArgs e) {
            Keys key = e.KeyData;
            // Masking Alt off leaves the bare key, so Alt+Up calls Navigate(0, -1), while
            // Alt+Shift+Up matches no case.
            if ((key & Keys.Alt) != 0) {
                switch (key & ~Keys.Alt) {
                    case Keys.Left:
                        _colorGrid.Navigate(-1, 0);
                        e.Handled = true;
                        break;
                    case Keys.Up:
                        _colorGrid.Navigate(0, -1);
                        e.Handled = true;
                        break;
                    case Keys.Right:
                        _colorGrid.Navigate(1, 0);
                        e.Handled = true;
                        break;
                    case Keys.Down:
                        _colorGrid.Navigate(0, 1);
                        e.Handled = true;
                        break;
                }
            }
            else if (_colorGrid.Focused && key == Keys.Insert) {
                ServiceManager.Current.CommandManager[typeof(AddSwatchCommand)].Execute(CommandSource.Keyboard);
                e.Handled = true;
            }

            // Any shortcut handled here also brings this view forward if it is not active.
            if (e.Handled) {
                if (!Application.IsViewActive("ColorGridView")) {
                    Application.ActivateView("ColorGridView");
                }
            }
        }
        private void Columns_ValueChanged(object sender, EventArgs e) {
            // Slider moves change the grid only in manual mode.
            if (Settings.GridMode == GridMode.Manual) {
                _colorGrid.Columns = _inspector.Value;
            }
        }
        private void ColumnValue_ValueChanged(object sender, EventArgs e) {
            int column = _columnValueDisplay.Value;

            // The box is one-based, so 3 selects index 2; values outside 1 to TotalItems are
            // ignored.
            if (column.Between(1, _colorGrid.TotalItems)) {
                _colorGrid.SelectedIndex = column - 1;
            }
        }
        private void Palette_BatchCompleted(object sender, EventArgs e) {
            this.EndTransaction();
        }
        private void Palette_BatchStarting(object sender, EventArgs e) {
            this.BeginTransaction();
        }
        private void palette_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            // Only a replacement of the whole Palette property rebinds the grid's colors; other
            // property changes are ignored.
            if (string.Equals(e.PropertyName, "Palette", StringComparison.OrdinalIgnoreCase)) {
                _colorGrid.Colors = this.Palette.Palette;
            }
        }
        private void PaletteCollection_CollectionChanged(object sender, CollectionChangedEventArgs<ColorEntry> e) {
            this.UpdateInspector();
        }
        private void SetColumns() {
            IPaletteEditorSettings settings = Settings;

            if (settings != null) {
                if (_colorGrid != null) {
                    PeColorGrid.SetupColorGrid(_colorGrid, settings);
                    // InnerMargin is forced to empty after SetupColorGrid applies the settings.
                    _colorGrid.InnerMargin = Size.Empty;
                }

                if (_inspector != null) {
                    // The slider mirrors the configured column count and accepts input only in
                    // manual mode.
                    _inspector.Value = settings.GridColumns;
                    _inspector.Enabled = settings.GridMode == GridMode.Manual;
                }
            }
        }
        private void SwatchTimer_Tick(object sender, EventArgs e) {
            this.UpdateSelectedColor();
        }
        private void UpdateSelectedColor() {
            // Stopping first cancels a pending tick when a click publishes directly, so the same
            // selection is not pushed twice.
            _swatchTimer.Stop();

            IPaletteEditorApplication application = Application;
            int selectedIndex = _colorGrid.SelectedIndex;

            application.SelectedColorIndex = selectedIndex;
            // No selection (-1) publishes Rgba8Color.Empty instead of indexing the palette.
            application.SelectedColor = selectedIndex != -1 ? this.Palette[selectedIndex] : Rgba8Color.Empty;

            // Adds one to convert to the box's one-based position; with no selection this is 0.
            _columnValueDisplay.SetValue(_colorGrid.SelectedIndex + 1);
        }
        private void UpdateInspector() {
            if (_palette != null) {
                _columnValueDisplay.Maximum = _palette.Count;
                // A palette of 12 colors gives a range of 1 to 12; an empty palette gives 0 to 0,
                // so the box can show 0.
                _columnValueDisplay.Minimum = _columnValueDisplay.Maximum > 0 ? 1 : 0;
            }
        }
        #endregion
        #region  Designer
        /// <summary>
        /// The components container owns the swatch timer, so disposing it releases the timer.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (_components != null) {
                    _components.Dispose();
                }
            }

            base.Dispose(disposing);
        }
        /// <summary>
        /// Lays out the grid filling the control, above a bottom panel that holds a separator line,
        /// the slider and the position box.
        /// </summary>
        private void InitializeComponent() {
            this._components = new System.ComponentModel.Container();
            this._colorGrid = new PeColorGrid();
            this._swatchTimer = new System.Windows.Forms.Timer(this._components);
            this._columnValueDisplay = new IntegerUpDown();
            this._inspector = new Slider();
            System.Windows.Forms.Panel panel1 = new System.Windows.Forms.Panel();
            Line line1 = new Line();
            ((System.ComponentModel.ISupportInitialize)this._columnValueDisplay).BeginInit();
            panel1.SuspendLayout();
            base.SuspendLayout();

            // 
            // _colorGrid
            // 
            this._colorGrid.AllowDrag = true;
            this._colorGrid.AllowDrop = true;
            this._colorGrid.CompareColors = null;
            this._colorGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._colorGrid.Location = new System.Drawing.Point(0, 0);
            this._colorGrid.Name = "_colorGrid";
            this._colorGrid.Size = new System.Drawing.Size(359, 328);
            this._colorGrid.TabIndex = 1;

            this._colorGrid.SelectedIndexChanged += this.ColorGrid_SelectedIndexChanged;
            this._colorGrid.KeyUp += this.ColorGrid_KeyUp;
            this._colorGrid.MouseClick += this.ColorGrid_MouseClick;

            // 
            // _swatchTimer
            // 
            this._swatchTimer.Interval = 50;
            this._swatchTimer.Tick += this.SwatchTimer_Tick;

            // 
            // _columnValueDisplay
            // 
            this._columnValueDisplay.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this._columnValueDisplay.Location = new System.Drawing.Point(306, 9);
            this._columnValueDisplay.Minimum = 1;
            this._columnValueDisplay.Name = "_columnValueDisplay";
            this._columnValueDisplay.Size = new System.Drawing.Size(50, 20);
            this._columnValueDisplay.TabIndex = 3;
            this._columnValueDisplay.Value = 1;

            this._columnValueDisplay.ValueChanged += this.ColumnValue_ValueChanged;

            // 
            // _inspector
            // 
            this._inspector.Location = new System.Drawing.Point(3, 9);
            this._inspector.Maximum = 32;
            this._inspector.Minimum = 1;
            this._inspector.Name = "_inspector";
            this._inspector.Size = new System.Drawing.Size(100, 14);
            this._inspector.TabIndex = 2;
            this._inspector.Value = 8;

            this._inspector.ValueChanged += this.Columns_ValueChanged;

            // 
            // panel1
            // 
            panel1.Controls.Add(line1);
            panel1.Controls.Add(this._columnValueDisplay);
            panel1.Controls.Add(this._inspector);
            panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            panel1.Location = new System.Drawing.Point(0, 328);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(359, 32);
            panel1.TabIndex = 2;

            // 
            // line1
            // 
            line1.Dock = System.Windows.Forms.DockStyle.Top;
            line1.Location = new System.Drawing.Point(0, 0);
            line1.Name = "line1";
            line1.Size = new System.Drawing.Size(359, 3);

            // 
            // ColorGridViewInterface
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._colorGrid);
            this.Controls.Add(panel1);
            this.Name = "ColorGridViewInterface";
            this.Size = new System.Drawing.Size(359, 360);

            panel1.ResumeLayout(false);
            ((ISupportInitialize)this._columnValueDisplay).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
    #endregion
}
