/*
 * Arranges the visible child controls of a FlowLayoutPanel in rows from left to right, starting a
 * new row when needed. Layout walks the controls in collection order. It keeps a left/top cursor
 * and the height of the tallest control in the current row. GetLabelWidth runs first so that, with
 * AlignLabels on, every visible Label takes the same width. Each row break comes from the
 * control's flow break setting, from a lookahead in NextGroupFits, or from whether the next
 * control fits. GetLayoutWidth gives the widths used in those checks.
 */
namespace Cyotek.Windows.Forms
{
  using System;
  using System.Drawing;
  using System.Windows.Forms;
  using System.Windows.Forms.Layout;

  /// <summary>
  /// Provides a layout engine for the <see cref="FlowLayoutPanel"/> control.
  /// </summary>
  public class FlowLayoutEngine : LayoutEngine
  {
    #region Constants

    #region Internal Fields

    /// <summary>
    /// Created once in the static constructor. Layout keeps its working state in locals, so one
    /// shared instance serves every panel.
    /// </summary>
    internal static readonly FlowLayoutEngine Instance;

    #endregion Internal Fields

    #endregion Constants

    #region Static Constructors

    static FlowLayoutEngine()
    {
      FlowLayoutEngine.Instance = new FlowLayoutEngine();
    }

    #endregion Static Constructors

    #region Methods

    /// <summary>
    ///  Performs the layout for the given container.
    /// </summary>
    /// <param name="container">The <see cref="object"/> containing the controls to layout.</param>
    /// <param name="layoutEventArgs">Specifies whether changes are internal or external to the container.</param>
    /// <returns>Returns a <see cref="T:System.Boolean"/> flag indicating whether or not the parent's bounds need adjusting.</returns>
    public override bool Layout(object container, LayoutEventArgs layoutEventArgs)
    {
      bool result;
      FlowLayoutPanel flowLayoutPanel = container as FlowLayoutPanel;
      if (flowLayoutPanel != null)
      {
        Rectangle displayRectangle = flowLayoutPanel.DisplayRectangle;
        Control.ControlCollection controls = flowLayoutPanel.Controls;
        bool alignLabels = flowLayoutPanel.AlignLabels;
        int labelWidth = this.GetLabelWidth(flowLayoutPanel);
        Point location = displayRectangle.Location;
        int left = location.X;
        int top = location.Y;
        Size spacing = flowLayoutPanel.Spacing;
        int horizontalSpacing = spacing.Width;
        int verticalSpacing = spacing.Height;
        int rowHeight = 0;

        for (int index = 0; index < controls.Count; index++)
        {
          Control control = controls[index];
          if (control.Visible)
          {
            bool isLabel = control is Label;
            int width;
            if (isLabel && alignLabels)
            {
              width = labelWidth;
            }
            else
            {
              // The width includes only the right margin. The left margin is applied when the
              // control is placed.
              width = control.Width + control.Margin.Right;
            }

            // This is the next control in the collection, whether or not it is visible.
            Control next = index < controls.Count - 1 ? controls[index + 1] : (Control)null;
            FlowBreak flowBreak = flowLayoutPanel.GetFlowBreak(control);
            bool breakLine;
            if (flowBreak == FlowBreak.Always)
            {
              breakLine = true;
            }
            else if (flowBreak == FlowBreak.Auto && !this.NextGroupFits(flowLayoutPanel, controls, index, left + width, displayRectangle.Width, labelWidth))
            {
              breakLine = true;
            }
            else if (next != null)
            {
              // For example, with left 0, width 73, a next control 100 wide with right margin 3
              // and display width 150, the sum is 176 > 150, so the row breaks after this control.
              breakLine = left + width + this.GetLayoutWidth(flowLayoutPanel, next) + next.Margin.Right > displayRectangle.Width;
            }
            else
            {
              breakLine = false;
            }

            bool spring = flowLayoutPanel.GetSpring(control);
            int baselineOffset = 0;
            if (!breakLine && isLabel && next != null)
            {
              try
              {
                // Moves a label down by the next control's top margin plus its DesignerHelpers
                // baseline position, less the label's height. If that call throws, the label stays
                // at the top of the row.
                baselineOffset = next.Margin.Top + DesignerHelpers.GetBaselinePosition(next) - control.Height;
              }
              catch
              {
                baselineOffset = 0;
              }
            }

            // Spacing is added only after non-labels that don't end a row, so a label sits
            // directly against the control that follows it.
            if (!isLabel && !breakLine)
            {
              width += horizontalSpacing;
            }

            control.Location = new Point(left + control.Margin.Left, top + control.Margin.Top + baselineOffset);

            if (control.AutoSize && !(control is TextBoxBase))
            {
              control.Size = control.GetPreferredSize(displayRectangle.Size);
            }

            if (spring)
            {
              // Stretches the control to the display width. For example, with width 300, Left 120
              // and horizontal margin 6, the control becomes 174 wide.
              control.Width = displayRectangle.Width - (control.Left + control.Margin.Horizontal);
            }

            // For example, height 23 with vertical margin 6 and spacing 4 gives a row height of at
            // least 33.
            rowHeight = Math.Max(rowHeight, control.Height + control.Margin.Vertical + verticalSpacing);

            // The breaking control stays in the current row. Only the cursor moves down by the row
            // height and back to the left edge.
            if (breakLine)
            {
              location = displayRectangle.Location;
              left = location.X;
              top += rowHeight;
              rowHeight = 0;
            }
            else
            {
              left += width;
            }
          }
        }

        // Containers of any other type are left untouched and report false.
        result = flowLayoutPanel.AutoSize;
      }
      else
      {
        result = false;
      }

      return result;
    }

    #endregion Methods

    #region Private Methods

    /// <summary>
    /// Returns the widest visible Label plus its right margin. It returns 0 when AlignLabels is off
    /// or there are no visible labels, and NextGroupFits treats 0 as "labels not aligned".
    /// </summary>
    private int GetLabelWidth(FlowLayoutPanel panel)
    {
      int result = 0;
      bool alignLabels = panel.AlignLabels;
      if (alignLabels)
      {
        Control.ControlCollection controls = panel.Controls;
        for (int index = 0; index < controls.Count; ++index)
        {
          Control control = controls[index];
          if (control.Visible && control is Label)
          {
            result = Math.Max(result, control.Width + control.Margin.Right);
          }
        }
      }
      return result;
    }

    private int GetLayoutWidth(FlowLayoutPanel panel, Control control)
    {
      int width;
      if (panel.GetSpring(control))
      {
        // A spring control's final width is decided when it is stretched, so lookahead counts it
        // as 10 pixels.
        width = 10;
      }
      else
      {
        width = control.Width;
      }
      return width;
    }

    /// <summary>
    /// Adds up the widths of the visible controls after index, up to and including the first whose
    /// flow break isn't Auto. It reports false as soon as the total exceeds the space left,
    /// availableWidth minus position.
    /// </summary>
    private bool NextGroupFits(
      FlowLayoutPanel panel,
      Control.ControlCollection controls,
      int index,
      int position,
      int availableWidth,
      int labelWidth)
    {
      int total = 0;
      Size spacing = panel.Spacing;
      int horizontalSpacing = spacing.Width;
      for (int i = index + 1; i < controls.Count; ++i)
      {
        Control control = controls[i];
        if (control.Visible)
        {
          bool isLabel = control is Label;
          if (isLabel && labelWidth > 0)
          {
            // labelWidth already includes the right margin, so only the left margin is added here.
            total += labelWidth + control.Margin.Left;
          }
          else
          {
            total += this.GetLayoutWidth(panel, control) + control.Margin.Horizontal;
            if (!isLabel)
              total += horizontalSpacing;
          }
          // The check runs after each control, so a group that overflows partway fails even if a
          // break follows.
          if (availableWidth - position < total)
            return false;
          if (panel.GetFlowBreak(control) != FlowBreak.Auto)
            return true;
        }
      }
      return true;
    }

    #endregion Private Methods
  }
}
