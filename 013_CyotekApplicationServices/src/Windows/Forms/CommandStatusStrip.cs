/*
 * Adapts a status strip to the application's toolbar interfaces, so commands, labels, hyperlinks,
 * combo boxes, progress bars, split buttons and separators can be placed on it through the same
 * calls used for other toolbars. Most overloads only fill in defaults and pass them on to a fuller
 * overload. The fullest ones hand the strip's Items collection to QuickOperations, which builds
 * the item. The strip also serves as its own button collection, so lookups, enumeration and Clear
 * all work on that one Items collection.
 */
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  public class CommandStatusStrip : Cyotek.Windows.Forms.StatusStrip, IToolbar, IToolbarButtonCollection
  {
    #region Fields

    /// <summary>
    /// Holds the visibility last asked for, which the Visible property returns instead of the
    /// control's effective visibility.
    /// </summary>
    private bool _visible = true;

    #endregion

    #region Constructors

    public CommandStatusStrip()
    {
    }

    public CommandStatusStrip(string name, bool visible)
      : this()
    {
      this.Name = name;
      // Goes through the new Visible property, so the requested value is stored even while the
      // strip has no visible parent.
      this.Visible = visible;
    }

    #endregion

    #region Methods

    public IToolbarButton AddHyperlink(string uri, string text, Image image)
    {
      // The text doubles as the item name, so a later lookup by name uses the same string that is
      // shown.
      return this.AddHyperlink(uri, text, text, image);
    }

    public IToolbarButton AddLabel(string text, Image image)
    {
      return this.AddLabel(text, text, image);
    }

    public IToolbarButton InsertHyperlink(int index, string uri, string text, Image image)
    {
      return this.InsertHyperlink(index, uri, text, text, image);
    }

    public IToolbarButton InsertLabel(int index, string text, Image image)
    {
      return this.InsertLabel(index, text, text, image);
    }

    #endregion

    #region Interface

    // IToolbar

    bool IToolbar.Enabled
    {
      get { return this.Enabled; }
      set { this.Enabled = value; }
    }

    string IToolbar.Name
    {
      get { return this.Name; }
    }

    // IToolbar<IToolbarButton>

    public IToolbarButton AddButton(ICommand command)
    {
      return this.AddButton(command, false);
    }

    public IToolbarButton AddButton(ICommand command, bool includeLabel)
    {
      // Adding passes -1 as the index and reuses the insert path, so Add and Insert build a button
      // the same way and differ only in the index.
      return this.InsertButton(-1, command, includeLabel);
    }

    public IToolbarButton AddComboBox(IListCommand command)
    {
      // 200 is the default width when none is given, the same default the progress bar overload
      // uses.
      return this.AddComboBox(command, 200);
    }

    public IToolbarButton AddComboBox(IListCommand command, int width)
    {
      return this.InsertComboBox(-1, command, width);
    }

    public IToolbarButton AddHyperlink(string uri, string name, string text)
    {
      return this.AddHyperlink(uri, name, text, (Image)null);
    }

    public IToolbarButton AddHyperlink(string uri, string text)
    {
      return this.AddHyperlink(uri, text, text, (Image)null);
    }

    public IToolbarButton AddHyperlink(string uri, string name, string text, Image image)
    {
      return this.AddHyperlink(uri, name, text, string.Empty, image);
    }

    public IToolbarButton AddHyperlink(string uri, string name, string text, string toolTipText, Image image)
    {
      // The Add and Insert hyperlink overloads all end in this same helper, and only the index
      // differs: -1 here, the caller's index in InsertHyperlink.
      return QuickOperations.AddHyperlink(this.Items, -1, name, text, toolTipText, image, 0, uri);
    }

    public IToolbarButton AddLabel(string name, string text)
    {
      return this.AddLabel(name, text, (Image)null);
    }

    public IToolbarButton AddLabel(string text)
    {
      return this.AddLabel(text, text, (Image)null);
    }

    public IToolbarButton AddLabel(string name, string text, Image image)
    {
      return this.AddLabel(name, text, string.Empty, image);
    }

    public IToolbarButton AddLabel(string name, string text, string toolTipText, Image image)
    {
      // A size of 0 is used whenever the caller gives none.
      return this.AddLabel(name, text, toolTipText, image, 0);
    }

    public IToolbarButton AddLabel(string name, string text, string toolTipText, Image image, int size)
    {
      return QuickOperations.AddLabel(this.Items, -1, name, text, toolTipText, image, size);
    }

    public IToolbarButton AddProgressBar(IProgressBarCommand command)
    {
      return this.AddProgressBar(command, 200);
    }

    public IToolbarButton AddProgressBar(IProgressBarCommand command, int width)
    {
      // Progress bars have no insert form, so no index is passed to the helper.
      return QuickOperations.AddProgressBar(this.Items, command, width);
    }

    public void AddSeparator()
    {
      QuickOperations.AddSeparator(this.Items);
    }

    public IToolbarButton AddSplitButton(IListCommand command)
    {
      return this.AddSplitButton(command, false);
    }

    public IToolbarButton AddSplitButton(IListCommand command, bool includeLabel)
    {
      return this.InsertSplitButton(-1, command, includeLabel);
    }

    public IToolbarButton AddToggleButton(ICommand command)
    {
      return this.AddToggleButton(command, false);
    }

    public IToolbarButton AddToggleButton(ICommand command, bool includeLabel)
    {
      // The final true is the only thing that sets a toggle button apart from the plain button
      // built by InsertButton, which passes false.
      return QuickOperations.InsertButton(this.Items, -1, command, includeLabel, true);
    }

    public int GetIndexOf(ICommand command)
    {
      // Items are found by name, so this finds only an item created under the command's Name;
      // command must not be null.
      return this.GetIndexOf(command.Name);
    }

    public int GetIndexOf(string name)
    {
      // IndexOfKey returns -1 when no item has that name, and the index counts every item in
      // Items, including any that are not IToolbarButton.
      return this.Items.IndexOfKey(name);
    }

    public IToolbarButton InsertButton(int index, ICommand command)
    {
      return this.InsertButton(index, command, false);
    }

    public IToolbarButton InsertButton(int index, ICommand command, bool includeLabel)
    {
      return QuickOperations.InsertButton(this.Items, index, command, includeLabel, false);
    }

    public IToolbarButton InsertComboBox(int index, IListCommand command)
    {
      return this.InsertComboBox(index, command, 200);
    }

    public IToolbarButton InsertComboBox(int index, IListCommand command, int width)
    {
      return QuickOperations.InsertComboBox(this.Items, index, command, width);
    }

    public IToolbarButton InsertHyperlink(int index, string uri, string name, string text)
    {
      return this.InsertHyperlink(index, uri, name, text, (Image)null);
    }

    public IToolbarButton InsertHyperlink(int index, string uri, string text)
    {
      return this.InsertHyperlink(index, uri, text, text, (Image)null);
    }

    public IToolbarButton InsertHyperlink(int index, string uri, string name, string text, Image image)
    {
      return this.InsertHyperlink(index, uri, name, text, string.Empty, image);
    }

    public IToolbarButton InsertHyperlink(int index, string uri, string name, string text, string toolTipText, Image image)
    {
      return QuickOperations.AddHyperlink(this.Items, index, name, text, toolTipText, image, 0, uri);
    }

    public IToolbarButton InsertLabel(int index, string name, string text)
    {
      return this.InsertLabel(index, name, text, (Image)null);
    }

    public IToolbarButton InsertLabel(int index, string text)
    {
      return this.InsertLabel(index, text, text, (Image)null);
    }

    public IToolbarButton InsertLabel(int index, string name, string text, Image image)
    {
      return this.InsertLabel(index, name, text, string.Empty, image);
    }

    public IToolbarButton InsertLabel(int index, string name, string text, string toolTipText, Image image)
    {
      return this.InsertLabel(index, name, text, toolTipText, image, 0);
    }

    public IToolbarButton InsertLabel(int index, string name, string text, string toolTipText, Image image, int size)
    {
      return QuickOperations.AddLabel(this.Items, index, name, text, toolTipText, image, size);
    }

    public void InsertSeparator(int index)
    {
      QuickOperations.AddSeparator(this.Items, index);
    }

    public IToolbarButton InsertSplitButton(int index, IListCommand command)
    {
      return this.InsertSplitButton(index, command, false);
    }

    public IToolbarButton InsertSplitButton(int index, IListCommand command, bool includeLabel)
    {
      return QuickOperations.InsertSplitButton(this.Items, index, command, includeLabel, null);
    }

    public void Remove()
    {
      // Removes this strip from the application's toolbar list by its current Name, so it acts
      // only on an entry keyed by that exact name.
      ServiceManager.Current.Application.Toolbars.Remove(this.Name);
    }

    public IToolbarButtonCollection Buttons
    {
      // Returns the strip itself, so the toolbar and its button collection share one Items list.
      get { return this; }
    }

    public new bool Visible
    {
      // The base Visible getter reports false while any parent is hidden, whereas this getter
      // returns the value last requested.
      get { return _visible; }
      set
      {
        _visible = value;

        // Both assignments are needed: the field remembers the request and the base property
        // actually shows or hides the control.
        base.Visible = value;
      }
    }

    // IToolbarButtonCollection

    public void Clear()
    {
      // Removes every item, not only those that implement IToolbarButton.
      this.Items.Clear();
    }

    public IEnumerator GetEnumerator()
    {
      // The non-generic enumerator reuses the generic one, so both skip the same items.
      return ((IEnumerable<IToolbarButton>)this).GetEnumerator();
    }

    IEnumerator<IToolbarButton> IEnumerable<IToolbarButton>.GetEnumerator()
    {
      foreach (object item in this.Items)
      {
        // Items that do not implement IToolbarButton are skipped, so positions in this enumeration
        // can differ from the indexes used by GetIndexOf and this[int].
        IToolbarButton toolbarButton = item as IToolbarButton;

        if (toolbarButton != null)
        {
          yield return toolbarButton;
        }
      }
    }

    public IToolbarButton this[string name]
    {
      // Items[name] gives null when no item matches, and the cast then yields null; an item of
      // another type throws InvalidCastException.
      get { return (IToolbarButton)this.Items[name]; }
    }

    public IToolbarButton this[int index]
    {
      // An index out of range throws, as does an item at that index that does not implement
      // IToolbarButton.
      get { return (IToolbarButton)this.Items[index]; }
    }

    #endregion
  }
}
