// A read/edit text viewer with menu, tool and status strips over a RichTextBox (used by LogViewerForm; the
// Cyotek editor library it came from is not in the parts). Written from its callers.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms.Editors
{
  public class TextEditor : UserControl
  {
    #region Fields

    private readonly RichTextBox _editor;

    private readonly FindReplaceAdapter _findReplaceAdapter;

    private readonly MenuStrip _menuStrip;

    /// <summary>
    /// Each pair holds the menu item at index 0 and the toolbar button at index 1; ShowOpen and
    /// ShowRefresh switch both together and report the state of index 0.
    /// </summary>
    private readonly ToolStripItem[] _openItems;

    private readonly ToolStripItem[] _refreshItems;

    private readonly ToolStripStatusLabel _statusLabel;

    private readonly StatusStrip _statusStrip;

    private readonly ToolStrip _toolStrip;

    #endregion

    #region Constructors

    public TextEditor()
    {
      ToolStripMenuItem fileMenu;

      // HideSelection false keeps a found match highlighted after focus leaves the box, and
      // WordWrap false lets long lines scroll sideways instead of breaking.
      _editor = new RichTextBox { Dock = DockStyle.Fill, HideSelection = false, WordWrap = false };
      _findReplaceAdapter = new FindReplaceAdapter(_editor);
      _statusLabel = new ToolStripStatusLabel { Spring = true, TextAlign = System.Drawing.ContentAlignment.MiddleLeft };
      _statusStrip = new StatusStrip();
      _statusStrip.Items.Add(_statusLabel);
      _toolStrip = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden };
      _menuStrip = new MenuStrip();
      fileMenu = new ToolStripMenuItem("&File") { Name = "fileToolStripMenuItem" };
      _openItems = new ToolStripItem[] { new ToolStripMenuItem("&Open...", null, this.OpenClickHandler), new ToolStripButton("Open", null, this.OpenClickHandler) };
      // F5 is bound to the menu item only; the toolbar button has no shortcut of its own.
      _refreshItems = new ToolStripItem[] { new ToolStripMenuItem("&Refresh", null, this.RefreshClickHandler, Keys.F5), new ToolStripButton("Refresh", null, this.RefreshClickHandler) };
      fileMenu.DropDownItems.Add(_openItems[0]);
      fileMenu.DropDownItems.Add(_refreshItems[0]);
      _menuStrip.Items.Add(fileMenu);
      _toolStrip.Items.Add(_openItems[1]);
      _toolStrip.Items.Add(_refreshItems[1]);
      // Both commands start hidden, and a host opts in by setting ShowOpen or ShowRefresh.
      this.ShowOpen = false;
      this.ShowRefresh = false;

      // Controls added later are docked first, so the menu takes the top edge, the tool strip sits
      // below it, the status strip takes the bottom and the filling editor gets the rest; changing
      // this order changes the layout.
      this.Controls.Add(_editor);
      this.Controls.Add(_statusStrip);
      this.Controls.Add(_toolStrip);
      this.Controls.Add(_menuStrip);
    }

    #endregion

    #region Events

    public event EventHandler OpenClicked;

    public event EventHandler RefreshRequest;

    #endregion

    #region Properties

    [Browsable(false)]
    public RichTextBox Editor => _editor;

    [Browsable(false)]
    public FindReplaceAdapter FindReplaceAdapter => _findReplaceAdapter;

    [DefaultValue(null)]
    public string HelpTopic { get; set; }

    [Browsable(false)]
    public MenuStrip MenuStrip => _menuStrip;

    [DefaultValue(false)]
    public bool ReadOnly
    {
      get { return _editor.ReadOnly; }
      set { _editor.ReadOnly = value; }
    }

    [Browsable(false)]
    public string Rtf
    {
      get { return _editor.Rtf; }
      set { _editor.Rtf = value; }
    }

    [DefaultValue(false)]
    public bool ShowOpen
    {
      // Reads Available rather than Visible, so the value reflects the setting even while the
      // control itself is not shown.
      get { return _openItems[0].Available; }
      set { SetAvailable(_openItems, value); }
    }

    [DefaultValue(false)]
    public bool ShowRefresh
    {
      get { return _refreshItems[0].Available; }
      set { SetAvailable(_refreshItems, value); }
    }

    [Browsable(false)]
    public StatusStrip StatusStrip => _statusStrip;

    /// <summary>
    /// Text goes to the inner RichTextBox, not to the UserControl, so setting it replaces the shown
    /// content as plain text and drops any RTF formatting.
    /// </summary>
    [Browsable(true)]
    public override string Text
    {
      get { return _editor.Text; }
      set { _editor.Text = value; }
    }

    [Browsable(false)]
    public ToolStrip ToolStrip => _toolStrip;

    #endregion

    #region Methods

    public void ClearStatus()
    {
      _statusLabel.Text = string.Empty;
    }

    public void SetStatus(string text)
    {
      _statusLabel.Text = text;
    }

    private static void SetAvailable(ToolStripItem[] items, bool value)
    {
      foreach (ToolStripItem item in items)
      {
        item.Available = value;
      }
    }

    private void OpenClickHandler(object sender, EventArgs e)
    {
      // Both events carry this control as sender, not the clicked item, so a handler cannot tell
      // the menu entry from the toolbar button.
      this.OpenClicked?.Invoke(this, EventArgs.Empty);
    }

    private void RefreshClickHandler(object sender, EventArgs e)
    {
      this.RefreshRequest?.Invoke(this, EventArgs.Empty);
    }

    #endregion
  }
}
