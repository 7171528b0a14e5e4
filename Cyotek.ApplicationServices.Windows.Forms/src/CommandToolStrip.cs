// Generation A tool bar (IToolbar) that CommandToolStripContainer creates for each added toolbar; written after
// 013's CommandStatusStrip, which is the same contract on a status strip (013's CommandToolStrip.cs is the
// generation B copy).
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  /// <summary>
  /// Every add and insert overload funnels into one QuickOperations builder, and the Add forms pass
  /// -1, which appends.
  /// </summary>
  public class CommandToolStrip : Cyotek.Windows.Forms.ToolStrip, IToolbar, IToolbarButtonCollection
  {
    #region Constructors

    public CommandToolStrip()
    {
    }

    public CommandToolStrip(string name, bool visible)
    {
      // The name is the key that Toolbars.Remove uses for this strip.
      this.Name = name;
      this.Visible = visible;
    }

    #endregion

    #region Properties

    /// <summary>
    /// The strip serves as its own button collection.
    /// </summary>
    public IToolbarButtonCollection Buttons => this;

    string IToolbar.Name => this.Name;

    /// <summary>
    /// These indexers cast directly, so an item that is not an IToolbarButton, such as a plain
    /// separator, throws InvalidCastException. An unknown name yields null.
    /// </summary>
    public IToolbarButton this[string name] => (IToolbarButton)this.Items[name];

    public IToolbarButton this[int index] => (IToolbarButton)this.Items[index];

    #endregion

    #region Methods

    public IToolbarButton AddButton(ICommand command) => this.InsertButton(-1, command, false);

    public IToolbarButton AddButton(ICommand command, bool includeLabel) => this.InsertButton(-1, command, includeLabel);

    /// <summary>
    /// Combo boxes default to 200 pixels wide.
    /// </summary>
    public IToolbarButton AddComboBox(IListCommand command) => this.InsertComboBox(-1, command, 200);

    public IToolbarButton AddComboBox(IListCommand command, int width) => this.InsertComboBox(-1, command, width);

    /// <summary>
    /// With no separate name, the text doubles as the item's name, and the tooltip is empty.
    /// </summary>
    public IToolbarButton AddHyperlink(string uri, string text) => this.InsertHyperlink(-1, uri, text, text, string.Empty, null);

    public IToolbarButton AddHyperlink(string uri, string name, string text) => this.InsertHyperlink(-1, uri, name, text, string.Empty, null);

    public IToolbarButton AddHyperlink(string uri, string name, string text, Image image) => this.InsertHyperlink(-1, uri, name, text, string.Empty, image);

    public IToolbarButton AddHyperlink(string uri, string name, string text, string toolTipText, Image image) => this.InsertHyperlink(-1, uri, name, text, toolTipText, image);

    /// <summary>
    /// These overloads pass size 0, so the label stays auto-sized.
    /// </summary>
    public IToolbarButton AddLabel(string text) => this.InsertLabel(-1, text, text, string.Empty, null, 0);

    public IToolbarButton AddLabel(string name, string text) => this.InsertLabel(-1, name, text, string.Empty, null, 0);

    public IToolbarButton AddLabel(string name, string text, Image image) => this.InsertLabel(-1, name, text, string.Empty, image, 0);

    public IToolbarButton AddLabel(string name, string text, string toolTipText, Image image) => this.InsertLabel(-1, name, text, toolTipText, image, 0);

    public IToolbarButton AddLabel(string name, string text, string toolTipText, Image image, int size) => this.InsertLabel(-1, name, text, toolTipText, image, size);

    /// <summary>
    /// Progress bars default to 200 pixels wide and are always appended.
    /// </summary>
    public IToolbarButton AddProgressBar(IProgressBarCommand command) => QuickOperations.AddProgressBar(this.Items, command, 200);

    public IToolbarButton AddProgressBar(IProgressBarCommand command, int width) => QuickOperations.AddProgressBar(this.Items, command, width);

    public void AddSeparator() => QuickOperations.AddSeparator(this.Items);

    public IToolbarButton AddSplitButton(IListCommand command) => this.InsertSplitButton(-1, command, false);

    public IToolbarButton AddSplitButton(IListCommand command, bool includeLabel) => this.InsertSplitButton(-1, command, includeLabel);

    /// <summary>
    /// Toggle buttons go through the same builder with the toggle flag set, which gives them
    /// CheckOnClick.
    /// </summary>
    public IToolbarButton AddToggleButton(ICommand command) => QuickOperations.InsertButton(this.Items, -1, command, false, true);

    public IToolbarButton AddToggleButton(ICommand command, bool includeLabel) => QuickOperations.InsertButton(this.Items, -1, command, includeLabel, true);

    /// <summary>
    /// Items are cleared in one step, and no event is raised.
    /// </summary>
    public void Clear() => this.Items.Clear();

    public IEnumerator GetEnumerator() => ((IEnumerable<IToolbarButton>)this).GetEnumerator();

    /// <summary>
    /// Items that are not IToolbarButton, such as the plain separators that AddSeparator inserts,
    /// are skipped.
    /// </summary>
    IEnumerator<IToolbarButton> IEnumerable<IToolbarButton>.GetEnumerator()
    {
      foreach (object item in this.Items)
      {
        if (item is IToolbarButton button)
        {
          yield return button;
        }
      }
    }

    /// <summary>
    /// The lookup is keyed by the command's Name and returns -1 when no item has that key.
    /// </summary>
    public int GetIndexOf(ICommand command) => this.Items.IndexOfKey(command.Name);

    public int GetIndexOf(string name) => this.Items.IndexOfKey(name);

    public IToolbarButton InsertButton(int index, ICommand command) => this.InsertButton(index, command, false);

    public IToolbarButton InsertButton(int index, ICommand command, bool includeLabel) => QuickOperations.InsertButton(this.Items, index, command, includeLabel, false);

    public IToolbarButton InsertComboBox(int index, IListCommand command) => this.InsertComboBox(index, command, 200);

    public IToolbarButton InsertComboBox(int index, IListCommand command, int width) => QuickOperations.InsertComboBox(this.Items, index, command, width);

    public IToolbarButton InsertHyperlink(int index, string uri, string text) => this.InsertHyperlink(index, uri, text, text, string.Empty, null);

    public IToolbarButton InsertHyperlink(int index, string uri, string name, string text) => this.InsertHyperlink(index, uri, name, text, string.Empty, null);

    public IToolbarButton InsertHyperlink(int index, string uri, string name, string text, Image image) => this.InsertHyperlink(index, uri, name, text, string.Empty, image);

    /// <summary>
    /// Hyperlinks are always auto-sized, since size 0 is passed.
    /// </summary>
    public IToolbarButton InsertHyperlink(int index, string uri, string name, string text, string toolTipText, Image image) => QuickOperations.AddHyperlink(this.Items, index, name, text, toolTipText, image, 0, uri);

    public IToolbarButton InsertLabel(int index, string text) => this.InsertLabel(index, text, text, string.Empty, null, 0);

    public IToolbarButton InsertLabel(int index, string name, string text) => this.InsertLabel(index, name, text, string.Empty, null, 0);

    public IToolbarButton InsertLabel(int index, string name, string text, Image image) => this.InsertLabel(index, name, text, string.Empty, image, 0);

    public IToolbarButton InsertLabel(int index, string name, string text, string toolTipText, Image image) => this.InsertLabel(index, name, text, toolTipText, image, 0);

    public IToolbarButton InsertLabel(int index, string name, string text, string toolTipText, Image image, int size) => QuickOperations.AddLabel(this.Items, index, name, text, toolTipText, image, size);

    public void InsertSeparator(int index) => QuickOperations.AddSeparator(this.Items, index);

    public IToolbarButton InsertSplitButton(int index, IListCommand command) => this.InsertSplitButton(index, command, false);

    public IToolbarButton InsertSplitButton(int index, IListCommand command, bool includeLabel) => QuickOperations.InsertSplitButton(this.Items, index, command, includeLabel, null);

    /// <summary>
    /// Removal goes through the application's toolbar collection by name, as the status strip does.
    /// </summary>
    public void Remove() => ServiceManager.Current.Application.Toolbars.Remove(this.Name);

    #endregion
  }
}
