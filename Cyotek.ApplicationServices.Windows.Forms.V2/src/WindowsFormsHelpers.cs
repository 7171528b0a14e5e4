/*
 * Gathers small Windows Forms helpers that each work on their own. They read the browser emulation
 * value from the current user's registry, copy text to the clipboard, draw bold list item text and
 * 3D box edges, shorten a path to fit a width, and provide string, image and layout extension
 * methods. Both width-based layout methods use GetAvailableWidth, so percentage sizing and
 * right-edge snapping measure the same space: from the control's left edge to its parent's padded
 * right edge.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Cyotek.Drawing;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  /// <summary>
  /// The Internet Explorer version the embedded browser of this program emulates, as the
  /// FEATURE_BROWSER_EMULATION key of the current user sets it.
  /// </summary>
  internal static class BrowserEmulation
  {
    #region Methods

    public static BrowserEmulationVersion GetBrowserEmulationVersion()
    {
      using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION"))
      {
        // The value name is the executable's file name, such as "app.exe". If the key is missing,
        // the value is missing, or the value is not a DWORD (read back as a boxed int), the result
        // is Default. The null-conditional call lets a missing key fall through to Default, and
        // the using block closes the key.
        return key?.GetValue(System.IO.Path.GetFileName(System.Windows.Forms.Application.ExecutablePath)) is int value ? (BrowserEmulationVersion)value : BrowserEmulationVersion.Default;
      }
    }

    #endregion
  }

  internal static class ClipboardHelpers
  {
    #region Methods

    public static void CopyText(string text)
    {
      // Null or empty text is skipped, so the clipboard keeps its current contents;
      // Clipboard.SetText rejects a null or empty string.
      if (!string.IsNullOrEmpty(text))
      {
        Clipboard.SetText(text);
      }
    }

    #endregion
  }

  /// <summary>
  /// Draws list items as headings: the item text in bold.
  /// </summary>
  internal class HeadedListControlRenderer : ListControlRenderer
  {
    #region Methods

    public override void DrawItemText(IListControl parent, ListControlDrawItemEventArgs e)
    {
      using (Font font = new Font(parent.Font, FontStyle.Bold))
      {
        // The text starts after the item's indent offset, the image width (0 when there is no
        // image) and a 6 pixel gap. For example, left 10, offset 16 and a 16-pixel image give a
        // left edge of 48. NoPrefix keeps ampersands literal, and EndEllipsis trims text that is
        // too long. The bold font is built from the parent's font and disposed after drawing.
        TextRenderer.DrawText(e.Graphics, e.Item?.Text, font, Rectangle.FromLTRB(e.Bounds.Left + e.Offset + (e.Image?.Width ?? 0) + 6, e.Bounds.Top, e.Bounds.Right, e.Bounds.Bottom), this.IsSelected(parent, e) ? parent.HighlightForeColor : parent.ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
      }
    }

    #endregion
  }

  internal static class RenderSupport
  {
    #region Methods

    /// <summary>
    /// Shortens a path in the middle so it fits a menu: at most a third of the screen wide.
    /// </summary>
    public static string TruncateByWidth(string text, Font font)
    {
      string result;
      int end;

      // string.Copy gives a separate instance because ModifyString makes TextRenderer write the
      // shortened text into the string it is given. Without the copy, the caller's string, or an
      // interned literal, would be changed.
      result = string.Copy(text);
      // The limit is a third of the primary screen's working width, for example 640 pixels on a
      // 1920-pixel-wide working area. A height of 0 with SingleLine constrains only the width.
      TextRenderer.MeasureText(result, font, new Size(Screen.PrimaryScreen.WorkingArea.Width / 3, 0), TextFormatFlags.PathEllipsis | TextFormatFlags.ModifyString | TextFormatFlags.SingleLine);
      // The shortened text overwrites the start of the buffer and ends with a null character;
      // anything after it is left over from the original text. If the text already fits, no null
      // character is written and the copy is returned whole.
      end = result.IndexOf('\0');

      return end == -1 ? result : result.Substring(0, end);
    }

    #endregion
  }

  internal static class ShapePaint
  {
    #region Methods

    public static void Draw3DBox(Graphics graphics, Rectangle bounds, BoxStyle3D style, Color light, Color dark, Color lightLight, Color darkDark)
    {
      bool raised;
      Rectangle inner;

      raised = style == BoxStyle3D.Raised || style == BoxStyle3D.RaisedSingle;
      // The outer frame uses bounds shrunk by 1 so its right and bottom lines, whose coordinates
      // are inclusive, stay inside bounds. The inner frame sits one pixel in from it on every
      // side.
      inner = new Rectangle(bounds.X + 1, bounds.Y + 1, bounds.Width - 3, bounds.Height - 3);

      // Etched draws the inner frame first and then a frame shrunk by 2 with the colours swapped.
      // Where the two frames share pixels, the one drawn second shows.
      if (style == BoxStyle3D.Etched)
      {
        DrawEdges(graphics, inner, lightLight, dark);
        DrawEdges(graphics, new Rectangle(bounds.X, bounds.Y, bounds.Width - 2, bounds.Height - 2), dark, lightLight);
      }
      else
      {
        // Raised and RaisedSingle put lightLight on the top-left edges and darkDark on the
        // bottom-right edges; every other style gets dark and lightLight. Only Raised and Sunken
        // add the inner frame in the nearer shades.
        DrawEdges(graphics, new Rectangle(bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1), raised ? lightLight : dark, raised ? darkDark : lightLight);

        if (style == BoxStyle3D.Raised || style == BoxStyle3D.Sunken)
        {
          DrawEdges(graphics, inner, raised ? light : darkDark, raised ? dark : light);
        }
      }
    }

    /// <summary>
    /// Draws the top and left lines with one pen and the right and bottom lines with another. Right
    /// and Bottom are used as pixel positions, so the frame covers Width+1 by Height+1 pixels. Both
    /// pens are disposed before returning.
    /// </summary>
    private static void DrawEdges(Graphics graphics, Rectangle bounds, Color topLeft, Color bottomRight)
    {
      using (Pen pen = new Pen(topLeft))
      {
        graphics.DrawLine(pen, bounds.Left, bounds.Bottom, bounds.Left, bounds.Top);
        graphics.DrawLine(pen, bounds.Left, bounds.Top, bounds.Right, bounds.Top);
      }

      using (Pen pen = new Pen(bottomRight))
      {
        graphics.DrawLine(pen, bounds.Right, bounds.Top, bounds.Right, bounds.Bottom);
        graphics.DrawLine(pen, bounds.Right, bounds.Bottom, bounds.Left, bounds.Bottom);
      }
    }

    #endregion
  }

  /// <summary>
  /// String, image and layout helpers the 013 code calls as extension methods.
  /// </summary>
  internal static class WindowsFormsExtensions
  {
    #region Methods

    public static bool Contains(this string value, char c)
    {
      // An ordinal search for a single character; a null value throws, because the call is made on
      // the instance.
      return value.IndexOf(c) != -1;
    }

    public static Image Grayscale(this Image image)
    {
      Bitmap result;
      ColorMatrix matrix;

      // The result is a new bitmap that the caller owns and must dispose; the source image is not
      // changed.
      result = new Bitmap(image.Width, image.Height);
      // Each output channel becomes 0.3R + 0.59G + 0.11B, and alpha passes through unchanged. For
      // example, pure red (255, 0, 0) becomes about (76, 76, 76).
      matrix = new ColorMatrix(new[]
      {
        new[] { 0.3f, 0.3f, 0.3f, 0, 0 },
        new[] { 0.59f, 0.59f, 0.59f, 0, 0 },
        new[] { 0.11f, 0.11f, 0.11f, 0, 0 },
        new float[] { 0, 0, 0, 1, 0 },
        new float[] { 0, 0, 0, 0, 1 }
      });

      using (Graphics graphics = Graphics.FromImage(result))
      using (ImageAttributes attributes = new ImageAttributes())
      {
        attributes.SetColorMatrix(matrix);
        graphics.DrawImage(image, new Rectangle(Point.Empty, image.Size), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);
      }

      return result;
    }

    public static bool MatchesOneOf(this string value, params string[] values)
    {
      // The comparison is ordinal and ignores case. The result is false for an empty list, and a
      // null value matches only a null entry.
      return Array.Exists(values, item => string.Equals(value, item, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// Places a label beside the editor control at x, centred on the control's first line.
    /// </summary>
    public static void PerformAutoLayout(this Label label, Control control, int x)
    {
      // The label is centred on the first 23 pixels of the control, or on its whole height if it
      // is shorter, so a tall editor still gets its label at the top. For example, Top 40, Height
      // 100 and a label 15 pixels high give 40 + (23 - 15) / 2 = 44.
      label.Location = new Point(x, control.Top + (Math.Min(control.Height, 23) - label.Height) / 2);
    }

    /// <summary>
    /// Sizes a control against the space left in its parent: the expanding strategies take all of
    /// it, the fixed ones their share of it.
    /// </summary>
    public static void PerformAutoLayout(this Control control, AutoSizeStrategy strategy)
    {
      int available;
      int percent;

      available = GetAvailableWidth(control);

      // Strategies not listed here map to 0 and leave the width unchanged.
      switch (strategy)
      {
        case AutoSizeStrategy.FixedWidth20Percent: percent = 20; break;
        case AutoSizeStrategy.FixedWidth25Percent: percent = 25; break;
        case AutoSizeStrategy.FixedWidth40Percent: percent = 40; break;
        case AutoSizeStrategy.FixedWidth50Percent: percent = 50; break;
        case AutoSizeStrategy.FixedWidth60Percent: percent = 60; break;
        case AutoSizeStrategy.FixedWidth75Percent: percent = 75; break;
        case AutoSizeStrategy.FixedWidth80Percent: percent = 80; break;
        case AutoSizeStrategy.ExpandWidth:
        case AutoSizeStrategy.FixedWidth100Percent:
        case AutoSizeStrategy.Fill:
        case AutoSizeStrategy.FillWidth:
        case AutoSizeStrategy.Width:
        case AutoSizeStrategy.Horizontal:
        case AutoSizeStrategy.EntireCellColumn:
          percent = 100;
          break;
        default:
          percent = 0;
          break;
      }

      // Integer arithmetic rounds down: 403 available at 25 percent gives 100. A control with no
      // parent, or one that starts past the padded right edge, has 0 or less available and keeps
      // its width.
      if (percent != 0 && available > 0)
      {
        control.Width = available * percent / 100;
      }
    }

    public static void PerformAutoLayout(this Control control, EdgeSnapOptions options)
    {
      Rectangle client;

      // Without a parent, nothing changes. Left is applied before Right, so the width is measured
      // from the snapped left edge.
      if (control.Parent != null)
      {
        client = control.Parent.DisplayRectangle;

        if ((options & EdgeSnapOptions.Left) != 0)
        {
          control.Left = client.Left + control.Parent.Padding.Left;
        }

        if ((options & EdgeSnapOptions.Right) != 0)
        {
          control.Width = Math.Max(0, GetAvailableWidth(control));
        }
      }
    }

    public static string RemoveMnemonic(this string text)
    {
      // Doubled ampersands are parked as '\0' so that removing single ampersands leaves them
      // alone; they are then restored as one literal '&'. For example, "Save && &Close" becomes
      // "Save & Close".
      return text.Replace("&&", "\0").Replace("&", string.Empty).Replace("\0", "&");
    }

    public static string StripEllipsis(this string text)
    {
      // Removes one trailing three-dot ellipsis if there is one; otherwise it removes every
      // trailing '…' character. For example, "Open...." becomes "Open.".
      return text.EndsWith("...") ? text.Substring(0, text.Length - 3) : text.TrimEnd('\u2026');
    }

    private static int GetAvailableWidth(Control control)
    {
      // The width runs from the control's Left to the parent's display right edge minus its right
      // padding. The result is 0 with no parent and negative when the control starts past that
      // edge.
      return control.Parent == null ? 0 : control.Parent.DisplayRectangle.Right - control.Parent.Padding.Right - control.Left;
    }

    #endregion
  }

  /// <summary>
  /// The variables every expanded text of the external tools and the start page can use.
  /// </summary>
  internal static class ExternalToolCollection
  {
    #region Methods

    public static void AddDefaultVariables(IApplication application, IDictionary<string, string> fields)
    {
      // The executable path is handed to TokenHelpers under the "ExecutableFile" name. The indexer
      // then adds SettingsFolder, or overwrites it if the dictionary already has it.
      TokenHelpers.AddFileFields(fields, application.ExecutablePath, "ExecutableFile");
      fields["SettingsFolder"] = application.Configuration.UserDataPath;
    }

    #endregion
  }
}
