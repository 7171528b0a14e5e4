/*
 * Declares the editable list of entries inside a command bar or item, extending IMenuItems with
 * large families of Add and Insert overloads. The overloads differ only in which values are
 * supplied: type, name, text, tooltip, image, shortcut keys, accelerator, click handler or group
 * start. The Insert overloads take a position first and otherwise follow the Add overloads.
 * Generic overloads work from a command type instead of an instance, and IndexOf<T> and Remove<T>
 * locate entries by that same type. Every creating overload returns the new ICommandBarItem, so
 * the caller can adjust it further.
 */
using System;
using System.Drawing;

namespace Cyotek.ApplicationServices
{
  public interface ICommandBarItems : IMenuItems
  {
    #region  Properties

    /// <summary>
    /// Owner holds an ICommandBarItem, the same type an entry uses for its own Owner, so a list can
    /// refer to the entry that hosts it.
    /// </summary>
    ICommandBarItem Owner { get; set; }

    #endregion

    #region  Methods

    /// <summary>
    /// This overload takes an item built elsewhere and returns nothing, whereas the other Add
    /// overloads create the entry and return it.
    /// </summary>
    void Add(ICommandBarItem item);

    /// <summary>
    /// T is constrained to ICommand, so the entry is specified by a command type rather than an
    /// instance. The next two overloads add a group start or a chosen entry kind.
    /// </summary>
    ICommandBarItem Add<T>() where T : ICommand;

    ICommandBarItem Add<T>(bool beginGroup) where T : ICommand;

    ICommandBarItem Add<T>(CommandBarItemType type) where T : ICommand;

    /// <summary>
    /// With no arguments, no name, text, image or command is passed at all.
    /// </summary>
    ICommandBarItem Add();

    /// <summary>
    /// Takes a command instance rather than a command type. The overload two lines down adds a
    /// beginGroup flag to the same call.
    /// </summary>
    ICommandBarItem Add(ICommand command);

    ICommandBarItem Add(CommandBarItemType type);

    ICommandBarItem Add(ICommand command, bool beginGroup);

    /// <summary>
    /// An image alone is enough; no name or text is passed.
    /// </summary>
    ICommandBarItem Add(Image image);

    /// <summary>
    /// From here the overloads start with a name and add text, image, shortcut keys and a click
    /// EventHandler, always in that order. For example, Add(name, text, image, keys, onClick)
    /// supplies all five.
    /// </summary>
    ICommandBarItem Add(string name);

    ICommandBarItem Add(string name, EventHandler onClick);

    ICommandBarItem Add(string name, Image image);

    ICommandBarItem Add(string name, Image image, EventHandler onClick);

    ICommandBarItem Add(string name, Image image, Keys shortcutKeys);

    ICommandBarItem Add(string name, Image image, Keys shortcutKeys, EventHandler onClick);

    ICommandBarItem Add(string name, Keys shortcutKeys);

    ICommandBarItem Add(string name, Keys shortcutKeys, EventHandler onClick);

    /// <summary>
    /// A char accelerator is accepted only in this name-plus-accelerator form and in its matching
    /// Insert overload.
    /// </summary>
    ICommandBarItem Add(string name, char accelerator);

    ICommandBarItem Add(string name, string text);

    ICommandBarItem Add(string name, string text, EventHandler onClick);

    ICommandBarItem Add(string name, string text, Keys shortcutKeys);

    ICommandBarItem Add(string name, string text, Keys shortcutKeys, EventHandler onClick);

    ICommandBarItem Add(string name, string text, Image image);

    ICommandBarItem Add(string name, string text, Image image, EventHandler onClick);

    ICommandBarItem Add(string name, string text, Image image, Keys shortcutKeys);

    ICommandBarItem Add(string name, string text, Image image, Keys shortcutKeys, EventHandler onClick);

    /// <summary>
    /// Overloads that lead with a CommandBarItemType pick the kind of entry to create, then take
    /// the same name, text, image, keys and handler sequence.
    /// </summary>
    ICommandBarItem Add(CommandBarItemType type, string name);

    ICommandBarItem Add(CommandBarItemType type, string name, string text);

    ICommandBarItem Add(CommandBarItemType type, string name, string text, EventHandler onClick);

    ICommandBarItem Add(CommandBarItemType type, string name, string text, Keys shortcutKeys);

    ICommandBarItem Add(CommandBarItemType type, string name, string text, Keys shortcutKeys, EventHandler onClick);

    ICommandBarItem Add(CommandBarItemType type, string name, string text, Image image);

    ICommandBarItem Add(CommandBarItemType type, string name, string text, Image image, EventHandler onClick);

    ICommandBarItem Add(CommandBarItemType type, string name, string text, Image image, Keys shortcutKeys);

    ICommandBarItem Add(CommandBarItemType type, string name, string text, Image image, Keys shortcutKeys, EventHandler onClick);

    /// <summary>
    /// This is the only Add overload that accepts tooltip text, which sits between text and image.
    /// </summary>
    ICommandBarItem Add(CommandBarItemType type, string name, string text, string toolTipText, Image image, Keys shortcutKeys,
        EventHandler onClick);

    /// <summary>
    /// Adds a separator.
    /// </summary>
    void AddSeparator();

    #endregion

    #region  Methods

    void Clear();

    /// <summary>
    /// IndexOf&lt;T&gt; returns a position for the entry tied to command type T, in the same index
    /// space that Insert and RemoveAt use.
    /// </summary>
    int IndexOf<T>() where T : ICommand;

    /// <summary>
    /// Insert&lt;T&gt; has only the plain and beginGroup forms. Unlike Add&lt;T&gt;, there is no
    /// Insert&lt;T&gt; that takes a CommandBarItemType.
    /// </summary>
    ICommandBarItem Insert<T>(int index) where T : ICommand;

    ICommandBarItem Insert<T>(int index, bool beginGroup) where T : ICommand;

    /// <summary>
    /// No Insert overload takes an existing ICommandBarItem, and none takes both a command instance
    /// and beginGroup.
    /// </summary>
    ICommandBarItem Insert(int index, ICommand command);

    ICommandBarItem Insert(int index, CommandBarItemType type);

    ICommandBarItem Insert(int index, Image image);

    ICommandBarItem Insert(int index, string name, char accelerator);

    ICommandBarItem Insert(int index, string name);

    ICommandBarItem Insert(int index, string name, EventHandler onClick);

    ICommandBarItem Insert(int index, string name, Image image);

    ICommandBarItem Insert(int index, string name, Image image, EventHandler onClick);

    ICommandBarItem Insert(int index, string name, Image image, Keys shortcutKeys);

    ICommandBarItem Insert(int index, string name, Image image, Keys shortcutKeys, EventHandler onClick);

    ICommandBarItem Insert(int index, string name, Keys shortcutKeys);

    ICommandBarItem Insert(int index, string name, Keys shortcutKeys, EventHandler onClick);

    ICommandBarItem Insert(int index, string name, string text);

    ICommandBarItem Insert(int index, string name, string text, EventHandler onClick);

    ICommandBarItem Insert(int index, string name, string text, Keys shortcutKeys);

    ICommandBarItem Insert(int index, string name, string text, Keys shortcutKeys, EventHandler onClick);

    ICommandBarItem Insert(int index, string name, string text, Image image);

    ICommandBarItem Insert(int index, string name, string text, Image image, EventHandler onClick);

    ICommandBarItem Insert(int index, string name, string text, Image image, Keys shortcutKeys);

    ICommandBarItem Insert(int index, string name, string text, Image image, Keys shortcutKeys, EventHandler onClick);

    ICommandBarItem Insert(int index, CommandBarItemType type, string name);

    ICommandBarItem Insert(int index, CommandBarItemType type, string name, string text);

    ICommandBarItem Insert(int index, CommandBarItemType type, string name, string text, EventHandler onClick);

    ICommandBarItem Insert(int index, CommandBarItemType type, string name, string text, Keys shortcutKeys);

    ICommandBarItem Insert(int index, CommandBarItemType type, string name, string text, Keys shortcutKeys, EventHandler onClick);

    ICommandBarItem Insert(int index, CommandBarItemType type, string name, string text, Image image);

    ICommandBarItem Insert(int index, CommandBarItemType type, string name, string text, Image image, EventHandler onClick);

    ICommandBarItem Insert(int index, CommandBarItemType type, string name, string text, Image image, Keys shortcutKeys);

    ICommandBarItem Insert(int index, CommandBarItemType type, string name, string text, Image image, Keys shortcutKeys,
      EventHandler onClick);

    /// <summary>
    /// As with Add, this longest Insert overload is the only one that accepts tooltip text.
    /// </summary>
    ICommandBarItem Insert(int index, CommandBarItemType type, string name, string text, string toolTipText, Image image, Keys shortcutKeys,
          EventHandler onClick);

    /// <summary>
    /// Supplying just a position is the counterpart of the parameterless Add.
    /// </summary>
    ICommandBarItem Insert(int index);

    /// <summary>
    /// The positional counterpart of AddSeparator.
    /// </summary>
    void InsertSeparator(int index);

    /// <summary>
    /// Only removal by command type returns a bool; removing by name or by position returns
    /// nothing.
    /// </summary>
    bool Remove<T>() where T : ICommand;

    void Remove(string name);

    void RemoveAt(int index);
    #endregion
  }
}
