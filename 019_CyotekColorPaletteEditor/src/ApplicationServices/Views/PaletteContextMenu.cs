/*
 * Serves as the context menu for a palette color, offering to add the selected color and to copy
 * it as text. The host assigns EditorApplication and SelectedColor before the menu opens. Each
 * opening rebuilds the copy submenu from the settings' format list, with one entry per distinct
 * non-blank format, labelled with the color rendered in that format. Clicking an entry copies its
 * label to the clipboard, and the add entry passes the selected color to the editor application.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Cyotek.ColorPaletteEditor.ApplicationServices.Properties;
using Cyotek.Drawing;
using Cyotek.Windows.Forms;

// ReSharper disable once CheckNamespace
namespace Cyotek.ColorPaletteEditor.ApplicationServices.Views
{
  internal sealed class PaletteContextMenu : ContextMenuStrip
  {
    private ToolStripMenuItem _addColor;

    private IPaletteEditorApplication _application;

    private ToolStripMenuItem _copyAs;

    private ColorEntry _color;

    public PaletteContextMenu()
    {
      this.InitializeComponent();
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IPaletteEditorApplication EditorApplication
    {
      get { return _application; }
      set { _application = value; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ColorEntry SelectedColor
    {
      get { return _color; }
      set { _color = value; }
    }

    /// <summary>
    /// Gets the collection of all items that are currently in the System.Windows.Forms.ContextMenuStrip.
    /// </summary>
    /// <returns>
    /// A <see cref="T:System.Windows.Forms.ToolStripItemCollection"/> that represents the collection of the items contained in the <see cref="T:System.Windows.Forms.ContextMenuStrip"/>.
    /// </returns>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override ToolStripItemCollection Items => base.Items;     

    /// <summary>
    /// Rebuilding here makes the submenu reflect the selected color and settings at the moment the
    /// menu is shown.
    /// </summary>
    protected override void OnOpening(CancelEventArgs e)
    {
      base.OnOpening(e);

      this.UpdateCopyAs();
    }

    private void AddColor_Click(Object sender, EventArgs e)
    {
      // Uses whatever color was last assigned through SelectedColor.
      this.EditorApplication.AddOrInsertColor(_color);
    }

    private void InitializeComponent()
    {
      this._copyAs = new ToolStripMenuItem(Resources.PaletteGridPopup_CopyAsContext);
      this._addColor = new ToolStripMenuItem(Resources.PaletteGridPopup_AddColorContext, null, this.AddColor_Click);

      this.Items.AddRange(new ToolStripItem[]
      {
        this._addColor,
        this._copyAs
      });
    }

    private void CopyColorAs_Click(object sender, EventArgs e)
    {
      // The item's label already holds the formatted color, so the copied text matches what the
      // user saw.
      ClipboardHelpers.CopyText(((ToolStripMenuItem)sender).Text);
    }

    private void UpdateCopyAs()
    {
      ToolStripItemCollection items;

      items = _copyAs.DropDownItems;

      // Handlers are detached before the old items are discarded, so they no longer point back to
      // this menu.
      foreach (ToolStripMenuItem menuItem in items)
      {
        menuItem.Click -= this.CopyColorAs_Click;
      }

      items.Clear();

      // Without a selected color the submenu stays empty and the settings are never read.
      if (_color != null)
      {
        global::System.String[] formats;

        formats = ((IPaletteEditorSettings)(_application.Settings)).CopyColorFormats;

        // A list holding a blank entry and one format twice yields a single item for that format.
        foreach (global::System.String format in formats.Where(f => f != null && f.Trim().Length != 0).Distinct())
        {
          items.Add(new ToolStripMenuItem(_color.ToString(format), null, CopyColorAs_Click));
        }
      }
    }
  }
}
