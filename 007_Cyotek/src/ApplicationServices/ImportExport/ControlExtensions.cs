/*
 * Finds, focuses and restyles controls by walking a control tree breadth-first with a queue.
 * FocusFirstTabStop searches with the IsFocusTarget filter, sets the match as the active control
 * of its nearest container, and then focuses it. ApplyFont passes a font down the tree while
 * keeping each leaf control's own style.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.ImportExport
{
  internal static class ControlExtensions
  {
    #region Static Methods

    /// <summary>
    /// Searches level by level, so a match nearer the root wins over a deeper one, and null is
    /// returned when nothing in the tree matches.
    /// </summary>
    public static Control FindDescendant(this Control control, Predicate<Control> test)
    {
      Control result = null;

      if (test(control))
      {
        result = control;
      }
      else
      {
        var queue = new Queue<Control>();

        queue.Enqueue(control);

        while (queue.Count > 0)
        {
          var current = queue.Dequeue();

          if (test(current))
          {
            result = current;
            break;
          }

          var children = current.Controls;

          for (var i = 0; i < children.Count; i++)
          {
            queue.Enqueue(children[i]);
          }
        }
      }

      return result;
    }

    public static void FocusFirstTabStop(this Control control)
    {
      if (control != null)
      {
        var first = control.FindDescendant(IsFocusTarget);

        if (first != null)
        {
          FocusControl(control, first);

          first.Focus();
        }
      }
    }

    public static void ApplyMessageBoxFont(this Control control)
    {
      ApplyFont(control, SystemFonts.MessageBoxFont);
    }

    public static void ApplyFont(this Control control, Font font)
    {
      var queue = new Queue<Control>();
      var nodes = queue;

      nodes.Enqueue(control);

      while (queue.Count > 0)
      {
        var node = queue.Dequeue();

        // Containers are only descended into and keep their own font; any other control gets the
        // font, but its children are not visited.
        if (node is ScrollableControl || node is IContainerControl)
        {
          foreach (Control child in node.Controls)
          {
            queue.Enqueue(child);
          }
        }
        else
        {
          // Keeps the leaf's style: a bold label given a regular font gets a bold font from
          // FontFactory.Create, while a regular label shares the passed font.
          var nodeStyle = node.Font.Style;

          node.Font = nodeStyle == font.Style
                        ? font
                        : FontFactory.Create(font, nodeStyle);
        }
      }
    }

    /// <summary>
    /// Starts with control itself and climbs through its parents to the first ContainerControl; if
    /// the chain has none, nothing is set.
    /// </summary>
    private static void FocusControl(Control control, Control activeControl)
    {
      while (true)
      {
        if (control is ContainerControl containerControl)
        {
          containerControl.ActiveControl = activeControl;
          break;
        }

        var parent = control.Parent;

        if (parent == null)
        {
          break;
        }

        control = parent;
      }
    }

    /// <summary>
    /// Containers, tab controls and tool strips are never chosen, but FindDescendant still searches
    /// inside them.
    /// </summary>
    private static bool IsFocusTarget(Control control)
    {
      return control.TabStop
             && control.Visible
             && !(control is ContainerControl)
             && !(control is TabControl)
             && !(control is ToolStrip);
    }

    #endregion
  }
}
