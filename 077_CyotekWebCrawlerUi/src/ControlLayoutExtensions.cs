/*
 * Places one control directly below another by setting its top to the reference's bottom plus both
 * controls' margins, and may also shift its left edge to match the reference or to clear a menu
 * check-box width. Nothing changes unless both controls exist and are undisposed.
 */
using System.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui
{
  internal static class ControlLayoutExtensions
  {
    public static void AlignTo(this Control controlToModify, Control controlToAlign)
    {
      // Step.Bottom matches no switch case, so only the top, and a WrapLabel's width, change.
      AlignToWithMode(controlToModify, controlToAlign, Step.Bottom);
    }

    public static void AlignToWithMode(this Control controlToModify, Control controlToAlign, Step alignment)
    {
      const int PADDING = 2;

      if (controlToModify != null && controlToAlign != null && !controlToAlign.IsDisposed && !controlToModify.IsDisposed)
      {
        controlToModify.Top = controlToAlign.Bottom + controlToAlign.Margin.Bottom + controlToModify.Margin.Top;

        switch (alignment)
        {
          case Step.BottomRight:
            System.Drawing.Size checkBoxSize;
            int checkBoxWidth;

            checkBoxSize = SystemInformation.MenuCheckSize;
            checkBoxWidth = checkBoxSize.Width;

            controlToModify.Left = controlToAlign.Left + checkBoxWidth + PADDING;
            break;
          case Step.Left:
            controlToModify.Left = controlToAlign.Left;
            break;
        }

        if (controlToModify is WrapLabel)
        {
          controlToModify.Width = controlToModify.Parent.ClientSize.Width - (controlToModify.Left + controlToModify.Margin.Right);
        }
      }
    }
  }
}
