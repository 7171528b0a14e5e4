using System;
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Simple layout management methods for <see cref="Control"/>
  /// </summary>
  public static class SimpleLayoutEngine
  {
    #region | Public Methods |

    /// <summary>
    /// Aligns the child control to fit with a suitable left and right position of the given parent control
    /// </summary>
    /// <remarks>Updates is the Top property the provided <paramref name="y" /> value and increments that value with the height of the control plus vertical margin.</remarks>
    /// <param name="container">The parent control.</param>
    /// <param name="child">The child to align.</param>
    /// <param name="y">The vertical position of child control, as updated by this method.</param>
    public static void AlignColumn(Control container, Control child, ref int y)
    {
      Rectangle displayRectangle;

      displayRectangle = container.DisplayRectangle;

      // Only X, Y and Width are applied, so the child keeps its own height; the Height argument is
      // ignored.
      child.SetBounds(displayRectangle.X, y, displayRectangle.Width, child.Height, BoundsSpecified.X | BoundsSpecified.Y | BoundsSpecified.Width);

      // Advance y past this child plus its bottom margin. The child's top margin is not used, so
      // spacing comes only from the bottom margins.
      y += child.Height + child.Margin.Bottom;
    }

    /// <summary>
    /// Aligns the child controls in the given parent control to fit with a suitable left and right position
    /// </summary>
    /// <remarks>This method assumes each control has adequate spacing between controls/labels (for label/text controls, include an empty label to provide adequate space).</remarks>
    /// <param name="container">The container.</param>
    public static void AlignColumn(Control container)
    {
      int top;
      Rectangle displayRectangle;
      Control.ControlCollection controls;

      controls = container.Controls;

      displayRectangle = container.DisplayRectangle;
      top = displayRectangle.Top;

      // Children are stacked in collection order, which is z-order and not necessarily the visual
      // order set in the designer.
      for (int i = 0; i < controls.Count; i++)
      {
        Control child;

        child = controls[i];
        child.SetBounds(displayRectangle.X, top, displayRectangle.Width, child.Height, BoundsSpecified.X | BoundsSpecified.Y | BoundsSpecified.Width);

        top += child.Height + child.Margin.Bottom;
      }
    }

    /// <summary>
    /// Aligns the label and the control such that the text and control baselines match.
    /// </summary>
    /// <param name="label">The label.</param>
    /// <param name="control">The control.</param>
    public static void AlignControl(Control label, Control control)
    {
      int labelBaseLine;
      int controlBaseLine;

      labelBaseLine = DesignerHelpers.GetBaselinePosition(label);

      // Int32.MaxValue means no baseline could be found. In that case the vertical position is
      // left alone and only the horizontal alignment below is applied.
      if (labelBaseLine != Int32.MaxValue)
      {
        controlBaseLine = DesignerHelpers.GetBaselinePosition(control);

        if (controlBaseLine != Int32.MaxValue)
        {
          // Shift the control so both baselines land on the same y. For example, label top 10,
          // label baseline 13 and control baseline 17 gives a control top of 6.
          control.Top = label.Top - (controlBaseLine - labelBaseLine);
        }
      }

      {
        Int32 left;

        left = GetControlHorizontalAlignment(label, control);

        if (control.Left != left)
        {
          // A right-anchored control keeps its right edge, so its width absorbs the change. Width
          // is set before Left, while Right still reflects the old position.
          if ((control.Anchor & AnchorStyles.Right) == AnchorStyles.Right)
          {
            // shorten the control
            control.Width = control.Right - left;
          }

          control.Left = left;
        }
      }
    }

    /// <summary>
    /// Aligns the label and the control in the same row at the specified left position
    /// </summary>
    /// <param name="label">The label.</param>
    /// <param name="control">The control.</param>
    /// <param name="left">The left.</param>
    public static void AlignControl(Control label, Control control, int left)
    {
      int labelBaseLine;

      labelBaseLine = DesignerHelpers.GetBaselinePosition(label);

      if (labelBaseLine != Int32.MaxValue)
      {
        int controlBaseLine;

        controlBaseLine = DesignerHelpers.GetBaselinePosition(control);

        if (controlBaseLine != Int32.MaxValue)
        {
          control.Top = label.Top - (controlBaseLine - labelBaseLine);
        }
      }

      if (control.Left != left)
      {
        if ((control.Anchor & AnchorStyles.Right) == AnchorStyles.Right)
        {
          // shorten the control
          control.Width = control.Right - left;
        }
        else
        {
          Int32 right;

          right = left + control.Width;

          // too wide so shrink to fit
          if (right > control.Parent.DisplayRectangle.Width)
          {
            control.Width = control.Parent.DisplayRectangle.Width - left;
          }
        }

        control.Left = left;
      }
    }

    /// <summary>
    /// Aligns the labels and their corresponding controls in a table
    /// </summary>
    /// <remarks>This method assumes each row has only two controls, that the first one is a <see cref="Label"/> and one row follows another.
    /// The second control must also have a similar margin property across the table.</remarks>
    /// <param name="container">The container.</param>
    public static void AlignGrid(Control container)
    {
      Control.ControlCollection controls;
      int horizontalAlignment;
      Control previous;

      container.SuspendLayout();

      controls = container.Controls;
      // The shared field column is taken as the widest label plus margins, so every field in the
      // grid starts at the same x.
      horizontalAlignment = GetControlHorizontalAlignment(container);
      previous = null;

      // The loop stops one short of the end so that i + 1 is always valid. A trailing control that
      // is not paired is therefore never aligned.
      for (int i = 0; i < controls.Count - 1; i++)
      {
        Control c1;
        Control c2;
        Label label;

        c1 = controls[i];
        c2 = controls[i + 1];
        label = c1 as Label;

        // A label followed by a non-label is a row. The field is aligned, then skipped so it is
        // not treated as a row start itself.
        if (label != null && !(c2 is Label))
        {
          // alignment of the control with its label
          AlignControl(label, c2, horizontalAlignment);
          // Skips the field that was just consumed, keeping label/field pairing in step with the
          // scan in GetControlHorizontalAlignment(Control).
          i++;

          previous = c2;
        }
        else
        {
          // alignment with previous control in same row
          if (AreControlsInSameRow(c1, previous))
          {
            AlignControl(previous, c1);
          }

          previous = c1;
        }
      }

      container.ResumeLayout();
    }

    /// <summary>
    /// Gets the control horizontal alignment.
    /// </summary>
    /// <param name="left">The left.</param>
    /// <param name="right">The right.</param>
    public static int GetControlHorizontalAlignment(Control left, Control right)
    {
      // The field starts after the left control's right edge plus both facing margins. For
      // example, Right 80, margin 3 and left margin 3 gives 86.
      return ((left.Right + left.Margin.Right) + right.Margin.Left);
    }

    /// <summary>
    /// Gets the control horizontal alignment of all controls in the given container.
    /// </summary>
    /// <param name="container">The container.</param>
    public static int GetControlHorizontalAlignment(Control container)
    {
      Int32 alignment;

      alignment = 0;

      {
        Control.ControlCollection controls;
        int i;

        controls = container.Controls;

        i = 0;
        // The scan pairs controls in the same way AlignGrid does and keeps the largest x, which is
        // 0 when there are no label/field pairs.
        while (i < controls.Count - 1)
        {
          Control control;

          control = controls[i];

          {
            Label label;
            Control next;

            label = control as Label;
            next = controls[i + 1];

            if (label != null && !(next is Label))
            {
              alignment = Math.Max(alignment, GetControlHorizontalAlignment(label, next));

              i++;
              continue;
            }
          }

          i++;
        }
      }

      return alignment;
    }

    /// <summary>
    /// Gets the control horizontal alignment relative to the given label control.
    /// </summary>
    /// <param name="label">The label.</param>
    /// <param name="control">The control.</param>
    /// <param name="current">The current.</param>
    public static int GetControlHorizontalAlignment(Label label, Control control, int current)
    {
      int left;

      // The result never goes below current, so repeated calls build up a running maximum over
      // several labels.
      left = Math.Max(current, label.Right + label.Margin.Right + control.Margin.Left);

      return left;
    }

    #endregion

    #region | Methods |

    private static bool AreControlsInSameRow(Control first, Control second)
    {
      if (second != null)
      {
        // The rows count as the same when either control's top lies within the other's vertical
        // span, with the edges included.
        if (first.Top >= second.Top && first.Top <= second.Bottom || second.Top >= first.Top && second.Top <= first.Bottom)
        {
          return true;
        }
      }

      return false;
    }

    #endregion
  }
}
