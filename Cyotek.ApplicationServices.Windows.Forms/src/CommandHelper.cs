// Helpers that build and refresh the tool strip items of the generation A command strips and run their commands (the
// classes are missing from the parts; each strip names its own helper, all share one implementation).
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  /// <summary>
  /// The wrapper classes below forward to this class, so setting up and refreshing an item behave
  /// the same whichever helper a strip calls.
  /// </summary>
  internal static class CommandHelper
  {
    #region Methods

    /// <summary>
    /// Runs the command as it asks, awaited or not. The hosts call this from async void click handlers, whose
    /// exceptions reach no caller, so a failure is handed to the command manager, whose handler shows it.
    /// </summary>
    public static async Task ExecuteAsync(ICommand command, CommandSource commandSource, params object[] arguments)
    {
      // Asynchronous commands are awaited inside the try block, so their failures are caught here
      // as well. A synchronous command runs inline, and the returned task completes once it
      // returns.
      try
      {
        if (command.AsynchronousExecution)
        {
          await command.ExecuteAsync(commandSource, arguments);
        }
        else
        {
          command.Execute(commandSource, arguments);
        }
      }
      catch (Exception ex)
      {
        // If the handler returns true, the exception counts as handled and is dropped; if it
        // returns false, the bare throw rethrows it with its original stack. The cast requires the
        // current command manager to be a CommandManager; any other type throws inside the catch
        // block.
        if (!((CommandManager)ServiceManager.Current.CommandManager).ExceptionHandler(command.GetType(), command, ex))
        {
          throw;
        }
      }
    }

    /// <summary>
    /// Names the item after the command, so strips can find it by the command's name.
    /// </summary>
    public static void InitializeUi(ToolStripItem item, ICommand command)
    {
      // Only the name and texts are set here; enabled, visible, image and checked state come from
      // UpdateUi.
      item.Name = command.Name;
      item.Text = command.Text;
      item.ToolTipText = command.ToolTipText;
    }

    /// <summary>
    /// Copies the command's state onto the item; visibility maps to Available, the item's own setting.
    /// </summary>
    public static void UpdateUi(ICommand command, ToolStripItem item)
    {
      ToolStripMenuItem menuItem;
      ToolStripButton button;

      // A null command returns before any property of the item is touched.
      if (command == null)
      {
        return;
      }

      item.Enabled = command.Enabled;
      item.Available = command.Visible;
      item.Text = command.Text;
      item.ToolTipText = command.ToolTipText;

      // The image is only replaced, never cleared, so a command without a small image leaves the
      // item's current image in place.
      if (command.SmallImage != null)
      {
        item.Image = command.SmallImage;
      }

      // Only menu items and buttons take the Selected state; any other item type ignores it.
      menuItem = item as ToolStripMenuItem;
      button = item as ToolStripButton;

      if (menuItem != null)
      {
        menuItem.Checked = command.Selected;
      }
      else if (button != null)
      {
        button.Checked = command.Selected;
      }
    }

    #endregion
  }

  /// <summary>
  /// Each method only forwards to CommandHelper under another name.
  /// </summary>
  internal static class CommandExtensions
  {
    #region Methods

    public static void SetUserInterfaceElement(ToolStripItem item, ICommand command)
    {
      CommandHelper.InitializeUi(item, command);
    }

    public static void UpdateUserInterfaceElement(ICommand command, ToolStripItem item)
    {
      CommandHelper.UpdateUi(command, item);
    }

    #endregion
  }

  /// <summary>
  /// Each method only forwards to CommandHelper under another name.
  /// </summary>
  internal static class CommandFactory
  {
    #region Methods

    public static void ConfigureToolStripItem(ToolStripItem item, ICommand command)
    {
      CommandHelper.InitializeUi(item, command);
    }

    public static void UpdateToolStripItem(ICommand command, ToolStripItem item)
    {
      CommandHelper.UpdateUi(command, item);
    }

    #endregion
  }

  /// <summary>
  /// Each method forwards to CommandHelper or MenuHelpers.
  /// </summary>
  internal static class ToolStripItemHelpers
  {
    #region Methods

    public static ToolStripItem CreateMenuItem(CommandDropDownItem item, EventHandler clickHandler)
    {
      return MenuHelpers.ToMenuItem(item, clickHandler);
    }

    public static void InitializeItem(ToolStripItem item, ICommand command)
    {
      CommandHelper.InitializeUi(item, command);
    }

    public static void UpdateItem(ICommand command, ToolStripItem item)
    {
      CommandHelper.UpdateUi(command, item);
    }

    public static void UpdateMenuItem(ToolStripItem item, CommandDropDownItem data)
    {
      MenuHelpers.UpdateMenuItem(item, data);
    }

    #endregion
  }

  internal static class MenuHelpers
  {
    #region Methods

    public static IMenuItem AddMenuItem(ToolStripItemCollection items, ICommand command, Keys shortcutKeys, object tag, bool toggle, EventHandler commandChanged, bool beginGroup)
    {
      // An index of -1 appends the item, with a leading separator when beginGroup is set and the
      // collection is not empty.
      return InsertMenuItem(items, command, shortcutKeys, tag, toggle, commandChanged, beginGroup, -1);
    }

    public static void AddSeparator(ToolStripItemCollection items)
    {
      InsertSeparator(items, -1);
    }

    public static IMenu InsertMenu(int index, ToolStripItemCollection items, string name, string text, Image image)
    {
      CommandToolStripMenuItem menu;

      // The menu is built from its text alone and carries no command. The name is the key that
      // IndexOfKey lookups use.
      menu = new CommandToolStripMenuItem(text) { Name = name, Image = image };
      Insert(items, index, menu);

      return menu;
    }

    /// <summary>
    /// A tool strip item passed as the tag is added as it is; otherwise a command item (or, without a command, a
    /// plain item raising <paramref name="clickHandler"/>) is created, keyed by the command's name.
    /// </summary>
    public static IMenuItem InsertMenuItem(ToolStripItemCollection items, ICommand command, Keys shortcutKeys, object tag, bool toggle, EventHandler commandChanged, bool beginGroup, int index, string name = null, string text = null, Image image = null, EventHandler clickHandler = null)
    {
      ToolStripItem item;

      item = tag as ToolStripItem;

      if (item == null)
      {
        CommandToolStripMenuItem menuItem;

        if (command != null)
        {
          // The caller's tag goes into Tag. CheckOnClick makes a toggle item flip its own Checked
          // state when it is clicked.
          menuItem = new CommandToolStripMenuItem(command, shortcutKeys) { Name = command.Name, Tag = tag, CheckOnClick = toggle };

          // One handler is subscribed to all five change events, so a change to enabled, visible,
          // text, selected or image state reaches it.
          if (commandChanged != null)
          {
            command.EnabledChanged += commandChanged;
            command.VisibleChanged += commandChanged;
            command.TextChanged += commandChanged;
            command.SelectedChanged += commandChanged;
            command.SmallImageChanged += commandChanged;
          }
        }
        else
        {
          menuItem = new CommandToolStripMenuItem(text) { Name = name, Image = image };

          if (clickHandler != null)
          {
            menuItem.Click += clickHandler;
          }
        }

        item = menuItem;
      }

      // A separator is added only when something would come before the item: when appending, the
      // collection must not be empty; when inserting, index must be above 0. The index then moves
      // up one so the item lands after its separator. For example, index 3 puts the separator at 3
      // and the item at 4.
      if (beginGroup && (index == -1 ? items.Count : index) > 0)
      {
        Insert(items, index, new ToolStripSeparator());
        index = index == -1 ? -1 : index + 1;
      }

      Insert(items, index, item);

      // The result is null when the item is not an IMenuItem, for example a plain tool strip item
      // passed in as the tag.
      return item as IMenuItem;
    }

    public static void InsertSeparator(ToolStripItemCollection items, int index)
    {
      Insert(items, index, new ToolStripSeparator());
    }

    public static ToolStripItem ToMenuItem(CommandDropDownItem item, EventHandler clickHandler)
    {
      ToolStripMenuItem result;

      // Key becomes the item's Name. The whole data object is kept in Tag, where a click handler
      // can read it back through the sender.
      result = new ToolStripMenuItem(item.Text, item.Image, clickHandler) { Name = item.Key, Tag = item, ShortcutKeys = item.ShortcutKeys };

      return result;
    }

    public static void UpdateElement(ICommand command, ToolStripItem item)
    {
      CommandHelper.UpdateUi(command, item);
    }

    public static void UpdateMenuItem(ToolStripItem item, CommandDropDownItem data)
    {
      // Null data leaves the item unchanged. Unlike UpdateUi, a null Image here does clear the
      // item's image.
      if (data != null)
      {
        item.Text = data.Text;
        item.Image = data.Image;
      }
    }

    internal static void Insert(ToolStripItemCollection items, int index, ToolStripItem item)
    {
      // Any negative index, or one at or past Count, appends, so -1 works as the append value and
      // an out-of-range index never throws. For example, index 7 on a collection of 5 items
      // appends at position 5.
      if (index < 0 || index >= items.Count)
      {
        items.Add(item);
      }
      else
      {
        items.Insert(index, item);
      }
    }

    #endregion
  }

  /// <summary>
  /// The menu helpers of the strips that are not menu items; the last flag hides the shortcut keys.
  /// </summary>
  internal static class StripUtility
  {
    #region Methods

    public static IMenu AddMenu(int index, ToolStripItemCollection items, string name, string text, Image image)
    {
      return MenuHelpers.InsertMenu(index, items, name, text, image);
    }

    public static IMenuItem AddMenuItem(ToolStripItemCollection items, ICommand command, Keys shortcutKeys, object tag, bool toggle, EventHandler commandChanged, bool hideShortcutKeys)
    {
      // The last flag goes to this class's InsertMenuItem as hideShortcutKeys.
      return InsertMenuItem(items, command, shortcutKeys, tag, toggle, commandChanged, hideShortcutKeys, -1);
    }

    public static void AddSeparator(ToolStripItemCollection items)
    {
      MenuHelpers.AddSeparator(items);
    }

    public static IMenuItem InsertMenuItem(ToolStripItemCollection items, ICommand command, Keys shortcutKeys, object tag, bool toggle, EventHandler commandChanged, bool hideShortcutKeys, int index, string name = null, string text = null, Image image = null, EventHandler clickHandler = null)
    {
      IMenuItem result;

      // beginGroup is always passed as false, so this path never adds an automatic separator. The
      // check below leaves any result that is not a ToolStripMenuItem unchanged.
      result = MenuHelpers.InsertMenuItem(items, command, shortcutKeys, tag, toggle, commandChanged, false, index, name, text, image, clickHandler);

      if (hideShortcutKeys && result is ToolStripMenuItem menuItem)
      {
        menuItem.ShowShortcutKeys = false;
      }

      return result;
    }

    public static void InsertSeparator(ToolStripItemCollection items, int index)
    {
      MenuHelpers.InsertSeparator(items, index);
    }

    #endregion
  }

  /// <summary>
  /// Builds the items of the generation A tool and status strips.
  /// </summary>
  internal static class QuickOperations
  {
    #region Methods

    public static IToolbarButton AddHyperlink(ToolStripItemCollection items, int index, string name, string text, string toolTipText, Image image, int size, string uri)
    {
      CommandToolStripStatusLabel label;

      // The link is built on a plain label. The uri is stored in Tag and captured by the click
      // handler, which parses it on every click, so a malformed string throws when it is clicked,
      // not here.
      label = (CommandToolStripStatusLabel)AddLabel(items, index, name, text, toolTipText, image, size);
      label.IsLink = true;
      label.Tag = uri;
      label.Click += (sender, e) => ServiceManager.Current.Application.LaunchUri(new Uri(uri));

      return label;
    }

    public static IToolbarButton AddLabel(ToolStripItemCollection items, int index, string name, string text, string toolTipText, Image image, int size)
    {
      CommandToolStripStatusLabel label;

      label = new CommandToolStripStatusLabel { Name = name, Text = text, ToolTipText = toolTipText, Image = image };

      // A size above 0 fixes the width; 0 or less keeps the label auto-sized.
      if (size > 0)
      {
        label.AutoSize = false;
        label.Width = size;
      }

      MenuHelpers.Insert(items, index, label);

      return label;
    }

    public static IToolbarButton AddProgressBar(ToolStripItemCollection items, IProgressBarCommand command, int width)
    {
      CommandToolStripProgressBar item;

      // Unlike the other builders, this one takes no index and always appends.
      item = new CommandToolStripProgressBar(command, width);
      items.Add(item);

      return item;
    }

    public static void AddSeparator(ToolStripItemCollection items, int index = -1)
    {
      MenuHelpers.InsertSeparator(items, index);
    }

    public static IToolbarButton InsertButton(ToolStripItemCollection items, int index, ICommand command, bool includeLabel, bool toggle)
    {
      CommandToolStripButton button;

      // toggle sets CheckOnClick, so the button flips its own Checked state when clicked.
      button = new CommandToolStripButton(command, includeLabel) { CheckOnClick = toggle };
      MenuHelpers.Insert(items, index, button);

      return button;
    }

    public static IToolbarButton InsertComboBox(ToolStripItemCollection items, int index, IListCommand command, int width)
    {
      CommandToolStripComboBox comboBox;

      comboBox = new CommandToolStripComboBox(command, width);
      MenuHelpers.Insert(items, index, comboBox);

      return comboBox;
    }

    public static IToolbarButton InsertSplitButton(ToolStripItemCollection items, int index, IListCommand command, bool includeLabel, Image image)
    {
      CommandToolStripSplitButton button;

      button = new CommandToolStripSplitButton(command, includeLabel);

      // A null image keeps whatever image the button set up from its command.
      if (image != null)
      {
        button.Image = image;
      }

      MenuHelpers.Insert(items, index, button);

      return button;
    }

    public static string TranslateControlString(string text)
    {
      return text.TranslateRunTime();
    }

    #endregion
  }
}
