using System;
using System.Drawing;
using System.Windows.Forms;
using Cyotek;

namespace Cyotek.ApplicationServices
{
  #region Abstract Classes

  /// <summary>
  /// Provides a base class for maintaining a collection of <see cref="ICommandBarItem"/> instances.
  /// </summary>
  /// <example>
  /// <para>
  /// It is common practice to declare a new custom collection for each implementation of a <see cref="IApplication"/>.
  /// </para>
  /// <code language="c#">
  /// public sealed class CommandBarItems : CommandBarItems
  /// {
  ///   // This class is a concrete implementation of a CommandBarItems collection
  /// }
  /// </code>
  /// </example>
  public abstract class CommandBarItems : ComponentCollection<string, ICommandBarItem>,
    ICommandBarItems
  {
    #region Fields

    /// <summary>
    /// Owner given to every item as it is inserted; null until a derived class sets it, and then
    /// inserted items get a null owner.
    /// </summary>
    private ICommandBarItem _owner;

    #endregion

    #region Abstract Methods

    /// <summary>
    /// When implemented in a derived class, creates a new instance of type <see cref="ICommandBarItem"/> based on the specified
    /// parameters.
    /// </summary>
    /// <param name="type">The <see cref="CommandBarItemType">type</see> of item to create.</param>
    /// <param name="name">The name.</param>
    /// <param name="text">The text.</param>
    /// <param name="toolTipText">The tool tip text.</param>
    /// <param name="image">The image.</param>
    /// <param name="shortcutKeys">The shortcut keys.</param>
    /// <param name="onClick">The on click handler.</param>
    /// <param name="command">The command to associate the item with.</param>
    /// <returns>The new item instance.</returns>
    protected abstract ICommandBarItem CreateItem(CommandBarItemType type, string name, string text,
      string toolTipText, Image image,
      Keys shortcutKeys, EventHandler onClick, ICommand command);

    #endregion

    #region Protected Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="CommandBarItems"/> class.
    /// </summary>
    /// <param name="application">The <see cref="IApplication"/> the collection is associated with.</param>
    protected CommandBarItems(IApplication application)
      : base(StringComparer.OrdinalIgnoreCase, application) { }

    /// <summary>
    /// Gives no key comparer and no application, so Application stays unset and every item inserted
    /// through this collection gets it unset too.
    /// </summary>
    protected CommandBarItems() : base()
    {
    }

    #endregion

    #region ICommandBarItems Interface

    /// <summary>
    /// The setter is protected on the class but public through the interface, so any caller holding
    /// the collection as ICommandBarItems can change the owner.
    /// </summary>
    public ICommandBarItem Owner
    {
      get
      {
        return _owner;
      }
      protected set
      {
        _owner = value;
      }
    }

    /// <summary>
    /// Explicit implementation that forwards to the class property, so the value read or written is
    /// the same field either way.
    /// </summary>
    ICommandBarItem ICommandBarItems.Owner
    {
      get
      {
        return this.Owner;
      }
      set
      {
        this.Owner = value;
      }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Adds a new <see cref="ICommandBarItem"/> to the end of the collection using the parameters specified.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="name">The name.</param>
    /// <param name="text">The text.</param>
    /// <param name="image">The image.</param>
    /// <param name="shortcutKeys">The shortcut keys.</param>
    /// <param name="onClick">The on click handler.</param>
    /// <param name="command">The command to associate the item with.</param>
    /// <returns>The new item instance.</returns>
    public ICommandBarItem Add(CommandBarItemType type, string name, string text, Image image,
      Keys shortcutKeys, EventHandler onClick,
      ICommand command)
    {
      // Items.Count as the index appends; going through Insert keeps one path that creates the
      // item and sets its owner and application.
      return Insert(Items.Count, type, name, text, image, shortcutKeys, onClick, command);
    }

    public void Insert(int index, ICommandBarItem item)
    {
      InsertItem(index, item);
    }

    /// <summary>
    /// Inserts a new <see cref="ICommandBarItem"/> at the specified location of the collection using the parameters specified.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <param name="type">The type.</param>
    /// <param name="name">The name.</param>
    /// <param name="text">The text.</param>
    /// <param name="image">The image.</param>
    /// <param name="shortcutKeys">The shortcut keys.</param>
    /// <param name="onClick">The on click handler.</param>
    /// <param name="command">The command to associate the item with.</param>
    /// <returns>The new item instance.</returns>
    public ICommandBarItem Insert(int index, CommandBarItemType type, string name, string text, Image image,
      Keys shortcutKeys,
      EventHandler onClick, ICommand command)
    {
      // A null tool tip is passed on; whether the item then shows one is left to CreateItem.
      return Insert(index, type, name, text, null, image, shortcutKeys, onClick, command);
    }

    /// <summary>
    /// Inserts a new <see cref="ICommandBarItem"/> at the specified location of the collection using the parameters specified.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <param name="type">The type.</param>
    /// <param name="name">The name.</param>
    /// <param name="text">The text.</param>
    /// <param name="toolTipText">The tool tip text.</param>
    /// <param name="image">The image.</param>
    /// <param name="shortcutKeys">The shortcut keys.</param>
    /// <param name="onClick">The on click handler.</param>
    /// <param name="command">The command to associate the item with.</param>
    /// <returns>The new item instance.</returns>
    public virtual ICommandBarItem Insert(int index, CommandBarItemType type, string name, string text,
      string toolTipText, Image image,
      Keys shortcutKeys, EventHandler onClick, ICommand command)
    {
      ICommandBarItem item;

      // The item is created before insertion, so if CreateItem throws, the collection is left
      // unchanged.
      item = this.CreateItem(type, name, text, toolTipText, image, shortcutKeys, onClick, command);
      // Insertion goes through the overridden InsertItem, which also sets owner and application,
      // so the returned item has them set.
      this.InsertItem(index, item);

      return item;
    }

    #endregion

    #region Protected Methods

    ///<summary>
    ///Returns the key that corresponds to the specifid item.
    ///</summary>
    ///
    ///<returns>
    ///The key which corresponds to the specifc item.
    ///</returns>
    ///
    ///<param name="item">
    ///The item to get the key for.
    ///</param>
    protected override string GetKeyForItem(ICommandBarItem item)
    {
      // Items are keyed by Name, matched without regard to case when the application constructor
      // is used; for example, "File" and "file" count as the same key.
      return item.Name;
    }

    #region Overridden methods

    ///<summary>
    ///Inserts an item at the specified index.
    ///</summary>
    ///
    ///<param name="index">
    ///The index.
    ///</param>
    ///
    ///<param name="item">
    ///The item to insert.
    ///</param>
    protected override void InsertItem(int index, ICommandBarItem item)
    {
      // Owner and application are set before the base insert, so they are already set on the item
      // when the base collection stores it.
      item.Owner = Owner;
      item.Application = Application;
      // Attach is always called with None and null, whatever type the item was created with; the
      // item's own type is not passed here.
      item.Attach(CommandBarItemType.None, null);
      base.InsertItem(index, item);
    }

    /// <summary>
    /// Removes the mnemonic (ie '&amp;' character) from the specified string.
    /// </summary>
    /// <param name="text">The text to remove the mnemonic from.</param>
    /// <returns>A new instance with the mnemonic removed, or the unmodified text if no mnemonic is present.</returns>
    protected virtual string RemoveMnemonic(string text)
    {
      // Removes the mnemonic and then the ellipsis, so for example "&Open..." should give the key
      // "Open". Throws if text is null, because the extension methods are called on it.
      return text.RemoveMnemonic().StripEllipsis();
    }

    #endregion

    #endregion

    #region Private Methods

    private ICommandBarItem Add(CommandBarItemType type, string name, string text, string toolTipText, Image image,
      Keys shortcutKeys, EventHandler onClick, ICommand command)
    {
      // Private, so the tool tip overload can be reached only from inside this class, as
      // Add<T>(CommandBarItemType) does.
      return this.Insert(Items.Count, type, name, text, toolTipText, image, shortcutKeys, onClick, command);
    }

    #endregion

    #region ICommandBarItems Members


    /// <summary>
    /// Adds a new <see cref="ICommandBarItem"/> to the specified collection based on the specified parameters. To register a custom derived class, call
    /// <see cref="ComponentCollection{TKey,TItem}.RegisterCollectionType">RegisterCollectionType</see>.
    /// </summary>
    /// <param name="item">The item to add.</param>
    public void Add(ICommandBarItem item)
    {
      // Goes straight to AddItem and not through Insert, so the item is used as given and no
      // CreateItem call is made.
      AddItem(item);
    }

    public ICommandBarItem Add<T>() where T : ICommand
    {
      return this.Add<T>(false);
    }

    /// <summary>
    /// Adds a new system <see cref="ICommandBarItem"/> to the collection of the specified type. To register a custom derived class, call
    /// <see cref="ComponentCollection{TKey,TItem}.RegisterCollectionType">RegisterCollectionType</see>.
    /// </summary>
    /// <typeparam name="T">The type of command to add. You must register the type first.</typeparam>
    /// <param name="beginGroup">if set to <c>true</c> a group will be created for the associated item.</param>
    /// <returns></returns>
    public ICommandBarItem Add<T>(bool beginGroup) where T : ICommand
    {
      if (beginGroup)
      {
        AddSeparator();
      }
      // The separator is added first so it ends up before the command. The cast needs the registry
      // to return an ICommand for T.
      return Add((ICommand) this.Application.Configuration.CommandRegistry.GetCommand<T>());
    }

    /// <summary>
    /// Adds a new system <see cref="ICommandBarItem"/> to the collection of the specified type using the command information from the specified registered command. To register a custom derived class, call
    /// <see cref="ComponentCollection{TKey,TItem}.RegisterCollectionType">RegisterCollectionType</see>.
    /// </summary>
    /// <typeparam name="T">The type of command to add. You must register the type first.</typeparam>
    /// <param name="itemType">Type of the item to add.</param>
    /// <returns></returns>
    public ICommandBarItem Add<T>(CommandBarItemType itemType) where T : ICommand
    {
      ICommand command;

      command = (ICommand)this.Application.Configuration.CommandRegistry.GetCommand<T>();
      // Unlike Add(ICommand), this path does not call SetLocalizedText, so command.Text is used as
      // the registry returns it.
      return this.Add(itemType, command.Name, command.Text, command.ToolTipText, ServiceHelpers.GetSmallImage(command), command.ShortcutKeys, null, command);
    }

    /// <summary>
    /// Adds a default item to the end of the collection
    /// </summary>
    public ICommandBarItem Add()
    {
      return Add(CommandBarItemType.Command);
    }

    /// <summary>
    /// Adds the specified command to the collection.
    /// </summary>
    /// <param name="command">The command to add.</param>
    public ICommandBarItem Add(ICommand command)
    {
      return this.Add(command, false);
    }

    /// <summary>
    /// Adds the specified command to the collection.
    /// </summary>
    /// <param name="command">The command to add.</param>
    /// <param name="beginGroup">Specifies whether the command should be a the beginning of a group.</param>
    public ICommandBarItem Add(ICommand command, bool beginGroup)
    {
      // The message comes from string resource 30734.
      if (command == null)
      {
        throw new ArgumentNullException(StringResources.GetString(30734));
      }
      if (beginGroup)
      {
        AddSeparator();
      }
      // Text is localized before the item is built, so the item gets the translated caption. This
      // writes to command.Text, so the shared command object keeps the changed text.
      SetLocalizedText(command);
      return this.Add(CommandBarItemType.Command, command.Name, command.Text, command.ToolTipText, ServiceHelpers.GetSmallImage(command),
        command.ShortcutKeys, null, command);
    }

    /// <summary>
    /// Sets the localized text.
    /// </summary>
    /// <param name="command">The command.</param>
    private void SetLocalizedText(ICommand command)
    {
      // Only commands whose runtime type is localizable are translated; for others the Text
      // already set on the command is left as it is.
      if (Cyotek.TranslationProvider.IsLocalizable(command.GetType()))
      {
        command.Text = Application.GetLocalizedString(command.Name, command.Accelerator);
      }
    }

    public ICommandBarItem Add(CommandBarItemType type)
    {
      // Empty name and text; if the key must be unique, a second item added this way would share
      // the empty key.
      return Add(type, string.Empty, string.Empty);
    }

    public ICommandBarItem Add(Image image)
    {
      // The name is null, so the call goes through GetLocalizedString(null) to the image overload;
      // the item's key then comes from that null name.
      return Add(null, image);
    }

    public ICommandBarItem Add(string name)
    {
      // '\0' means no accelerator character is given to the localizer.
      return Add(name, '\0');
    }

    public ICommandBarItem Add(string name, char accelerator)
    {
      // (Keys)0 means no shortcut; the text is looked up with the name as the resource key.
      return Add(name, Application.GetLocalizedString(name, accelerator), (Keys)0);
    }

    public ICommandBarItem Add(string name, EventHandler onClick)
    {
      return Add(name, Application.GetLocalizedString(name), onClick);
    }

    public ICommandBarItem Add(string name, Image image)
    {
      return Add(name, Application.GetLocalizedString(name), image, null);
    }

    public ICommandBarItem Add(string name, Keys shortcutKeys, EventHandler onClick)
    {
      return Add(name, Application.GetLocalizedString(name), shortcutKeys, onClick);
    }

    public ICommandBarItem Add(string name, string text)
    {
      // The cast picks the EventHandler overload over the Image and Keys overloads, which a bare
      // null would make ambiguous.
      return Add(name, text, (EventHandler)null);
    }

    public ICommandBarItem Add(string name, Image image, EventHandler onClick)
    {
      return Add(name, Application.GetLocalizedString(name), image, onClick);
    }

    public ICommandBarItem Add(string name, Image image, Keys shortcutKeys)
    {
      return Add(name, Application.GetLocalizedString(name), image, shortcutKeys);
    }

    public ICommandBarItem Add(string name, Image image, Keys shortcutKeys, EventHandler onClick)
    {
      return Add(name, Application.GetLocalizedString(name), image, shortcutKeys, onClick);
    }

    public ICommandBarItem Add(string name, Keys shortcutKeys)
    {
      return Add(name, Application.GetLocalizedString(name), shortcutKeys);
    }

    public ICommandBarItem Add(string name, string text, Keys shortcutKeys)
    {
      return Add(name, text, shortcutKeys, null);
    }

    public ICommandBarItem Add(string name, string text, Keys shortcutKeys, EventHandler onClick)
    {
      return Add(name, text, null, shortcutKeys, onClick);
    }

    public ICommandBarItem Add(string name, string text, Image image, EventHandler onClick)
    {
      return Add(name, text, image, 0, onClick);
    }

    public ICommandBarItem Add(string name, string text, Image image)
    {
      return this.Add(name, text, image, 0);
    }

    public ICommandBarItem Add(string name, string text, Image image, Keys shortcutKeys)
    {
      return this.Add(name, text, image, shortcutKeys, null);
    }

    public ICommandBarItem Add(string name, string text, Image image, Keys shortcutKeys, EventHandler onClick)
    {
      return this.Add(CommandBarItemType.Command, name, text, image, shortcutKeys, onClick);
    }

    public ICommandBarItem Add(CommandBarItemType type, string name)
    {
      return this.Add(type, name, string.Empty);
    }

    public ICommandBarItem Add(CommandBarItemType type, string name, string text)
    {
      // The cast to Image picks the image overload over the EventHandler one.
      return this.Add(type, name, text, (Image)null);
    }

    public ICommandBarItem Add(CommandBarItemType type, string name, string text, EventHandler onClick)
    {
      return this.Add(type, name, text, 0, onClick);
    }

    public ICommandBarItem Add(CommandBarItemType type, string name, string text, Keys shortcutKeys)
    {
      return this.Add(type, name, text, shortcutKeys, null);
    }

    public ICommandBarItem Add(CommandBarItemType type, string name, string text, Keys shortcutKeys, EventHandler onClick)
    {
      return this.Add(type, name, text, null, shortcutKeys, onClick);
    }

    public ICommandBarItem Add(CommandBarItemType type, string name, string text, Image image)
    {
      return this.Add(type, name, text, image, 0);
    }

    public ICommandBarItem Add(CommandBarItemType type, string name, string text, Image image, EventHandler onClick)
    {
      return this.Add(type, name, text, image, 0, onClick);
    }

    public ICommandBarItem Add(CommandBarItemType type, string name, string text, Image image, Keys shortcutKeys)
    {
      return this.Add(type, name, text, image, shortcutKeys, null);
    }

    public ICommandBarItem Add(CommandBarItemType type, string name, string text, Image image, Keys shortcutKeys, EventHandler onClick)
    {
      return this.Add(type, name, text, image, shortcutKeys, onClick, null);
    }

    public ICommandBarItem Add(CommandBarItemType type, string name, string text, string toolTipText, Image image,
      Keys shortcutKeys, EventHandler onClick)
    {
      return this.Add(type, name, text, toolTipText, image, shortcutKeys, onClick, null);
    }

    public ICommandBarItem Add(string name, string text, EventHandler onClick)
    {
      return this.Add(name, text, 0, onClick);
    }

    /// <summary>
    /// Adds a separator to the end of the collection.
    /// </summary>
    public void AddSeparator()
    {
      this.Add(CommandBarItemType.Separator);
    }

    /// <summary>
    /// Clears this instance.
    /// </summary>
    public void Clear()
    {
      ClearItems();
    }

    /// <summary>
    /// Gets the index of the specified command in the collection.
    /// </summary>
    /// <typeparam name="T">The type of command to search the collection for</typeparam>
    /// <returns>The zero-based index of the specified command in this collection, or -1 if the specified command cannot be found.</returns>
    public int IndexOf<T>() where T : ICommand
    {
      // The search ends at the first item whose command is exactly of type T.
      int result;
      Type commandType;

      result = -1;
      commandType = typeof(T);

      for (int i = 0; i < this.Count; i++)
      {
        ICommand command;

        command = this.Items[i].Command;

        // Exact type match: a command of a type derived from T is not found. Items with no
        // command, such as separators, are skipped.
        if (command != null && command.GetType() == commandType)
        {
          result = i;
          break;
        }
      }

      return result;
    }

    /// <summary>
    /// Inserts a default item in the collection.
    /// </summary>
    public ICommandBarItem Insert(int index)
    {
      return Insert(index, CommandBarItemType.Command);
    }

    /// <summary>
    /// Inserts a new system <see cref="ICommandBarItem"/> to the collection at the specified index. To register a custom derived class, call
    /// <see cref="ComponentCollection{TKey,TItem}.RegisterCollectionType">RegisterCollectionType</see>.
    /// </summary>
    /// <typeparam name="T">The type of command to insert. You must register the type first.</typeparam>
    /// <param name="index">The index to insert the command at.</param>
    /// <returns></returns>
    public ICommandBarItem Insert<T>(int index) where T : ICommand
    {
      return this.Insert<T>(index, false);
    }

    /// <summary>
    /// Inserts a new system <see cref="ICommandBarItem"/> to the collection at the specified index. To register a custom derived class, call
    /// <see cref="ComponentCollection{TKey,TItem}.RegisterCollectionType">RegisterCollectionType</see>.
    /// </summary>
    /// <typeparam name="T">The type of command to insert. You must register the type first.</typeparam>
    /// <param name="index">The index to insert the command at.</param>
    /// <param name="beginGroup">if set to <c>true</c> a group will be created for the associated item.</param>
    /// <returns></returns>
    public ICommandBarItem Insert<T>(int index, bool beginGroup) where T : ICommand
    {
      ICommandBarItem item;
      // The command is inserted at index first, and then the separator goes at the same index,
      // which pushes the command to index + 1 so the separator comes before it.
      item = this.Insert(index, (ICommand)this.Application.Configuration.CommandRegistry.GetCommand<T>());
      if (beginGroup)
      {
        InsertSeparator(index);
      }

      return item;
    }

    /// <summary>
    /// Inserts the specified command into the collection.
    /// </summary>
    /// <param name="index">The index to insert the command at.</param>
    /// <param name="command">The command to insert.</param>
    public ICommandBarItem Insert(int index, ICommand command)
    {
      // No null check is made here, unlike Add(ICommand, bool); a null command throws when its
      // type is read.
      SetLocalizedText(command);
      return this.Insert(index, CommandBarItemType.Command, command.Name, command.Text, command.ToolTipText,
        ServiceHelpers.GetSmallImage(command), command.ShortcutKeys, null, command);
    }

    /// <summary>
    /// Inserts a new item of the specified type at the specified index.
    /// </summary>
    /// <param name="index">The index to insert at.</param>
    /// <param name="type">The type of item to insert.</param>
    public ICommandBarItem Insert(int index, CommandBarItemType type)
    {
      return this.Insert(index, type, string.Empty, string.Empty);
    }

    public ICommandBarItem Insert(int index, Image image)
    {
      return this.Insert(index, null, image);
    }

    public ICommandBarItem Insert(int index, string name)
    {
      return this.Insert(index, name, '\0');
    }

    public ICommandBarItem Insert(int index, string name, char accelerator)
    {
      return this.Insert(index, name, this.Application.GetLocalizedString(name, accelerator), (Keys)0);
    }

    public ICommandBarItem Insert(int index, string name, EventHandler onClick)
    {
      return this.Insert(index, name, this.Application.GetLocalizedString(name), onClick);
    }

    public ICommandBarItem Insert(int index, string name, Image image)
    {
      return this.Insert(index, name, this.Application.GetLocalizedString(name), image, null);
    }

    public ICommandBarItem Insert(int index, string name, Keys shortcutKeys, EventHandler onClick)
    {
      return this.Insert(index, name, this.Application.GetLocalizedString(name), shortcutKeys, onClick);
    }

    public ICommandBarItem Insert(int index, string name, string text)
    {
      return this.Insert(index, name, text, (EventHandler)null);
    }

    public ICommandBarItem Insert(int index, string text, Image image, EventHandler onClick)
    {
      // The first argument is the text stripped of its mnemonic and ellipsis, used as the key, and
      // the raw text is the caption. For example, "&Save..." gives the key "Save".
      return this.Insert(index, RemoveMnemonic(text), text, image, onClick);
    }

    public ICommandBarItem Insert(int index, string text, Image image, Keys shortcutKeys)
    {
      return this.Insert(index, RemoveMnemonic(text), text, image, shortcutKeys);
    }

    public ICommandBarItem Insert(int index, string text, Image image, Keys shortcutKeys, EventHandler onClick)
    {
      return this.Insert(index, RemoveMnemonic(text), text, image, shortcutKeys, onClick);
    }

    public ICommandBarItem Insert(int index, string text, Keys shortcutKeys)
    {
      return this.Insert(index, RemoveMnemonic(text), text, shortcutKeys);
    }

    public ICommandBarItem Insert(int index, string name, string text, Keys shortcutKeys)
    {
      return this.Insert(index, name, text, shortcutKeys, null);
    }

    public ICommandBarItem Insert(int index, string name, string text, Keys shortcutKeys, EventHandler onClick)
    {
      return this.Insert(index, name, text, null, shortcutKeys, onClick);
    }

    public ICommandBarItem Insert(int index, string name, string text, Image image, EventHandler onClick)
    {
      return this.Insert(index, name, text, image, 0, onClick);
    }

    public ICommandBarItem Insert(int index, string name, string text, Image image)
    {
      return this.Insert(index, name, text, image, 0);
    }

    public ICommandBarItem Insert(int index, string name, string text, Image image, Keys shortcutKeys)
    {
      return this.Insert(index, name, text, image, shortcutKeys, null);
    }

    public ICommandBarItem Insert(int index, string name, string text, Image image, Keys shortcutKeys, EventHandler onClick)
    {
      return this.Insert(index, CommandBarItemType.Command, name, text, image, shortcutKeys, onClick);
    }

    public ICommandBarItem Insert(int index, CommandBarItemType type, string name)
    {
      return this.Insert(index, type, name, string.Empty);
    }

    public ICommandBarItem Insert(int index, CommandBarItemType type, string name, string text)
    {
      return this.Insert(index, type, name, text, (Image)null);
    }

    public ICommandBarItem Insert(int index, CommandBarItemType type, string name, string text, EventHandler onClick)
    {
      return this.Insert(index, type, name, text, 0, onClick);
    }

    public ICommandBarItem Insert(int index, CommandBarItemType type, string name, string text, Keys shortcutKeys)
    {
      return this.Insert(index, type, name, text, shortcutKeys, null);
    }

    public ICommandBarItem Insert(int index, CommandBarItemType type, string name, string text, Keys shortcutKeys, EventHandler onClick)
    {
      return this.Insert(index, type, name, text, null, shortcutKeys, onClick);
    }

    public ICommandBarItem Insert(int index, CommandBarItemType type, string name, string text, Image image)
    {
      return this.Insert(index, type, name, text, image, 0);
    }

    public ICommandBarItem Insert(int index, CommandBarItemType type, string name, string text, Image image, EventHandler onClick)
    {
      return this.Insert(index, type, name, text, image, 0, onClick);
    }

    public ICommandBarItem Insert(int index, CommandBarItemType type, string name, string text, Image image, Keys shortcutKeys)
    {
      return this.Insert(index, type, name, text, image, shortcutKeys, null);
    }

    public ICommandBarItem Insert(int index, CommandBarItemType type, string name, string text, Image image, Keys shortcutKeys, EventHandler onClick)
    {
      return this.Insert(index, type, name, text, image, shortcutKeys, onClick, null);
    }

    public ICommandBarItem Insert(int index, CommandBarItemType type, string name, string text, string toolTipText,
      Image image, Keys shortcutKeys,
      EventHandler onClick)
    {
      return this.Insert(index, type, name, text, toolTipText, image, shortcutKeys, onClick, null);
    }

    public ICommandBarItem Insert(int index, string name, string text, EventHandler onClick)
    {
      return this.Insert(index, name, text, 0, onClick);
    }

    /// <summary>
    /// Inserts a separator at the specified index.
    /// </summary>
    /// <param name="index">The index to insert at.</param>
    public void InsertSeparator(int index)
    {
      this.Insert(index, CommandBarItemType.Separator);
    }

    /// <summary>
    /// Removes a system <see cref="ICommandBarItem"/> to the collection of the specified type. To register a custom derived class, call
    /// <see cref="ComponentCollection{TKey,TItem}.RegisterCollectionType">RegisterCollectionType</see>.
    /// </summary>
    /// <typeparam name="T">The type of command to remove. You must register the type first.</typeparam>
    /// <returns>True is the command is removed, false otherwise.</returns>
    public bool Remove<T>() where T : ICommand
    {
      // Only the first item that matches T is removed; any others stay.
      int index = this.IndexOf<T>();
      if (index != -1)
      {
        this.RemoveAt(index);
      }

      return index != -1;
    }


    /// <summary>
    /// Removes a command with the specified name.
    /// </summary>
    /// <param name="name">The name of the command to remove.</param>
    public void Remove(string name)
    {
      // How the indexer behaves when the name is missing is set by the base collection.
      this.RemoveItem(this[name]);
    }

    /// <summary>
    /// Removes the command at the specified location.
    /// </summary>
    /// <param name="index">The zero-based index.</param>
    public void RemoveAt(int index)
    {
      // The item is looked up by index and then removed as that item, so the removal goes through
      // RemoveItem and any override of it.
      this.RemoveItem(this[index]);
    }

    #endregion
  }

  #endregion
}
