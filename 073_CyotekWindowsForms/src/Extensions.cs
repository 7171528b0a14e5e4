/*
 * Static extension helpers for Windows Forms controls, forms, dialogs and list views.
 * SaveWindowMetrics formats a form's state, left, top, width and height into one settings value;
 * LoadWindowSize and LoadWindowState parse that value back, and LoadWindowMetrics applies the size
 * before the state. GetToolTip, GetToolTipText and SetToolTipText share one ToolTip per form
 * through GetComponentContainer. That method reuses a private component field found by reflection
 * or, failing that, keeps a weak per-handle container in a static map that is cleared when the
 * form closes. The tab-stop, cue-banner and window-placement helpers send Win32 messages straight
 * to control handles.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Cyotek.Drawing;
using Cyotek.Win32;

namespace Cyotek.Windows.Forms
{
  public static class Extensions
  {
    #region Constants

    /// <summary>
    /// Separator that AutoDetectTabStops uses to split each line into tab-delimited cells.
    /// </summary>
    private static readonly char[] _tab = new[]
                                          {
                                            '\t'
                                          };

    /// <summary>
    /// Both line-break characters are separators, so \r\n, \r or \n each end a line. With
    /// RemoveEmptyEntries, the empty piece between \r and \n is dropped, and so is any blank line.
    /// </summary>
    private static readonly char[] _newLine = new[]
                                              {
                                                '\r',
                                                '\n'
                                              };

    /// <summary>
    /// Fallback containers for forms that lack the reflected component field, keyed by window
    /// handle. The references are weak, so a container can be collected; GetComponentContainer then
    /// replaces it, and FormClosedEventHandler removes the entry.
    /// </summary>
    private static Dictionary<IntPtr, WeakReference<Container>> _refs;

    static Extensions()
    {
      _refs = new Dictionary<IntPtr, WeakReference<Container>>();
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Maps Pressed to Pushed and Disabled to Inactive. Normal and any unrecognised value both give
    /// Normal.
    /// </summary>
    public static System.Windows.Forms.ButtonState ToWindowsFormsState(this Cyotek.Windows.Forms.ButtonState state)
    {
      System.Windows.Forms.ButtonState buttonState;
      switch (state)
      {
        case Cyotek.Windows.Forms.ButtonState.Normal:
          buttonState = System.Windows.Forms.ButtonState.Normal;
          break;
        case Cyotek.Windows.Forms.ButtonState.Pressed:
          buttonState = System.Windows.Forms.ButtonState.Pushed;
          break;
        case Cyotek.Windows.Forms.ButtonState.Disabled:
          buttonState = System.Windows.Forms.ButtonState.Inactive;
          break;
        default:
          buttonState = System.Windows.Forms.ButtonState.Normal;
          break;
      }
      return buttonState;
    }

    /// <summary>
    /// Same as the three-argument overload, with an empty initial directory.
    /// </summary>
    public static void SetFileName(this FileDialog dialog, string fileName)
    {
      SetFileName(dialog, fileName, string.Empty);
    }

    /// <summary>
    /// A bare name with no separator is assigned only when the path check accepts it, and
    /// processing then falls through to the initial-directory check. A full path to an existing
    /// directory becomes the initial directory. Any other accepted full path is split into file
    /// name and folder, and the method returns without using initialDirectory. An empty or rejected
    /// fileName leaves only the initialDirectory branch.
    /// </summary>
    public static void SetFileName(this FileDialog dialog, string fileName, string initialDirectory)
    {
      if (!string.IsNullOrEmpty(fileName))
      {
        if (fileName.IndexOfAny(Cyotek.IO.Path.DirectorySeparators) == -1)
        {
          if (Cyotek.IO.Path.IsValidFullPath(fileName))
          {
            dialog.FileName = fileName;
          }
        }
        else if (Cyotek.IO.Path.IsValidFullPath(fileName))
        {
          // An existing folder is opened as the starting location rather than treated as a file
          // name.
          if (Directory.Exists(fileName))
          {
            dialog.InitialDirectory = fileName;
            return;
          }

          dialog.FileName = System.IO.Path.GetFileName(fileName);
          dialog.InitialDirectory = System.IO.Path.GetDirectoryName(fileName);
          // A filter is chosen automatically only while the index is still at the first entry or
          // below, so a later filter the caller already picked is kept. A lookup result of zero or
          // less leaves the index unchanged.
          if (!string.IsNullOrEmpty(dialog.Filter) && dialog.FilterIndex <= 1)
          {
            int filterIndex = FileDialogFilterBuilder.GetFilterIndex(fileName, dialog.Filter);
            if (filterIndex > 0)
            {
              dialog.FilterIndex = filterIndex;
            }
          }

          return;
        }
      }

      if (Cyotek.IO.Path.IsValidFullPath(initialDirectory))
      {
        dialog.InitialDirectory = initialDirectory;
      }
    }

    /// <summary>
    /// True only for the Apps key or for exactly Shift+F10. Any extra modifier such as Ctrl changes
    /// the value and gives false.
    /// </summary>
    public static bool IsContextMenuHotKey(this Keys keys)
    {
      return keys == Keys.Apps || keys == (Keys.F10 | Keys.Shift);
    }

    /// <summary>
    /// Links the first occurrence of match (ordinal comparison) that does not begin inside an
    /// existing link, so calling again with the same text links the next occurrence. If no such
    /// occurrence exists, no link is added, but the height refit below still runs.
    /// </summary>
    public static void SetLink(this LinkLabel control, string match, string url)
    {
      LinkLabel.LinkCollection links;
      int index;

      links = control.Links;
      index = -1;

      do
      {
        // Each pass searches from one past the previous hit. On a miss, index becomes -1 and the
        // loop exits.
        index = control.Text.IndexOf(match, index + 1, StringComparison.Ordinal);

        // In a do-while, continue jumps to the always-true condition, so this retries the search
        // further along the text.
        if (index != -1 && IsInLink(links, index))
        {
          continue;
        }

        break;

      } while (true);

      if (index != -1)
      {
        links.Add(index, match.Length, url);
      }

      // A LinkLabelEx that fits to width asks for its preferred size at the current width with
      // unconstrained height, and adopts that height.
      if (control is LinkLabelEx ex && ex.FitToWidth)
      {
        Size preferredSize = ex.GetPreferredSize(new Size(ex.Width, 0));

        ex.Height = preferredSize.Height;
      }
    }

    /// <summary>
    /// Reports whether start lies within any existing link; the position just past a link's end
    /// also counts as inside. When LinksAdded is false, the collection is treated as holding no
    /// links.
    /// </summary>
    private static bool IsInLink(LinkLabel.LinkCollection collection, int start)
    {
      bool result = false;

      if (collection.LinksAdded)
      {
        int index = 0;

        while (index < collection.Count)
        {
          LinkLabel.Link link = collection[index];

          if (start >= link.Start && start <= link.Start + link.Length)
          {
            result = true;
            break;
          }

          index++;
        }
      }

      return result;
    }

    /// <summary>
    /// BeginUpdate and EndUpdate wrap the loop so the list is not repainted after each item is
    /// checked.
    /// </summary>
    public static void CheckAll(this CheckedListBox control)
    {
      control.BeginUpdate();

      for (int i = 0; i < control.Items.Count; i++)
      {
        control.SetItemChecked(i, true);
      }

      control.EndUpdate();
    }

    public static void CheckNone(this CheckedListBox control)
    {
      control.BeginUpdate();

      for (int i = 0; i < control.Items.Count; i++)
      {
        control.SetItemChecked(i, false);
      }

      control.EndUpdate();
    }

    /// <summary>
    /// Copies the checked indices into a new array in collection order. The array is empty when
    /// nothing is checked.
    /// </summary>
    public static int[] ToArray(this CheckedListBox.CheckedIndexCollection items)
    {
      int[] result = new int[items.Count];

      items.CopyTo(result, 0);

      return result;
    }

    /// <summary>
    /// Uses the form's Name as the settings value name.
    /// </summary>
    public static bool LoadWindowMetrics(this SettingsKey settings, Form form)
    {
      return LoadWindowMetrics(settings, form, form.Name);
    }

    /// <summary>
    /// The return value reflects only whether the bounds were restored. The window state is applied
    /// afterwards in every case, so it lands on a window already placed at its saved bounds.
    /// </summary>
    public static bool LoadWindowMetrics(this SettingsKey settings, Form form, string valueName)
    {
      bool result;

      result = LoadWindowSize(settings, form, valueName);
      LoadWindowState(settings, form, valueName);

      return result;
    }

    public static bool LoadWindowSize(this SettingsKey settings, Form form)
    {
      return LoadWindowSize(settings, form, form.Name);
    }

    /// <summary>
    /// Expects comma-separated fields: the first is skipped, and the next four are left, top, width
    /// and height. Example: "2,10,20,800,600" has commas at 1, 4, 7 and 11, giving left 10, top 20,
    /// width 800 and height 600. Fewer than four commas, or a non-integer field (swallowed by the
    /// catch), leave the form untouched and return false.
    /// </summary>
    public static bool LoadWindowSize(this SettingsKey settings, Form form, string valueName)
    {
      bool result = false;
      try
      {
        string value = settings.GetString(valueName, string.Empty);
        if (!string.IsNullOrEmpty(value))
        {
          int index1 = value.IndexOf(',');
          if (index1 != -1)
          {
            int index2 = value.IndexOf(',', (index1 + 1));
            if (index2 != -1)
            {
              int index3 = value.IndexOf(',', (index2 + 1));
              if (index3 != -1)
              {
                int index4 = value.IndexOf(',', (index3 + 1));
                if (index4 != -1)
                {
                  int left;
                  int top;
                  int width;
                  int height;
                  left = Convert.ToInt32(value.Substring(index1 + 1, (index2 - (index1 + 1))));
                  top = Convert.ToInt32(value.Substring(index2 + 1, (index3 - (index2 + 1))));
                  width = Convert.ToInt32(value.Substring(index3 + 1, (index4 - (index3 + 1))));
                  height = Convert.ToInt32(value.Substring(index4 + 1, (value.Length - (index4 + 1))));
                  // The screen is picked from the saved top-left corner, with the primary screen
                  // as fallback. The saved rectangle is then passed through Fit on that screen's
                  // working area before use.
                  Screen temp = Screen.FromPoint(new Point(left, top));
                  if (temp is null)
                  {
                    temp = Screen.PrimaryScreen;
                  }
                  Rectangle rect = temp.WorkingArea.Fit(left, top, width, height);
                  // Reading form.Handle creates the window handle if it does not yet exist.
                  // NOACTIVATE moves and sizes the window without activating it.
                  NativeMethods.SetWindowPos(form.Handle, IntPtr.Zero, rect.X, rect.Y, rect.Width, rect.Height, NativeConstants.SWP.NOACTIVATE);
                  // A manual start position stops WinForms from placing the form itself when
                  // shown, which would discard the restored location.
                  form.StartPosition = FormStartPosition.Manual;
                  result = true;
                }
              }
            }
          }
        }
      }
      catch
      {
      }

      return result;
    }


    public static bool LoadWindowState(this SettingsKey settings, Form form)
    {
      return LoadWindowState(settings, form, form.Name);
    }

    /// <summary>
    /// Reads only the first comma-separated field, converts it to an integer and casts it directly
    /// to FormWindowState. Any exception, including a malformed number, is swallowed and false is
    /// returned.
    /// </summary>
    public static bool LoadWindowState(this SettingsKey settings, Form form, string valueName)
    {
      string[] values;
      bool result = false;
      try
      {
        string value = settings.GetString(valueName, string.Empty);
        if (!string.IsNullOrEmpty(value))
        {
          values = value.Split(new[]
                               {
                                 ','
                               });
          form.WindowState = (FormWindowState)Convert.ToInt32(values[0].ToString());
          result = true;
        }
      }
      catch
      {
      }

      return result;
    }

    public static void SaveWindowMetrics(this SettingsKey settings, Form form)
    {
      SaveWindowMetrics(settings, form, form.Name);
    }

    /// <summary>
    /// Nothing is saved when the show command is not normal, maximised or minimised. A normal
    /// window saves its live window rectangle; a maximised or minimised one saves its restore
    /// rectangle instead. Right and bottom edges are converted to width and height before
    /// formatting.
    /// </summary>
    public static void SaveWindowMetrics(this SettingsKey settings, Form form, string valueName)
    {
      NativeStructs.RECT bounds;
      FormWindowState state;
      NativeStructs.WINDOWPLACEMENT windowPlacement = new NativeStructs.WINDOWPLACEMENT();

      {
        // GetWindowPlacement requires length to hold the structure size before the call.
        windowPlacement.length = (uint)Marshal.SizeOf(windowPlacement);
        NativeMethods.GetWindowPlacement(form.Handle, ref windowPlacement);
        switch ((NativeConstants.SW)windowPlacement.showCmd)
        {
          case NativeConstants.SW.SHOWNORMAL:
            state = FormWindowState.Normal;
            {
              bounds = new NativeStructs.RECT();
              NativeMethods.GetWindowRect(form.Handle, ref bounds);
            }
            break;

          case NativeConstants.SW.SHOWMAXIMIZED:
            state = FormWindowState.Maximized;
            bounds = windowPlacement.rcNormalPosition;
            break;

          case NativeConstants.SW.SHOWMINIMIZED:
            state = FormWindowState.Minimized;
            bounds = windowPlacement.rcNormalPosition;
            break;

          default:
            // -1 marks an unrecognised show command, and the check below skips saving in that
            // case.
            state = (FormWindowState)(-1);
            bounds = windowPlacement.rcNormalPosition;
            break;
        }

        if (state != (FormWindowState)(-1))
        {
          settings.SaveSetting(valueName, string.Format(StringTable.bgv(23820), (int)state, bounds.left, bounds.top, bounds.right - bounds.left, bounds.bottom - bounds.top));
        }
      }
    }
    #endregion

    #region Tabs Helpers

    /// <summary>
    /// Builds cumulative tab stops in dialog units, counting 4 units per character (a dialog unit
    /// is a quarter of the average character width), from the widest cell in each column. Example:
    /// lines "ab\tcdef" and "abcde\tx" give column widths max(8,20)=20 and max(16,4)=16, which
    /// accumulate to stops {20, 36}. Null, empty or tab-free text gives a single stop of 32 units,
    /// that is, every eight characters.
    /// </summary>
    public static int[] AutoDetectTabStops(string text)
    {
      int[] result;

      if (!string.IsNullOrEmpty(text) && text.IndexOf('\t') != -1)
      {
        string[] lines;
        List<int> widths;
        int lineIndex;
        int cellIndex;
        string[] cells;
        int cellWidth;

        lines = text.Split(_newLine, StringSplitOptions.RemoveEmptyEntries);
        widths = new List<int>();

        lineIndex = 0;

        while (lineIndex < lines.Length)
        {
          cells = lines[lineIndex].Split(_tab);
          cellIndex = 0;

          while (cellIndex < cells.Length)
          {
            // Cell widths are computed per column index, so lines with fewer cells simply do not
            // affect the later columns.
            cellWidth = cells[cellIndex].Length * 4;

            if (widths.Count <= cellIndex)
            {
              widths.Add(cellWidth);
            }
            else if (cellWidth > widths[cellIndex])
            {
              widths[cellIndex] = cellWidth;
            }

            cellIndex++;
          }

          lineIndex++;
        }

        // The running sum turns per-column widths into absolute positions, each being where the
        // next column starts.
        for (int i = 1; i < widths.Count; i++)
        {
          widths[i] = widths[i] + widths[i - 1];
        }

        result = widths.ToArray();
      }
      else
      {
        result = new[]
                 {
                   32
                 };
      }

      return result;
    }

    /// <summary>
    /// Measures the given text, which need not be the box's current text, and applies the resulting
    /// stops. Throws when textBox is null.
    /// </summary>
    public static bool AutoDetectTabStops(this TextBoxBase textBox, string text)
    {
      if (textBox is null)
      {
        throw new ArgumentNullException(StringTable.bgv(23832));
      }

      return textBox.SetTabStops(AutoDetectTabStops(text));
    }

    public static bool AutoDetectTabStops(this TextBoxBase textBox)
    {
      return AutoDetectTabStops(textBox, textBox.Text);
    }

    /// <summary>
    /// EM_SETTABSTOPS with a zero count restores the default stops. The control does not repaint by
    /// itself after this message, hence the Invalidate. Returns true when the message reports
    /// success.
    /// </summary>
    public static bool ResetTabStops(this TextBoxBase textBox)
    {
      if (textBox is null)
      {
        throw new ArgumentNullException(StringTable.bgv(23840));
      }

      bool result = NativeMethods.SendMessage(textBox.Handle, NativeConstants.EM_SETTABSTOPS, 0, 0) != 0;
      textBox.Invalidate();

      return result;
    }

    /// <summary>
    /// With a count of one, tabSize becomes the spacing between every stop, in dialog units.
    /// </summary>
    public static bool SetTabStops(this TextBoxBase textBox, int tabSize)
    {
      if (textBox is null)
      {
        throw new ArgumentNullException(StringTable.bgv(23848));
      }

      bool result = NativeMethods.SendMessage(textBox.Handle, NativeConstants.EM_SETTABSTOPS, 1, tabSize) != 0;
      textBox.Invalidate();

      return result;
    }

    /// <summary>
    /// Throws for a null or empty array. Otherwise each element is an absolute stop position, in
    /// ascending order as AutoDetectTabStops produces them.
    /// </summary>
    public static bool SetTabStops(this TextBoxBase textBox, int[] tabStops)
    {
      if (textBox is null)
      {
        throw new ArgumentNullException(StringTable.bgv(23859));
      }

      if (tabStops is null || tabStops.Length == 0)
      {
        throw new ArgumentException(StringTable.bgv(23867));
      }

      bool result = NativeMethods.SendMessage(textBox.Handle, NativeConstants.EM_SETTABSTOPS, tabStops.Length, tabStops) != 0;
      textBox.Invalidate();

      return result;
    }

    #endregion

    #region Timer Helpers

    /// <summary>
    /// Stopping first makes the full interval count again from now, even if the timer was already
    /// running.
    /// </summary>
    public static void Restart(this System.Windows.Forms.Timer timer)
    {
      timer.Stop();
      timer.Start();
    }

    #endregion

    #region TreeNodeCollection Helpers

    /// <summary>
    /// Searches only the immediate nodes by key (searchAllChildren is false). Returns the first
    /// match, or null when there is none.
    /// </summary>
    public static TreeNode FindFirst(this TreeNodeCollection source, string name)
    {
      TreeNode[] results;

      results = source.Find(name, false);

      return results.Length == 0 ? null : results[0];
    }

    #endregion

    #region Control Helpers

    /// <summary>
    /// Breadth-first search of parentControl and its descendants. It returns the first control for
    /// which condition is true, or null. Shallower controls win over deeper ones, and siblings are
    /// tried in Controls collection order.
    /// </summary>
    public static Control FindControl(this Control parentControl, Predicate<Control> condition)
    {
      Control found;

      if (condition(parentControl))
      {
        found = parentControl;
      }
      else
      {
        Queue<Control> queue;

        found = null;
        queue = new Queue<Control>();

        queue.Enqueue(parentControl);

        while (queue.Count > 0)
        {
          Control current;
          Control.ControlCollection controls;
          int i;

          current = queue.Dequeue();
          if (condition(current))
          {
            found = current;
            break;
          }

          controls = current.Controls;
          i = 0;

          while (i < controls.Count)
          {
            queue.Enqueue(controls[i]);
            i++;
          }
        }
      }

      return found;
    }

    public static Control FindControl(this Control parentControl, string controlName)
    {
      return FindControl(parentControl, c => c.Name == controlName);
    }

    /// <summary>
    /// Focuses the first visible tab-stop control found breadth-first, skipping container controls,
    /// tab controls and tool strips. The descendants of those skipped controls are still searched.
    /// A null parent, or no match, does nothing.
    /// </summary>
    public static void FocusFirst(this Control parentControl)
    {
      if (parentControl != null)
      {
        Control control;

        control = parentControl.FindControl(c => c.TabStop && c.Visible && !(c is ContainerControl) && !(c is TabControl) && !(c is ToolStrip));

        if (control != null)
        {
          // Sets ActiveControl on the nearest ContainerControl at or above parentControl before
          // focusing.
          FindFocusParent(parentControl, control);

          control.Focus();
        }
      }
    }

    public static string GetCueText(this TextBox control)
    {
      return GetCueText(control, NativeConstants.EM_GETCUEBANNER);
    }

    public static string GetCueText(this System.Windows.Forms.ComboBox control)
    {
      return GetCueText(control, NativeConstants.CB_GETCUEBANNER);
    }

    /// <summary>
    /// Builds a dot-separated path of names from the outermost parent down. Example: a button named
    /// button1 in panel1 on form1 gives "form1.panel1.button1".
    /// </summary>
    public static string GetFullName(this Control control)
    {
      StringBuilder name;

      name = StringBuilderCache.Acquire();

      while (control != null)
      {
        int length;

        length = name.Length;

        if (length == 0)
        {
          name.Insert(0, control.Name);
        }
        else
        {
          name.Insert(0, '.');
          name.Insert(0, control.Name);
        }

        control = control.Parent;
      }

      return StringBuilderCache.GetStringAndRelease(name);
    }

    /// <summary>
    /// Goes through the form's shared ToolTip, and GetToolTip creates one when the form has none,
    /// so reading a tip can add a ToolTip component. Returns null when the form yields no component
    /// container.
    /// </summary>
    public static string GetToolTipText(this Control control)
    {
      ToolTip toolTip;

      toolTip = control.FindForm().GetToolTip();

      return toolTip?.GetToolTip(control);
    }

    /// <summary>
    /// True when the license manager reports design time, or when this control or any ancestor has
    /// a site in design mode.
    /// </summary>
    public static bool IsDesignTime(this Control target)
    {
      bool result;

      if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
      {
        result = true;
      }
      else
      {
        Control control;

        result = false;
        control = target;
        while (control != null)
        {
          ISite site;

          site = control.Site;
          if (site != null && site.DesignMode)
          {
            result = true;
            break;
          }

          control = control.Parent;
        }
      }

      return result;
    }

    public static bool IsRunTime(this Control target)
    {
      return !target.IsDesignTime();
    }

    public static void SetCueText(this TextBox control, string cueText)
    {
      SetCueText(control, cueText, NativeConstants.EM_SETCUEBANNER);
    }

    public static void SetCueText(this System.Windows.Forms.ComboBox control, string cueText)
    {
      SetCueText(control, cueText, NativeConstants.CB_SETCUEBANNER);
    }

    public static void SetFont(this Control parent)
    {
      SetFont(parent, SystemFonts.MessageBoxFont);
    }

    /// <summary>
    /// Walks the control tree breadth-first. Scrollable and container controls, forms and panels
    /// among them, are not given the font and only pass their children on. Every other control
    /// receives the font in its own current style, and its children are not visited.
    /// </summary>
    public static void SetFont(this Control parent, Font font)
    {
      Queue<Control> queue;

      queue = new Queue<Control>();

      queue.Enqueue(parent);

      while (queue.Count > 0)
      {
        Control item;

        item = queue.Dequeue();

        if (item is ScrollableControl || item is IContainerControl)
        {
          foreach (Control control in item.Controls)
          {
            queue.Enqueue(control);
          }
        }
        else
        {
          FontStyle style = item.Font.Style;
          // When the styles already match, the given font is shared as is. Otherwise FontFactory
          // builds a variant of it in the control's own style.
          item.Font = (style == font.Style) ? font : FontFactory.Create(font, style);
        }
      }
    }

    /// <summary>
    /// Adds or replaces the text on the form's shared ToolTip, creating that ToolTip when needed.
    /// Does nothing if the form yields no container.
    /// </summary>
    public static void SetToolTipText(this Control control, string toolTipText)
    {
      ToolTip toolTip;

      toolTip = control.FindForm().GetToolTip();
      toolTip?.SetToolTip(control, toolTipText);
    }

    /// <summary>
    /// Selects the first item only when nothing is selected and the list has items. An existing
    /// selection is left alone.
    /// </summary>
    public static void TryEnsureSelection(this ComboBox control)
    {
      if (control.SelectedIndex == -1)
      {
        if (control.Items.Count != 0)
        {
          control.SelectedIndex = 0;
        }
      }
    }

    /// <summary>
    /// Reads the cue banner through the given message into a 200-character buffer. Before the
    /// handle exists it returns null instead of forcing the handle to be created.
    /// </summary>
    private static string GetCueText(this Control control, int message)
    {
      string result;

      if (control.IsHandleCreated)
      {
        StringBuilder cueText;

        cueText = new StringBuilder(200);

        NativeMethods.SendMessage(control.Handle, message, cueText, cueText.Capacity);

        result = cueText.ToString();
      }
      else
      {
        result = null;
      }

      return result;
    }

    /// <summary>
    /// Climbs from parent until it reaches a ContainerControl, then makes child its ActiveControl.
    /// The child is the original control when the first parent is already a container; otherwise it
    /// is the ancestor just below the container. With no container up to the top, nothing is set.
    /// </summary>
    private static void FindFocusParent(Control parent, Control child)
    {
      while (true)
      {
        ContainerControl container = parent as ContainerControl;

        if (container != null)
        {
          container.ActiveControl = child;
          break;
        }

        if (parent.Parent != null)
        {
          child = parent;
          parent = parent.Parent;
        }
        else
        {
          break;
        }
      }
    }

    /// <summary>
    /// Ignored until the handle is created, so calls made before then have no effect.
    /// </summary>
    private static void SetCueText(this Control control, string cueText, int message)
    {
      if (control.IsHandleCreated)
      {
        NativeMethods.SendMessage(control.Handle, message, 0, cueText);
      }
    }

    #endregion

    #region Form Helpers

    /// <summary>
    /// Uses the screen holding the form's top-left corner, or the primary screen. Bounds are
    /// reassigned only when Fit actually changes them.
    /// </summary>
    public static void FitWindowToScreen(this Form form)
    {
      Rectangle bounds;
      Rectangle newBounds;

      bounds = form.Bounds;

      if ((Screen.FromPoint(bounds.Location) ?? Screen.PrimaryScreen) is Screen s)
      {
        newBounds = s.WorkingArea.Fit(bounds);

        if (newBounds != bounds)
        {
          form.Bounds = newBounds;
        }
      }
    }

    /// <summary>
    /// Returns the first component of type T in the form's container, or null. The lookup may
    /// create the container.
    /// </summary>
    public static T GetComponent<T>(this Form form) where T : class
    {
      return GetComponentContainer(form).GetComponent<T>();
    }

    /// <summary>
    /// Scans the components in order and returns the first one assignable to T. Returns null for a
    /// null container or when nothing matches.
    /// </summary>
    public static T GetComponent<T>(this Container container) where T : class
    {
      T result;

      result = null;

      if (container != null)
      {
        ComponentCollection components;
        int index;

        components = container.Components;
        index = 0;

        while (index < components.Count)
        {
          if (components[index] is T value)
          {
            result = value;
            break;
          }

          index++;
        }
      }

      return result;
    }

    /// <summary>
    /// First tries a private instance field on the form's runtime type, named by a string-table
    /// entry. An existing value is returned (null if it is not a Container), and a null field is
    /// filled with a new Container. Without that field, a weak entry in _refs keyed by the form's
    /// handle is reused, or recreated if collected. The closed handler is attached only when the
    /// entry is first added. Returns null for a null form, or when there is no field and no created
    /// handle.
    /// </summary>
    public static Container GetComponentContainer(this Form form)
    {
      Container result;

      result = null;
      if (form != null)
      {
        FieldInfo field;
        field = form.GetType().GetField(StringTable.bgv(23595), BindingFlags.Instance | BindingFlags.NonPublic);
        if (field != null)
        {
          object value;
          value = field.GetValue(form);
          if (value != null)
          {
            result = value as Container;
          }
          else
          {
            result = new Container();
            field.SetValue(form, result);
          }
        }
        else if (form.IsHandleCreated)
        {
          WeakReference<Container> reference;

          if (_refs.TryGetValue(form.Handle, out reference))
          {
            if (!reference.TryGetTarget(out result))
            {
              result = new Container();
              _refs[form.Handle] = new WeakReference<Container>(result);
            }
          }
          else
          {
            result = new Container();
            _refs.Add(form.Handle, new WeakReference<Container>(result));
            form.FormClosed += FormClosedEventHandler;
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Returns the first direct child that is an MdiClient, or null if there is none.
    /// </summary>
    public static MdiClient GetMdiClientWindow(this Form form)
    {
      MdiClient mdiClient;

      mdiClient = null;
      foreach (Control control in form.Controls)
      {
        mdiClient = control as MdiClient;
        if (mdiClient != null)
        {
          break;
        }
      }

      return mdiClient;
    }

    /// <summary>
    /// Reuses the first ToolTip in the form's container, or creates one owned by that container so
    /// later calls find the same instance.
    /// </summary>
    public static ToolTip GetToolTip(this Form form)
    {
      Container container;
      ToolTip result;

      container = form.GetComponentContainer();
      if (container == null)
      {
        result = null;
      }
      else
      {
        result = container.GetComponent<ToolTip>();
        if (result is null)
        {
          result = new ToolTip(container);
        }
      }

      return result;
    }

    /// <summary>
    /// Sets the outer height so that the client area equals height. The title-bar height is
    /// measured as the distance from the form's top to the client area's top on screen, and twice
    /// the border height for the style is added. Example: client 300, measured 31, Sizable border 4
    /// gives 300 + 31 + 8 = 339. An unlisted border style throws.
    /// </summary>
    public static void SetClientHeight(this Form form, int height)
    {
      int titleBarHeight;
      int borderHeight;
      Rectangle clientRectangle;

      clientRectangle = form.RectangleToScreen(form.ClientRectangle);
      titleBarHeight = clientRectangle.Top - form.Top;
      switch (form.FormBorderStyle)
      {
        case FormBorderStyle.None:
          borderHeight = 0;
          break;

        case FormBorderStyle.FixedSingle:
          borderHeight = SystemInformation.BorderSize.Height;
          break;

        case FormBorderStyle.Fixed3D:
          borderHeight = SystemInformation.Border3DSize.Height;
          break;

        case FormBorderStyle.FixedDialog:
          borderHeight = SystemInformation.FixedFrameBorderSize.Height;
          break;

        case FormBorderStyle.Sizable:
          borderHeight = SystemInformation.FrameBorderSize.Height;
          break;

        case FormBorderStyle.FixedToolWindow:
          borderHeight = SystemInformation.BorderSize.Height;
          break;

        case FormBorderStyle.SizableToolWindow:
          borderHeight = SystemInformation.FrameBorderSize.Height;
          break;

        default:
          throw new ArgumentOutOfRangeException();
      }

      form.Height = height + titleBarHeight + (borderHeight * 2);
    }

    /// <summary>
    /// The outer width is width plus the style's border width on both sides, for example 400 + 2 *
    /// 4 = 408 with a 4-pixel frame. An unlisted border style throws.
    /// </summary>
    public static void SetClientWidth(this Form form, int width)
    {
      int borderWidth;

      switch (form.FormBorderStyle)
      {
        case FormBorderStyle.None:
          borderWidth = 0;
          break;

        case FormBorderStyle.FixedSingle:
          borderWidth = SystemInformation.BorderSize.Width;
          break;

        case FormBorderStyle.Fixed3D:
          borderWidth = SystemInformation.Border3DSize.Width;
          break;

        case FormBorderStyle.FixedDialog:
          borderWidth = SystemInformation.FixedFrameBorderSize.Width;
          break;

        case FormBorderStyle.Sizable:
          borderWidth = SystemInformation.FrameBorderSize.Width;
          break;

        case FormBorderStyle.FixedToolWindow:
          borderWidth = SystemInformation.BorderSize.Width;
          break;

        case FormBorderStyle.SizableToolWindow:
          borderWidth = SystemInformation.FrameBorderSize.Width;
          break;

        default:
          throw new ArgumentOutOfRangeException();
      }

      form.Width = width + (borderWidth * 2);
    }

    /// <summary>
    /// No-op for null. Reading Handle creates the window handle if it does not exist.
    /// </summary>
    public static void SetForegroundWindow(this Form form)
    {
      if (form != null)
      {
        NativeMethods.SetForegroundWindow(form.Handle);
      }
    }

    /// <summary>
    /// Removes the closed form's handle from _refs and unsubscribes, so a later window reusing that
    /// handle value starts without a stale entry.
    /// </summary>
    private static void FormClosedEventHandler(object sender, FormClosedEventArgs e)
    {
      Form form = sender as Form;

      if (form != null)
      {
        _refs.Remove(form.Handle);
        form.FormClosed -= FormClosedEventHandler;
      }
    }

    #endregion

    #region ImageList Helpers

    /// <summary>
    /// Adds every entry of the current-culture resource set, loaded if needed and falling back to
    /// parent cultures, keyed by resource name. Each value is cast to Bitmap, so a non-bitmap entry
    /// throws.
    /// </summary>
    public static void FillFromResourceFile(this ImageList imageList, ResourceManager manager)
    {
      foreach (System.Collections.DictionaryEntry entry in manager.GetResourceSet(System.Globalization.CultureInfo.CurrentCulture, true, true))
      {
        imageList.Images.Add((string)entry.Key, (Bitmap)entry.Value);
      }
    }

    /// <summary>
    /// Swatches are created first. Each colour's swatch image is then added under its zero-based
    /// position as an invariant-culture key ("0", "1", ...), following enumeration order.
    /// </summary>
    public static void FillWithColorSwatches(this ImageList imageList, ColorSwatchCollection swatch)
    {
      swatch.CreateSwatches();

      {
        int index = 0;
        foreach (Color item in swatch)
        {
          imageList.Images.Add(index.ToString(System.Globalization.CultureInfo.InvariantCulture), swatch.GetSwatch(item));
          index++;
        }
      }
    }

    #endregion

    #region ListView Helpers

    /// <summary>
    /// Copies the selected rows as separated text. Any exception is shown in a message window and
    /// reported as false.
    /// </summary>
    public static bool CopySelectionToClipboard(this System.Windows.Forms.ListView control)
    {
      try
      {
        return ClipboardHelpers.CopyText(control.GetSelectionAsCsv());
      }
      catch (Exception ex)
      {
        MessageWindow.Show(ex, StringTable.bgv(24393));

        return false;
      }
    }

    /// <summary>
    /// Forwards to the System.Windows.Forms.ListView overload, as do the other overloads taking
    /// this ListView type.
    /// </summary>
    public static bool CopySelectionToClipboard(this ListView control)
    {
      return CopySelectionToClipboard((System.Windows.Forms.ListView)control);
    }

    public static void Export(this ListView control)
    {
      Export((System.Windows.Forms.ListView)control);
    }

    public static void Export(this ListView control, string fileName)
    {
      Export((System.Windows.Forms.ListView)control, fileName);
    }

    /// <summary>
    /// Offers the column header texts in a CSV export dialog. On OK, it writes the chosen columns
    /// to the chosen file with the chosen header flag and separator. Cancelling does nothing, and
    /// export errors are shown in a message window rather than thrown.
    /// </summary>
    public static void Export(this System.Windows.Forms.ListView control)
    {
      string[] columns;

      using (var dialog = new CsvExportDialog())
      {
        columns = new string[control.Columns.Count];

        {
          int index = 0;
          foreach (ColumnHeader column in control.Columns)
          {
            columns[index] = column.Text;
            index++;
          }
        }

        dialog.SetColumnNames(columns);

        if (dialog.ShowDialog() == DialogResult.OK)
        {
          try
          {
            // The exporter is configured with the header flag and separator before SaveToFile is
            // called.
            var exporter = new ListViewExporter(control, dialog.GetColumns());

            exporter.IncludeHeader = dialog.WriteHeaders;
            exporter.Separator = dialog.SeparatorChar;
            exporter.SaveToFile(dialog.FileName);
          }
          catch (Exception ex)
          {
            MessageWindow.Show(ex);
          }
        }
      }
    }

    /// <summary>
    /// Writes a header row of CSV-escaped column texts, then one row for every item, not only
    /// selected ones, with exactly one cell per column. An empty file name throws before anything
    /// is written; any later failure is shown in a message window instead.
    /// </summary>
    public static void Export(this System.Windows.Forms.ListView control, string fileName)
    {
      if (string.IsNullOrEmpty(fileName))
      {
        throw new ArgumentNullException(StringTable.bgv(24377));
      }

      try
      {
        Cyotek.IO.TempFile.SaveFile(fileName, path =>
                                        {
                                          using (var output = File.Create(path))
                                          {
                                            using (TextWriter writer = new StreamWriter(output))
                                            {
                                              int lastColumnIndex = control.Columns.Count - 1;

                                              foreach (ColumnHeader column in control.Columns)
                                              {
                                                writer.Write(StringExtensions.ToCsvString(column.Text));
                                                // The column's Index, not its position in the
                                                // iteration, decides between a separator and the
                                                // line break that ends the row.
                                                writer.Write(column.Index < lastColumnIndex ? StringTable.bgv(23856) : Environment.NewLine);
                                              }

                                              foreach (ListViewItem item in control.Items)
                                              {
                                                ListViewItem.ListViewSubItemCollection subItems = item.SubItems;

                                                for (int columnIndex = 0; columnIndex <= lastColumnIndex; columnIndex++)
                                                {
                                                  // Rows with fewer sub-items than columns yield null
                                                  // here, and the cell is written empty so every row
                                                  // keeps the same cell count.
                                                  string text = (columnIndex < subItems.Count) ? subItems[columnIndex].Text : null;

                                                  if (!string.IsNullOrEmpty(text))
                                                  {
                                                    writer.Write(StringExtensions.ToCsvString(text));
                                                  }

                                                  writer.Write(columnIndex < lastColumnIndex ? StringTable.bgv(23856) : Environment.NewLine);
                                                }
                                              }
                                            }
                                          }
                                        });
      }
      catch (Exception ex)
      {
        MessageWindow.Show(ex, StringTable.bgv(24283));
      }
    }

    public static string GetSelectionAsCsv(this ListView control)
    {
      return GetSelectionAsCsv((System.Windows.Forms.ListView)control);
    }

    /// <summary>
    /// Produces one line per selected item, in selection order, each built by GetCsvString. The
    /// sub-item texts are joined as they are, without CSV escaping.
    /// </summary>
    public static string GetSelectionAsCsv(this System.Windows.Forms.ListView control)
    {
      StringBuilder builder;

      builder = new StringBuilder();

      foreach (ListViewItem item in control.SelectedItems)
      {
        builder.AppendLine(item.GetCsvString(StringTable.bgv(24246)));
      }

      return builder.ToString();
    }

    public static string GetSelectionAsText(this ListView control)
    {
      return GetSelectionAsText((System.Windows.Forms.ListView)control);
    }

    /// <summary>
    /// For each selected item and each column, it writes a line with the header text and a colon,
    /// then the sub-item text on its own line when that sub-item exists, then a blank line.
    /// </summary>
    public static string GetSelectionAsText(this System.Windows.Forms.ListView control)
    {
      StringBuilder builder;

      builder = new StringBuilder();

      {
        System.Windows.Forms.ListView.ColumnHeaderCollection columns;
        int columnCount;

        columns = control.Columns;
        columnCount = columns.Count;

        foreach (ListViewItem item in control.SelectedItems)
        {
          int i = 0;

          while (i < columnCount)
          {
            builder.Append(columns[i].Text).Append(':').AppendLine();
            if (item.SubItems.Count > i)
            {
              builder.AppendLine(item.SubItems[i].Text);
            }
            builder.AppendLine();
            i++;
          }
        }
      }

      return builder.ToString();
    }

    /// <summary>
    /// Never returns null: a null item, an index outside the sub-items, or a null text all give an
    /// empty string.
    /// </summary>
    public static string GetText(this ListViewItem item, int columnIndex)
    {
      string result;

      if (item != null)
      {
        ListViewItem.ListViewSubItem subItem;

        if (columnIndex >= 0 && columnIndex < item.SubItems.Count)
        {
          subItem = item.SubItems[columnIndex];
        }
        else
        {
          subItem = null;
        }

        if (subItem != null)
        {
          result = subItem.Text;
        }
        else
        {
          result = null;
        }

        if (result == null)
        {
          result = string.Empty;
        }
      }
      else
      {
        result = string.Empty;
      }

      return result;
    }

    /// <summary>
    /// Clears the selection, then selects every item, inside BeginUpdate and EndUpdate so the list
    /// is repainted once.
    /// </summary>
    public static void SelectAll(this System.Windows.Forms.ListView control)
    {
      control.BeginUpdate();
      control.SelectedItems.Clear();

      foreach (ListViewItem lvi in control.Items)
      {
        lvi.Selected = true;
      }

      control.EndUpdate();
    }

    public static void SetItemToolTip(this ListView listView, ListViewItem item)
    {
      SetItemToolTip((System.Windows.Forms.ListView)listView, item);
    }

    /// <summary>
    /// Builds one line per column: the header text formatted with a string-table pattern, followed
    /// by the cell text. Column 0 uses item.Text, and columns without a sub-item get only the
    /// header part. The result replaces the item's ToolTipText.
    /// </summary>
    public static void SetItemToolTip(this System.Windows.Forms.ListView listView, ListViewItem item)
    {
      StringBuilder builder;

      builder = StringBuilderCache.Acquire();

      {
        foreach (ColumnHeader column in listView.Columns)
        {
          builder.AppendFormat(StringTable.bgv(24179), column.Text);
          if (column.Index == 0)
          {
            builder.Append(item.Text);
          }
          else if (column.Index < item.SubItems.Count)
          {
            builder.Append(item.SubItems[column.Index].Text);
          }
          builder.AppendLine();
        }
      }

      item.ToolTipText = StringBuilderCache.GetStringAndRelease(builder);
    }

    /// <summary>
    /// Joins every sub-item's text, placing separator after each one except the last. IndexOf finds
    /// each sub-item's position for that check.
    /// </summary>
    private static string GetCsvString(this ListViewItem lvi, string separator)
    {
      StringBuilder builder;

      builder = StringBuilderCache.Acquire();

      foreach (ListViewItem.ListViewSubItem si in lvi.SubItems)
      {
        builder.Append(si.Text);

        if (lvi.SubItems.IndexOf(si) < lvi.SubItems.Count - 1)
        {
          builder.Append(separator);
        }
      }

      return StringBuilderCache.GetStringAndRelease(builder);
    }

    #endregion
  }
}
