/*
 * Adds custom commands to a form's window menu and runs a supplied Action when one is chosen.
 * Items added before the form has a window handle are queued as MenuItemEntry records and replayed
 * when HandleCreated fires; items added later go straight into the native menu. Once the menu is
 * built, the instance registers itself as an application message filter. It then watches
 * WM_SYSCOMMAND messages for the owner's window and maps the command id back to an action. Closing
 * the form removes the filter and drops the owner, the actions and any queued entries.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Cyotek.Win32;
using static Cyotek.Win32.NativeConstants;
using static Cyotek.Win32.NativeMethods;
using static Cyotek.Win32.NativeStructs;

namespace Cyotek.Windows.Forms
{
  public sealed class SystemMenu : IMessageFilter
  {
    #region Constants

    /// <summary>
    /// Tells InsertMenuItem which MENUITEMINFO members are filled in: state, id, text and type.
    /// </summary>
    private const MIIM SYSTEM_MENU_INFO_MASK = MIIM.MIIM_STATE | MIIM.MIIM_ID | MIIM.MIIM_STRING | MIIM.MIIM_FTYPE;

    #endregion

    #region Fields

    /// <summary>
    /// Last command id handed out. Ids start at 1 and rise by one for each Add or Insert, while
    /// separators use 0 and take no id.
    /// </summary>
    private int _systemCommandStartId;

    private Form _owner;

    private List<MenuItemEntry> _systemMenuEntries;

    /// <summary>
    /// Actions in id order: the action for command id n sits at index n - 1, because every Add and
    /// Insert takes the next id and then appends exactly one action.
    /// </summary>
    private List<Action> _systemMenuActions = new List<Action>();

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="SystemMenu" /> class.
    /// </summary>
    /// <param name="owner">The owner.</param>
    /// <exception cref="System.ArgumentNullException">owner is null</exception>
    public SystemMenu(Form owner)
    {
      if (owner == null)
      {
        throw new ArgumentNullException(nameof(owner));
      }

      this._owner = owner;

      // Without a handle there is no native menu yet, so items are queued and the menu is built
      // from the HandleCreated handler.
      if (owner.IsHandleCreated)
      {
        this.AddSystemMenu();
      }
      else
      {
        owner.HandleCreated += this.Owner_HandleCreated;
      }
      owner.FormClosed += this.Owner_FormClosed;
    }

    #endregion

    #region Public Methods

    public void Add(string text, Action action)
    {
      this.Add(text, action, false);
    }

    public void AddSeparator()
    {
      if (this._owner.IsHandleCreated)
      {
        this.AppendToSystemMenu(0, null);
      }
      else
      {
        if (this._systemMenuEntries == null)
        {
          this._systemMenuEntries = new List<MenuItemEntry>();
        }

        this._systemMenuEntries.Add(new MenuItemEntry
        {
          CommandId = 0,
          Text = null,
          Kind = MenuItemKind.Append
        });
      }
    }

    public void Add(string text, Action action, bool separatorBeforeCommand)
    {
      // Example: on a new instance, two calls get ids 1 and 2, and their actions land at indexes 0
      // and 1 of the action list.
      int id = this._systemCommandStartId + 1;
      this._systemCommandStartId = id;

      if (this._owner.IsHandleCreated)
      {
        if (separatorBeforeCommand)
        {
          this.AppendToSystemMenu(0, null);
        }
        this.AppendToSystemMenu(id, text);
      }
      else
      {
        if (this._systemMenuEntries == null)
        {
          this._systemMenuEntries = new List<MenuItemEntry>();
        }

        if (separatorBeforeCommand)
        {
          this._systemMenuEntries.Add(new MenuItemEntry
            {
              CommandId = 0,
              Text = null,
              Kind = MenuItemKind.Append
            });
        }

        this._systemMenuEntries.Add(new MenuItemEntry
        {
          CommandId = id,
          Text = text,
          Kind = MenuItemKind.Append
        });
      }

      this._systemMenuActions.Add(action);
    }

    public void Insert(int index, string text, Action action)
    {
      int id = this._systemCommandStartId + 1;
      this._systemCommandStartId = id;

      if (this._owner.IsHandleCreated)
      {
        this.InsertIntoSystemMenu(id, index, text);
      }
      else
      {
        if (this._systemMenuEntries == null)
        {
          this._systemMenuEntries = new List<MenuItemEntry>();
        }

        // Position is kept so that, when replayed, the queued insert uses the same zero-based menu
        // position.
        this._systemMenuEntries.Add(new MenuItemEntry
                                    { CommandId = id, Position = index, Text = text, Kind = MenuItemKind.Insert2 });
      }

      this._systemMenuActions.Add(action);
    }


    #endregion

    #region Private Member Declarations

    private void AppendToSystemMenu(int commandId, string text)
    {
      // Passing false to GetSystemMenu returns the form's own editable copy of the window menu
      // rather than resetting it to the default.
      IntPtr systemMenu = GetSystemMenu(this._owner.Handle, false);

      if (commandId != 0)
      {
        AppendMenu(systemMenu, MFT.MFT_STRING, commandId, text);
      }
      else
      {
        // Command id 0 is the marker for a separator, so it is appended with no text.
        AppendMenu(systemMenu, MFT.MFT_SEPARATOR, 0, (string) null);
      }
    }

    private void RemoveEvents()
    {
      Application.RemoveMessageFilter(this);

      if (this._owner != null)
      {
        this._owner.FormClosed -= this.Owner_FormClosed;
        this._owner = null;
      }

      this._systemMenuActions = null;
      this._systemMenuEntries = null;
    }

    private void Owner_FormClosed(object sender, FormClosedEventArgs e)
    {
      this.RemoveEvents();
    }

    private void InsertIntoSystemMenu(int commandId, int pos, string value)
    {
      IntPtr systemMenu = GetSystemMenu(this._owner.Handle, false);
      // The text is copied to unmanaged memory for dwTypeData, and cch gives its length in
      // characters, so value must not be null.
      MENUITEMINFO info = new MENUITEMINFO
                          {
                            cbSize = Marshal.SizeOf(typeof(MENUITEMINFO)),
                            fMask = SYSTEM_MENU_INFO_MASK,
                            fType = MFT.MFT_STRING,
                            fState = MFS.MFS_ENABLED,
                            wID = commandId,
                            hbmpItem = IntPtr.Zero,
                            hbmpChecked = IntPtr.Zero,
                            hbmpUnchecked = IntPtr.Zero,
                            dwTypeData = Marshal.StringToHGlobalAuto(value),
                            dwItemData = IntPtr.Zero,
                            hSubMenu = IntPtr.Zero,
                            cch = value.Length
                          };
      // The true argument makes pos a position in the menu rather than a command id.
      InsertMenuItem(systemMenu, pos, true, ref info);
    }

    private void Owner_HandleCreated(object sender, EventArgs e)
    {
      // Unsubscribing first means the queued items are replayed only once, even if the form's
      // handle is created again later.
      this._owner.HandleCreated -= this.Owner_HandleCreated;
      AddSystemMenu();
    }

    private bool ProcessSystemMenu(ref Message m)
    {
      // Only ids from 1 to the last id given out belong to this instance; anything outside that
      // range returns false and is left for normal processing. Example: with three commands added,
      // a wParam of 2 runs the action at index 1.
      int commandId = m.WParam.ToInt32();

      if (commandId > 0 && commandId <= this._systemCommandStartId)
      {
        this._systemMenuActions[commandId - 1]();
        return true;
      }

      return false;
    }

    private void AddSystemMenu()
    {
      // The filter is registered only once the native menu exists, so WM_SYSCOMMAND handling
      // starts together with the custom items.
      Application.AddMessageFilter(this);

      if (this._systemMenuEntries != null)
      {
        foreach (MenuItemEntry entry in this._systemMenuEntries)
        {
          switch (entry.Kind)
          {
            case MenuItemKind.Append:
              this.AppendToSystemMenu(entry.CommandId, entry.Text);
              break;
            case MenuItemKind.Insert2:
              this.InsertIntoSystemMenu(entry.CommandId, entry.Position, entry.Text);
              break;
            default:
              throw new ArgumentOutOfRangeException();
          }
        }

        // The queue is cleared after replay, and later items go directly into the menu because the
        // handle now exists.
        this._systemMenuEntries = null;
      }
    }

    bool IMessageFilter.PreFilterMessage(ref Message m)
    {
      bool result;

      // The filter sees messages for every window in the application, so the target handle is
      // compared to pick out only the owner's commands. Returning true stops further handling of a
      // matched command.
      if (m.Msg == (int)WindowMessage.WM_SYSCOMMAND && m.HWnd == this._owner.Handle)
      {
        result = this.ProcessSystemMenu(ref m);
      }
      else
      {
        result = false;
      }

      return result;
    }

    #endregion

    private enum MenuItemKind
    {
      Append,

      Insert2
    }

    private class MenuItemEntry
    {
      #region Properties

      public MenuItemKind Kind { get; set; }

      public int CommandId { get; set; }

      public int Position { get; set; }

      public string Text { get; set; }

      #endregion
    }
  }
}
