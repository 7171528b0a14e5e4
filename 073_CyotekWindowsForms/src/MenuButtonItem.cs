/*
 * A data node for one menu entry, which MenuButton turns into a ToolStripMenuItem each time the
 * menu opens. It can hold child entries in Items, whose collection sets their Parent to this node.
 * MenuButton raises its Click event through RaiseClick, after the button's own MenuClick event.
 */
using System;
using System.ComponentModel;
using System.Threading;

namespace Cyotek.Windows.Forms
{
  public class MenuButtonItem
  {
    #region Instance Fields

    private MenuButtonCollection items;

    private EventHandler click;

    private bool isChecked;

    private bool checkOnClick;

    private bool enabled;

    private string name;

    private MenuButtonItem parent;

    private string shortcutKeyDisplayString;

    private object tag;

    private string text;

    private bool visible;

    #endregion

    #region Constructors

    /// <summary>
    /// Entries start visible and enabled, while Checked and CheckOnClick start false.
    /// </summary>
    public MenuButtonItem()
    {
      this.Visible = true;
      this.Enabled = true;
    }

    public MenuButtonItem(string text, EventHandler onClick)
      : this()
    {
      this.Text = text;

      if (onClick != null)
      {
        this.Click += onClick;
      }
    }

    #endregion

    #region Events

    public event EventHandler Click
    {
      // Lock-free add. It builds a combined delegate from a snapshot and publishes it only if the
      // field still holds that snapshot, retrying otherwise, so concurrent subscriptions do not
      // overwrite each other.
      add
      {
        EventHandler original, current;

        do
        {
          original = this.click;
          current = (EventHandler)Delegate.Combine(original, value);
        }
        while (original != Interlocked.CompareExchange(ref this.click, current, original));
      }
      // Uses the same compare-and-swap retry as add, with Delegate.Remove. Removing a handler that
      // is not subscribed leaves the field unchanged.
      remove
      {
        EventHandler original, current;

        do
        {
          original = this.click;
          current = (EventHandler)Delegate.Remove(original, value);
        }
        while (original != Interlocked.CompareExchange(ref this.click, current, original));
      }
    }

    #endregion

    #region Properties

    [DefaultValue(false)]
    public bool Checked
    {
      get => this.isChecked;
      set => this.isChecked = value;
    }

    [DefaultValue(false)]
    public bool CheckOnClick
    {
      get => this.checkOnClick;
      set => this.checkOnClick = value;
    }

    [DefaultValue(true)]
    public bool Enabled
    {
      get => this.enabled;
      set => this.enabled = value;
    }

    /// <summary>
    /// Created on first read with this item as owner, so reading Items on any entry allocates an
    /// empty child list.
    /// </summary>
    [Browsable(false)]
    public MenuButtonCollection Items => this.items ?? (this.items = new MenuButtonCollection(this));

    [DefaultValue("")]
    public string Name
    {
      get => this.name;
      set => this.name = value;
    }

    [Browsable(false)]
    public MenuButtonItem Parent
    {
      get => this.parent;
      set => this.parent = value;
    }

    [DefaultValue("")]
    public string ShortcutKeyDisplayString
    {
      get => this.shortcutKeyDisplayString;
      set => this.shortcutKeyDisplayString = value;
    }

    [DefaultValue(null)]
    [TypeConverter(typeof(StringConverter))]
    public object Tag
    {
      get => this.tag;
      set => this.tag = value;
    }

    [DefaultValue("")]
    public string Text
    {
      get => this.text;
      set => this.text = value;
    }

    [DefaultValue(true)]
    public bool Visible
    {
      get => this.visible;
      set => this.visible = value;
    }

    #endregion

    #region Methods

    public void RaiseClick(EventArgs e)
    {
      this.OnClick(e);
    }

    public override string ToString()
    {
      // Falls back to the type name when Text is null or empty.
      return !string.IsNullOrEmpty(this.Text) ? this.Text : base.ToString();
    }

    protected virtual void OnClick(EventArgs e)
    {
      // Reads the field once into a local so a concurrent removal cannot null it between the check
      // and the call.
      EventHandler handler = this.click;

      handler?.Invoke(this, e);
    }

    #endregion
  }
}
