using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  /// <summary>
  /// Provides services for managing application <see cref="ToolStrip"/> settings.
  /// </summary>
  /// <example>
  /// This example demonstrates how to reset toolbar settings.
  /// <code>
  ///  private void ResetToolStripSettings(Form form)
  ///  {
  ///    new ToolStripSettingsManager(form).Reset();
  ///  }
  /// </code>
  /// </example>
  public class ToolStripSettingsManager
  {
    #region Fields

    private const string _version = "1.0";

    private readonly Form _form;

    #endregion

    #region Constructors

    /// <summary>
    /// Initialises a new instance of the <see cref="ToolStripSettingsManager"/> class.
    /// </summary>
    /// <param name="form">The <see cref="Form"/> whose tool strips this instance should manage.</param>
    public ToolStripSettingsManager(Form form)
    {
      _form = form;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Loads toolstrip settings from a file for the specified <see cref="Form"/>.
    /// </summary>
    /// <param name="form">The <see cref="Form"/> to load setting for.</param>
    /// <param name="fileName">Name of the file.</param>
    public static void LoadSettings(Form form, string fileName)
    {
      if (form == null)
      {
        throw new ArgumentNullException(nameof(form));
      }

      new ToolStripSettingsManager(form).Load(fileName);
    }

    /// <summary>
    /// Saves toolstrip settings to a file for the specified <see cref="Form"/>
    /// </summary>
    /// <param name="form">The <see cref="Form"/> to save setting for.</param>
    /// <param name="fileName">Name of the file.</param>
    public static void SaveSettings(Form form, string fileName)
    {
      if (form == null)
      {
        throw new ArgumentNullException(nameof(form));
      }

      new ToolStripSettingsManager(form).Save(fileName);
    }

    /// <summary>
    /// Loads the toolstrip settings from the specified file.
    /// </summary>
    /// <param name="fileName">Name of the file.</param>
    public void Load(string fileName)
    {
      // A null or empty name is reported as ArgumentNullException in both cases.
      if (string.IsNullOrEmpty(fileName))
      {
        throw new ArgumentNullException(nameof(fileName));
      }

      // A missing file is an error rather than a silent no-op, so callers must check before
      // loading when no settings have been saved yet.
      if (!File.Exists(fileName))
      {
        throw new FileNotFoundException(string.Format(Constants.ErrorFileNotFound, fileName), fileName);
      }

      List<ToolStripState> items = new List<ToolStripState>();

      using (Stream stream = File.OpenRead(fileName))
      {
        using (XmlReader reader = XmlReader.Create(stream))
        {
          while (reader.Read())
          {
            if (reader.IsStartElement())
            {
              // Only toolstrip elements are read; each is given its own subtree reader so ReadXml
              // cannot read past the end of its element.
              if (reader.Name == Constants.XmlToolStripElement)
              {
                ToolStripState item;

                item = new ToolStripState();

                using (XmlReader subReader = reader.ReadSubtree())
                {
                  item.ReadXml(subReader);
                }

                items.Add(item);
              }
            }
          }
        }
      }

      // once we have read the settings in, restore them to their owner controls
      if (items.Count != 0)
      {
        this.ApplySettings(items);
      }
    }

    /// <summary>
    /// Resets the toolstrips to the form design settings.
    /// </summary>
    public void Reset()
    {
      // because controls are undocked as soon as settings are applied, we only need to reset the top and bottom toolbars, as everything else is already in the right place
      if (_form is WindowsFormsApplicationWindow application)
      {
        this.ResetPanel(application.TopToolStripPanel);
        this.ResetPanel(application.BottomToolStripPanel);
      }
    }

    /// <summary>
    /// Saves the toolstrip settings to the specified file.
    /// </summary>
    /// <param name="fileName">Name of the file.</param>
    public void Save(string fileName)
    {
      if (string.IsNullOrEmpty(fileName))
      {
        throw new ArgumentNullException(nameof(fileName));
      }

      // File.Create overwrites any existing settings file.
      using (Stream stream = File.Create(fileName))
      {
        XmlWriterSettings settings;

        settings = new XmlWriterSettings
        {
          Encoding = System.Text.Encoding.UTF8,
          Indent = true
        };

        using (XmlWriter writer = XmlWriter.Create(stream, settings))
        {
          // write document
          writer.WriteStartDocument(true);

          // write some parameters for version detection in the future
          writer.WriteComment("Version is intended for underlying file format changes, not application version");
          writer.WriteComment("Referencing controls by name is not recommended, as there is no guarantee controls will remain named over application upgrades");

          // write actual settings
          writer.WriteStartElement("settings");
          writer.WriteAttributeString("version", "1.0");

          IList<ToolStrip> toolStrips = this.GetToolStrips();

          // The list includes strips nested anywhere in the form, except inside child forms.
          for (int i = 0; i < toolStrips.Count; i++)
          {
            ToolStrip toolStrip;
            ToolStripPanel panel;
            List<string> names;

            toolStrip = toolStrips[i];

            // only named toolstrips can be restored
            if (string.IsNullOrEmpty(toolStrip.Name))
            {
              continue;
            }

            panel = toolStrip.Parent as ToolStripPanel;

            // only write those with items
            if (toolStrip.Items.Count > 0)
            {
              names = new List<string>();

              for (int j = 0; j < toolStrip.Items.Count; j++)
              {
                // Null item names are written as empty strings so that the stored names still line
                // up with the item positions.
                names.Add(toolStrip.Items[j].Name ?? string.Empty);
              }
            }
            else
            {
              names = null;
            }

            // write settings
            ToolStripState state = new ToolStripState
            {
              OwnerName = panel != null ? panel.Name : string.Empty,
              IsVisible = toolStrip.Visible,
              Size = toolStrip.Size,
              Location = toolStrip.Location,
              Name = toolStrip.Name,
              ItemNames = names
            };

            state.WriteXml(writer);
          }

          // finish document
          writer.WriteEndElement();
          writer.WriteEndDocument();
        }
      }
    }

    private void ApplySettings(IEnumerable<ToolStripState> settings)
    {
      IDictionary<string, ToolStrip> knownToolStrips;
      IDictionary<string, IList<ToolStripState>> settingsByOwner;

      // Layout is suspended on the form and every descendant before any strip moves, so panels are
      // not laid out again for each Join or Clear; the matching resume at the end walks the same
      // tree.
      this.SuspendParentLayout(_form);

      knownToolStrips = this.GetKnownToolStrips();
      settingsByOwner = new Dictionary<string, IList<ToolStripState>>();

      // group the settings by their owner panels, applying those without an owner directly
      foreach (ToolStripState item in settings)
      {
        // Settings with an owner panel are gathered so each panel can be rebuilt in one pass;
        // those without an owner are applied straight to the named strip wherever it sits.
        if (!string.IsNullOrEmpty(item.OwnerName))
        {
          if (!settingsByOwner.ContainsKey(item.OwnerName))
          {
            settingsByOwner[item.OwnerName] = new List<ToolStripState>();
          }

          settingsByOwner[item.OwnerName].Add(item);
        }
        else if (!string.IsNullOrEmpty(item.Name))
        {
          ToolStrip toolStrip;

          toolStrip = this.FindToolStrip(item.Name);

          if (toolStrip != null)
          {
            this.ResetToolStrip(toolStrip, item, knownToolStrips);
          }
        }
      }

      foreach (ToolStripPanel panel in this.GetToolStripPanels())
      {
        if (settingsByOwner.ContainsKey(panel.Name))
        {
          Dictionary<string, ToolStrip> toolStrips2 = new Dictionary<string, ToolStrip>();

          for (int i = 0; i < panel.Controls.Count; i++)
          {
            if (panel.Controls[i] is ToolStrip toolStrip2)
            {
              toolStrips2.Add(toolStrip2.Name, toolStrip2);
            }
          }

          // The panel is emptied first so that strips named in the file can be joined back in the
          // stored order; strips not named for this panel stay in toolStrips2 and are placed after
          // them.
          panel.Controls.Clear();
          IList<ToolStripState> panelSettings = settingsByOwner[panel.Name];

          if (panelSettings != null && panelSettings.Count > 0)
          {
            // rebuild
            panel.BeginInit();

            foreach (ToolStripState setting in panelSettings)
            {
              // do we have the toolstrip available?
              ToolStrip toolStrip;

              // TryGetValue leaves toolStrip null when the name is not on this panel, and the
              // entry is then skipped.
              toolStrips2.TryGetValue(setting.Name, out toolStrip);

              // remove from the source list, we're going to use it regardless of if it is in the new location or not
              toolStrips2.Remove(setting.Name);

              if (toolStrip != null)
              {
                // yes, add it
                this.ResetToolStrip(toolStrip, setting, knownToolStrips);

                // Join places the strip in the row that contains the stored location, so the saved
                // Location decides row and order rather than being an exact position.
                panel.Join(toolStrip, setting.Location);
              }
            }

            // Strips that were on the panel but have no stored setting are added after the
            // restored ones rather than being left out.
            if (toolStrips2.Count > 0)
            {
              // we still have items in there, add them in the following location
              Padding rowMargin = panel.RowMargin;
              int x = rowMargin.Left;
              int y = rowMargin.Top;

              // This finds where the leftover strips should start. A MenuStrip starts a new row
              // below itself; otherwise x moves to the furthest right edge and y to the lowest top
              // already used.
              foreach (Control control in panel.Controls)
              {
                if (control is MenuStrip)
                {
                  rowMargin = panel.RowMargin;
                  x = rowMargin.Left;
                  y = control.Bottom;
                }
                else
                {
                  if (control.Top > y)
                  {
                    y = control.Top;
                  }

                  if (control.Right > x)
                  {
                    x = control.Right;
                  }
                }
              }

              foreach (ToolStrip toolStrip in toolStrips2.Values)
              {
                this.ResetLocation(panel, toolStrip, ref x, ref y);
              }
            }

            panel.EndInit();
          }
        }
      }

      // Resumes every control that was suspended at the start, children before their parent.
      this.ResumeParentLayout(_form);
    }

    private void ResetToolStrip(ToolStrip toolStrip, ToolStripState item, IDictionary<string, ToolStrip> knownToolStrips)
    {
      int index;

      toolStrip.Visible = item.IsVisible;
      toolStrip.Size = item.Size;

      // reset the order of items
      if (item.ItemNames != null && item.ItemNames.Count != 0)
      {
        Regex regex = RegexFactory.GetRegex(@", Name=(?<Name>[^,]+),");

        // Stops at whichever is shorter, the strip's items or the stored names, so a file with
        // more or fewer names than the strip has items does not index past either list.
        for (index = 0; index < toolStrip.Items.Count && index < item.ItemNames.Count; index++)
        {
          // From the available tools, find the match ...
          Match match;
          string toolName;

          match = regex.Match(item.ItemNames[index]);

          if (!match.Success)
          {
            continue;
          }

          toolName = match.Value;

          if (string.IsNullOrEmpty(toolName))
          {
            continue;
          }

          // Names that match no item on any of the form's tool strips are skipped.
          if (!knownToolStrips.ContainsKey(toolName))
          {
            continue;
          }

          // and re-apply
          toolStrip.Items.Insert(index, knownToolStrips[toolName].Items[toolName]);
        }
      }
    }

    /// <summary>
    /// Maps each named item to the tool strip that holds it; when a name repeats, the last strip
    /// found wins.
    /// </summary>
    private IDictionary<string, ToolStrip> GetKnownToolStrips()
    {
      IDictionary<string, ToolStrip> toolStrips;
      IList<ToolStrip> parents;

      toolStrips = new Dictionary<string, ToolStrip>();
      parents = this.GetToolStrips();

      if (parents != null)
      {
        int count = parents.Count;

        if (count > 0)
        {
          for (int x = 0; x < parents.Count; x++)
          {
            ToolStrip parent = parents[x];

            for (int y = 0; y < parent.Items.Count; y++)
            {
              ToolStripItem item = parent.Items[y];

              if (!string.IsNullOrEmpty(item.Name))
              {
                toolStrips[item.Name] = parent;
              }
            }
          }
        }
      }

      return toolStrips;
    }

    /// <summary>
    /// Collects controls of type T0 from the collection and, when includeChildren is set, from its
    /// descendants. Nested forms are not searched, and any exception stops the search with what has
    /// been found so far.
    /// </summary>
    private List<T0> FindContainers<T0>(bool includeChildren, Control.ControlCollection controls, List<T0> list) where T0 : Control
    {
      if (controls != null && list != null)
      {
        try
        {
          Type type;

          type = typeof(T0);

          // add all matching controls in this collection
          for (int i = 0; i < controls.Count; i++)
          {
            if (controls[i] != null)
            {
              if (type.IsInstanceOfType(controls[i]))
              {
                list.Add((T0)controls[i]);
              }
            }
          }

          if (includeChildren)
          {
            for (int i = 0; i < controls.Count; i++)
            {
              if (controls[i] != null)
              {
                if (!(controls[i] is Form) && controls[i].Controls.Count > 0)
                {
                  list = this.FindContainers(true, controls[i].Controls, list);
                }
              }
            }
          }
        }
        catch
        {
        }
      }

      return list;
    }

    private ToolStrip FindToolStrip(string name)
    {
      ToolStrip toolStrip = null;
      IList<ToolStrip> controls;

      controls = this.GetToolStrips();

      foreach (ToolStrip container in controls)
      {
        if (container.Name == name)
        {
          toolStrip = container;
          break;
        }
      }

      return toolStrip;
    }

    private IEnumerable<ToolStripPanel> GetToolStripPanels()
    {
      return this.FindContainers(true, _form.Controls, new List<ToolStripPanel>());
    }

    private IList<ToolStrip> GetToolStrips()
    {
      return this.FindContainers(true, _form.Controls, new List<ToolStrip>());
    }

    private int GetToolStripWidth(ToolStrip control)
    {
      // The width is worked out from the visible items, each plus 1 pixel, plus 5, instead of from
      // the strip's Width. For example, three available items 23 wide give 3 × 24 + 5 = 77.
      return control.Items.OfType<ToolStripItem>().Where(t => t.Available).Sum(t => t.Width + 1) + 5;
    }

    private void ResetLocation(ToolStripPanel parent, Control child, ref int left, ref int top)
    {
      ToolStrip strip = child as ToolStrip;
      int width = strip != null ? this.GetToolStripWidth(strip) : child.Width;

      // Wraps to a new row when the strip would pass the panel's right edge. For example, with a
      // panel 400 wide, left 350 and width 80, left goes back to the row margin and top grows by
      // the child's height.
      if (left + width > parent.Width)
      {
        Padding rowMargin = parent.RowMargin;
        left = rowMargin.Left;
        top += child.Height;
      }

      if (strip != null)
      {
        parent.Join(strip, new Point(left, top));
      }
      else
      {
        parent.Controls.Add(child);
        child.Location = new Point(left, top);
      }

      // A MenuStrip always takes a row of its own, so the next control starts on the row below it.
      if (child is MenuStrip)
      {
        left = 0;
        top += child.Height;
      }
      else
      {
        left += width;
      }
    }

    private void ResetPanel(ToolStripPanel panel)
    {
      int x, y;
      Padding margin = panel.RowMargin;

      x = margin.Left;
      y = margin.Top;

      // rather than move, we simulate a repaint, as good as it can be done
      List<Control> controls;

      // The list is copied before Clear, because placing the controls again changes panel.Controls
      // while it is being read.
      controls = panel.Controls.OfType<Control>().ToList();
      panel.Controls.Clear();

      foreach (Control toolStrip in controls)
      {
        this.ResetLocation(panel, toolStrip, ref x, ref y);
      }
    }

    /// <summary>
    /// Resumes layout from the top level parent of the child control, as it is not clear enough
    /// to me at the time of writing if a panel or other container is the responsible for a toolstrips
    /// parent layout.
    /// </summary>
    /// <param name="control">The control.</param>
    private void ResumeParentLayout(Control control)
    {
      Control.ControlCollection controls;

      controls = control.Controls;

      for (int i = 0; i < controls.Count; i++)
      {
        this.ResumeParentLayout(controls[i]);
      }

      control.ResumeLayout();
    }

    /// <summary>
    /// Suspends layout from the top level parent of the child control, as it is not clear enough
    /// to me at the time of writing if a panel or other container is the responsible for a toolstrips
    /// parent layout.
    /// </summary>
    /// <param name="control">The control.</param>
    private void SuspendParentLayout(Control control)
    {
      Control.ControlCollection controls;

      controls = control.Controls;

      control.SuspendLayout();

      for (int i = 0; i < controls.Count; i++)
      {
        this.SuspendParentLayout(controls[i]);
      }
    }

    #endregion
  }
}
