/*
 * Copies settings both ways between tool strip items and the flags of the IVisualComponent each
 * item must also implement; otherwise the cast throws. The Apply methods push the component's
 * behaviour and state flags onto the item, and the Extract methods read the item's current
 * settings back into those flags. ComputeItemWidth gives a spring item its share of the free width
 * on a horizontal strip.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  internal static class ToolStripItemExtensions
  {
    #region Public Methods

    public static void ApplyBehaviorOptions(this ToolStripItem e)
    {
      IVisualComponent component;

      // Items of other kinds still have their flags read; they just change no property here.
      component = (IVisualComponent)e;

      if (e is ToolStripMenuItem menuItem)
      {
        menuItem.ShowShortcutKeys = component.BehaviorOptions.HasFlag(VisualComponentBehavior.ShowShortCutKeys);
        menuItem.CheckOnClick = component.BehaviorOptions.HasFlag(VisualComponentBehavior.ToggleOnClick);
      }
      else if (e is ToolStripButton button)
      {
        button.CheckOnClick = component.BehaviorOptions.HasFlag(VisualComponentBehavior.ToggleOnClick);
      }
      else if (e is ToolStripStatusLabel status)
      {
        status.Spring = component.BehaviorOptions.HasFlag(VisualComponentBehavior.Spring);
        // A spring label is stretched across the strip, so its text is left-aligned; otherwise it
        // is centred.
        status.TextAlign = status.Spring
            ? ContentAlignment.MiddleLeft
            : ContentAlignment.MiddleCenter;
      }
    }

    public static void ApplyState(this ToolStripItem e)
    {
      IVisualComponent component;

      component = (IVisualComponent)e;

      e.Enabled = component.State.HasFlag(VisualComponentState.Enabled);
      e.Visible = component.State.HasFlag(VisualComponentState.Visible);

      if (e is ToolStripMenuItem menuItem)
      {
        // Only menu items and buttons carry a checked state; other kinds ignore the flag.
        menuItem.Checked = component.State.HasFlag(VisualComponentState.Checked);
      }
      else if (e is ToolStripButton button)
      {
        button.Checked = component.State.HasFlag(VisualComponentState.Checked);
      }
    }

    public static void ExtractBehaviorOptions(this ToolStripItem e)
    {
      VisualComponentBehavior behavior;
      bool showShortCutKeys;
      bool checkOnClick;
      IVisualComponent component;

      component = (IVisualComponent)e;

      // Starting from the current options keeps every other flag, such as Spring, untouched; only
      // these two bits are rewritten.
      behavior = component.BehaviorOptions;

      if (e is ToolStripMenuItem menuItem)
      {
        showShortCutKeys = menuItem.ShowShortcutKeys;
        checkOnClick = menuItem.CheckOnClick;
      }
      else if (e is ToolStripButton button)
      {
        showShortCutKeys = false;
        checkOnClick = button.CheckOnClick;
      }
      else
      {
        // Kinds that cannot show shortcuts or toggle clear both bits.
        showShortCutKeys = false;
        checkOnClick = false;
      }

      if (showShortCutKeys)
      {
        behavior |= VisualComponentBehavior.ShowShortCutKeys;
      }
      else
      {
        behavior &= ~VisualComponentBehavior.ShowShortCutKeys;
      }

      if (checkOnClick)
      {
        behavior |= VisualComponentBehavior.ToggleOnClick;
      }
      else
      {
        behavior &= ~VisualComponentBehavior.ToggleOnClick;
      }

      component.BehaviorOptions = behavior;
    }

    public static void ExtractState(this ToolStripItem e)
    {
      IVisualComponent component;
      VisualComponentState state;

      component = (IVisualComponent)e;

      state = component.State;

      if (e.Enabled)
      {
        state |= VisualComponentState.Enabled;
      }
      // An item also reports false while its tool strip is disabled (as the other forms are while
      // a dialog is shown); that is not the command's state, so the flag is kept.
      else if (e.Owner == null || e.Owner.Enabled)
      {
        state &= ~VisualComponentState.Enabled;
      }

      // Available reflects the item's own setting, whereas Visible reads false whenever the owning
      // strip is not shown.
      if (e.Available)
      {
        state |= VisualComponentState.Visible;
      }
      else
      {
        state &= ~VisualComponentState.Visible;
      }

      bool isChecked;

      if (e is ToolStripMenuItem menuItem)
      {
        isChecked = menuItem.Checked;
      }
      else if (e is ToolStripButton button)
      {
        isChecked = button.Checked;
      }
      else
      {
        // Items that cannot be checked always clear the Checked flag.
        isChecked = false;
      }

      if (isChecked)
      {
        state |= VisualComponentState.Checked;
      }
      else
      {
        state &= ~VisualComponentState.Checked;
      }

      component.State = state;
    }

    /// <summary>
    /// Gets the available space for a spring item
    /// </summary>
    /// <returns>The size of the item, widened to its share of the free space of the owning tool strip</returns>
    public static Size ComputeItemWidth(this ToolStripItem e, Size size, Size originalSize)
    {
      ToolStrip toolStrip;

      toolStrip = e.Owner;

      // Overflow items and vertical strips keep their natural size.
      if (e.IsOnOverflow || (toolStrip.Orientation != Orientation.Horizontal))
      {
        return originalSize;
      }

      int width, count;
      Size result;

      width = toolStrip.DisplayRectangle.Width;

      if (toolStrip.OverflowButton.Visible)
      {
        // The overflow button's width and margins are taken from the free space first.
        width -= toolStrip.OverflowButton.Width + toolStrip.OverflowButton.Margin.Horizontal;
      }

      count = 0;

      foreach (ToolStripItem item in toolStrip.Items)
      {
        if (!item.IsOnOverflow)
        {
          // Spring items, this one included, give up only their margins; every other visible item
          // gives up its width and margins.
          if (item is IEditableCommandBarItem editableItem && editableItem.Spring)
          {
            count++;
            width -= item.Margin.Horizontal;
          }
          else if (item is IComboBoxCommandBarItem comboBoxInfo && comboBoxInfo.Spring)
          {
            count++;
            width -= item.Margin.Horizontal;
          }
          else
          {
            width = width - item.Width - item.Margin.Horizontal;
          }
        }
      }

      // Worked example: a 500-pixel strip, one 100-wide item with 2 pixels of margin, and two
      // spring items with 2 each leaves 500 - 102 - 2 - 2 = 394, then 394 / 2 = 197 per spring
      // item. With one spring item the division is skipped.
      if (count > 1)
      {
        width /= count;
      }

      // Never shrinks below the original width, even when the strip is too narrow.
      if (width < originalSize.Width)
      {
        width = originalSize.Width;
      }

      // Height comes from the size passed in; only the width changes.
      result = size;
      result.Width = width;

      return result;
    }

    #endregion Public Methods
  }
}
