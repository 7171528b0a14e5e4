/*
 * Windows Forms pieces of the command bar system: a bar collection whose bars are context menu
 * strips, the item collection of those strips, and a tool strip text box that acts as a command
 * bar item. The text box keeps the framework's state flags in step with its own Enabled and
 * Visible, and on Enter hands its current text to its command.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  /// <summary>
  /// The application's context menus: command bars that are context menu strips.
  /// </summary>
  public class CommandContextMenus : CommandBars
  {
    #region Constructors

    public CommandContextMenus(IApplication application)
      : base(application)
    {
    }

    #endregion

    #region Methods

    protected override ICommandBar CreateBar(DockAlignment alignment, string name, string text, bool visible)
    {
      // Each bar made here is a context menu strip that takes the given name, text and alignment
      // and this collection's application.
      return new CommandContextMenuStrip { Name = name, Text = text, DockAlignment = alignment, Application = this.Application };
    }

    #endregion
  }

  /// <summary>
  /// The items of a context menu strip; new items default to menu items.
  /// </summary>
  internal class CommandContextMenuStripMenuItems : CommandToolStripMenuItems
  {
    #region Constructors

    public CommandContextMenuStripMenuItems(IApplication application, ToolStripItemCollection host)
      : base(application, host)
    {
    }

    #endregion
  }

  /// <summary>
  /// A text box on a command bar; its text is the item text and it runs its command on Enter.
  /// </summary>
  [ToolboxItem(false)]
  internal class CommandBarTextBox : ToolStripTextBox, ICommandBarItem
  {
    #region Fields

    private ICommand _command;

    private ICommandBarItems _items;

    /// <summary>
    /// The control's own Enabled and Visible follow these flags only once the State setter runs;
    /// this starting value is not pushed to it.
    /// </summary>
    private VisualComponentState _state = VisualComponentState.Enabled | VisualComponentState.Visible;

    #endregion

    #region Events

    public event EventHandler BehaviorOptionsChanged;

    public event EventHandler CheckedChanged;

    public event EventHandler StateChanged;

    #endregion

    #region Properties

    public char Accelerator { get; set; }

    public IApplication Application { get; set; }

    public VisualComponentBehavior BehaviorOptions { get; set; }

    public bool Checked { get; set; }

    public ICommand Command
    {
      get { return _command; }
      set { _command = value; }
    }

    public string Description { get; set; }

    public new CommandBarItemDisplayStyle DisplayStyle { get; set; }

    public string GroupName { get; set; }

    public ICommandBarItems Items
    {
      // Built on first read from the items of a new tool strip shown nowhere, with this text box
      // as owner and the Application set at that moment.
      get { return _items ?? (_items = new CommandToolStripMenuItems(this.Application, new ToolStrip().Items, this)); }
      set { _items = value; }
    }

    public string LargeImageName { get; set; }

    public ICommandBarItem Owner { get; set; }

    public Keys ShortcutKeys { get; set; }

    public Image SmallImage
    {
      get { return this.Image; }
      set { this.Image = value; }
    }

    public string SmallImageName { get; set; }

    public VisualComponentState State
    {
      get { return _state; }
      set
      {
        _state = value;
        // Visible follows the absence of Hidden, not the Visible flag. For example,
        // Enabled|Visible gives an enabled, shown box, and Hidden alone gives a disabled, hidden
        // one. StateChanged is raised only after both are applied.
        this.Enabled = (value & VisualComponentState.Enabled) != 0;
        this.Visible = (value & VisualComponentState.Hidden) == 0;
        this.StateChanged?.Invoke(this, EventArgs.Empty);
      }
    }

    public CommandBarItemType Type => CommandBarItemType.TextBox;

    #endregion

    #region Methods

    public void Attach(CommandBarItemType hostType, object host)
    {
    }

    public void OnShow(object host)
    {
    }

    protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
    {
      // The base runs first so the key is handled as usual. Then Enter runs the command only when
      // one is set and Validate returns true, passing the text typed so far.
      base.OnKeyDown(e);

      if (e.KeyCode == Keys.Enter && _command != null && _command.Validate())
      {
        _command.Execute(CommandSource.ToolbarItem, this.Text);
      }
    }

    #endregion
  }
}
