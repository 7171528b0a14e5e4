/*
 * Keeps a CommandBarItems collection in step with a WinForms ToolStripItemCollection and builds
 * the concrete tool strip items for it. CreateItem maps a CommandBarItemType to a concrete item
 * class, with Default standing for the type given at construction. It then copies the command's
 * state and options onto the new item, fills in its text, image and tooltip, and finally attaches
 * the command. Clearing, inserting and removing change the host collection first and then the base
 * list.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  public abstract class CommandToolStripItems : CommandBarItems
  {
    #region  Instance Fields

    /// <summary>
    /// This type replaces CommandBarItemType.Default in CreateItem.
    /// </summary>
    private CommandBarItemType _defaultType;

    private ToolStripItemCollection _host;

    #endregion

    #region  Constructors

    protected CommandToolStripItems(IApplication application, ToolStripItemCollection host, CommandBarItemType defaulType) 
      : base(application)
    {
      this.Host = host;
      this.DefaultType = defaulType;
    }

    /// <summary>
    /// Adds an Owner to the three-argument setup; the plain constructor leaves Owner unset.
    /// </summary>
    protected CommandToolStripItems(IApplication application, ToolStripItemCollection host, CommandBarItemType defaulType, ICommandBarItem owner)
      : this(application, host, defaulType)
    {
      this.Owner = owner;
    }

    #endregion

    #region  Properties

    protected CommandBarItemType DefaultType
    {
      get { return _defaultType; }
      set { _defaultType = value; }
    }

    protected ToolStripItemCollection Host
    {
      get { return _host; }
      set { _host = value; }
    }

    #endregion

    #region  Methods

    protected override void ClearItems()
    {
      // The host's tool strip items are cleared before the base list, so both end up empty.
      this.Host.Clear();

      base.ClearItems();
    }

    protected override ICommandBarItem CreateItem(CommandBarItemType type, string name, string text, string toolTipText, Image image, Keys shortcutKeys, EventHandler onClick, ICommand command)
    {
      ToolStripItem item;

      if (type == CommandBarItemType.Default)
      {
        // If DefaultType is itself Default or another unhandled value, the switch below throws
        // ArgumentOutOfRangeException.
        type = this.DefaultType;
      }

      switch (type)
      {
        case CommandBarItemType.Menu:
          item = new CommandToolStripMenuItem();
          IVisualComponent menuComponent = (IVisualComponent)item;
          menuComponent.ShortcutKeys = shortcutKeys;
          // When a command is given, this None is later replaced by command.BehaviorOptions.
          menuComponent.BehaviorOptions = VisualComponentBehavior.None;
          break;

        case CommandBarItemType.Separator:
          item = new CommandToolStripSeparatorItem();
          break;

        case CommandBarItemType.Button:
          // A button shows only its image, unless the command's state includes ShowText.
          item = new CommandToolStripButton { DisplayStyle = ToolStripItemDisplayStyle.Image };
          break;

        case CommandBarItemType.Label:
          item = new CommandToolStripLabelItem();
          break;

        case CommandBarItemType.ComboBox:
          item = new CommandBarComboBox();
          break;

        case CommandBarItemType.TextBox:
          item = new CommandBarTextBox();
          break;

        case CommandBarItemType.StatusLabel:
          item = new StatusLabelCommandBarItem();
          break;

        case CommandBarItemType.ProgressBar:
          // AutoSize is turned off so these items keep a size set on them instead of sizing to
          // their content.
          item = new ToolStripProgressCommandBarItem { AutoSize = false };
          break;

        case CommandBarItemType.TrackBar:
          item = new TrackBarCommandItem { AutoSize = false };
          break;

        case CommandBarItemType.SplitButton:
          item = new SplitButtonCommandBarItem();
          break;

        default:
          throw new ArgumentOutOfRangeException(Properties.Resources.COMMANDITEM_UNKNOWN_ITEM_TEXT, (object)type, "type");
      }

      ICommandBarItem commandBarItem = (ICommandBarItem)item;
      commandBarItem.Application = this.Application;

      if (command != null)
      {
        // State and behavior options are copied before Command is assigned, so they are in place
        // when the binding is made.
        commandBarItem.State = command.State;
        commandBarItem.BehaviorOptions = command.BehaviorOptions;

        if ((command.State & VisualComponentState.DefaultItem) != 0)
        {
          item.Font = FontFactory.Create(item.Font, FontStyle.Bold);
        }

        if ((command.State & VisualComponentState.ShowText) != 0)
        {
          item.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
        }

        commandBarItem.Command = command;
      }
      else
      {
        // With no command, the item gets the flags for being hidden and disabled while it has no
        // command; it starts shown and enabled, as a menu that only holds other items must be.
        commandBarItem.State = VisualComponentState.Enabled | VisualComponentState.Visible | VisualComponentState.HideWhenNoCommand | VisualComponentState.DisableWhenNoCommand;
      }

      if (string.IsNullOrEmpty(toolTipText))
      {
        if (!string.IsNullOrEmpty(text))
        {
          // A missing tooltip falls back to the text passed through StripEllipsis and
          // RemoveMnemonic; with both empty, the tooltip stays as given.
          toolTipText = text.StripEllipsis().RemoveMnemonic();
        }
      }

      item.Name = name;

      item.Text = text;
      item.Image = image;

      // Menu items never get a tooltip, even a derived one.
      if (type != CommandBarItemType.Menu)
      {
        item.ToolTipText = toolTipText;
      }

      if (onClick != null)
      {
        item.Click += onClick;
      }

      if (command != null)
      {
        // Attach runs last, once the name, text, image, tooltip and click handler are all set.
        command.Attach(type, item);
      }

      return commandBarItem;
    }

    protected override void InsertItem(int index, ICommandBarItem item)
    {
      // Every item must be a ToolStripItem, or the cast throws. The host gets the same index as
      // the base list, so positions only line up while the host holds just the items added through
      // this collection.
      this.Host.Insert(index, (ToolStripItem)item);

      base.InsertItem(index, item);
    }

    protected override bool RemoveItem(ICommandBarItem item)
    {
      this.Host.Remove((ToolStripItem)item);

      return base.RemoveItem(item);
    }

    #endregion
  }
}
