/*
 * Adapts an Office 2007 colour scheme to the ITheme contract that the concrete theme classes
 * expose. The constructor builds the scheme's colour table once, and most interface members are
 * derived from that table or from the scheme value. The name-to-colour dictionary is built lazily
 * on first read by reflecting into DockPanelManager, then cached in a field for later reads.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Cyotek.ApplicationServices.Windows.Forms;
using Cyotek.Windows.Forms;
using Cyotek.Windows.Forms.Docking;

namespace Cyotek.ApplicationServices.Themes
{
  public abstract class Office2007ThemeBase : ITheme
  {
    #region Constructors

    protected Office2007ThemeBase(Office2007Theme scheme)
    {
      // The table is created before any member can read it, because BackColor, ToolStripColorTable
      // and ToolStripRenderer all depend on it.
      this.ThemeColorTable = Office2007ColorTable.Create(scheme);
      this.Theme = scheme;
    }

    #endregion

    #region Instance Properties

    public Office2007Theme Theme { get; protected set; }

    public Office2007ColorTable ThemeColorTable { get; protected set; }

    #endregion

    #region Instance Members

    /// <summary>
    /// Fills colorTable by following a chain of reflected members; if any link is missing or null,
    /// the dictionary simply stays empty.
    /// </summary>
    private void LoadColorTable()
    {
      this.colorTable = new Dictionary<string, Color>();

      Type type = typeof(DockPanelManager);
      PropertyInfo property = type.GetProperty("ThemeEx", BindingFlags.NonPublic | BindingFlags.Static);

      if (property != null)
      {
        object themeCollection = property.GetValue(null, null);

        if (themeCollection != null)
        {
          object o = themeCollection;

          Type themeCollectionType = o.GetType();
          // Searches the runtime type and each of its base types, so an inherited field named Item
          // is also found; a match on the most derived type comes first.
          FieldInfo fieldInfo =
            GetFields(themeCollectionType).FirstOrDefault(f => f.Name == "Item");

          if (fieldInfo != null)
          {
            object theme = fieldInfo.GetValue(o);

            if (theme != null)
            {
              PropertyInfo[] properties = theme.GetType().GetProperties();

              foreach (PropertyInfo item in properties)
                if (item.PropertyType == typeof(Color) && item.GetIndexParameters().Length == 0)
                {
                  // If a getter throws, or a name was already added so that Add throws, that one
                  // entry is dropped and the loop carries on.
                  try
                  {
                    this.colorTable.Add(item.Name, (Color)item.GetValue(theme, null));
                  }
                  catch
                  {
                  }

                }
            }
          }
        }
      }
    }

    /// <summary>
    /// Collects fields of every visibility declared on this type, then recurses into BaseType until
    /// it is null, which ends the walk after System.Object.
    /// </summary>
    private IEnumerable<FieldInfo> GetFields(Type type)
    {
      if (type == null)
        return Enumerable.Empty<FieldInfo>();

      const BindingFlags FLAGS = BindingFlags.Public
                                 | BindingFlags.NonPublic |
                                 BindingFlags.Instance
                                 | BindingFlags.Static
                                 | BindingFlags.DeclaredOnly;

      return type.GetFields(FLAGS).Concat(GetFields(type.BaseType));
    }

    #endregion

    #region ITheme Interface

    public DockPanelRenderMode DockPanelRenderMode
    {
      get
      {
        // Each known scheme maps to its matching dock render mode; any other value falls back to
        // System.
        switch (this.Theme)
        {
          case Office2007Theme.Black:
            return DockPanelRenderMode.Office2007Black;
          case Office2007Theme.Blue:
            return DockPanelRenderMode.Office2007Blue;
          case Office2007Theme.Silver:
            return DockPanelRenderMode.Office2007Silver;
          default:
            return DockPanelRenderMode.System;
        }
      }
    }

    Color ITheme.BackColor
    {
      get { return this.ThemeColorTable.BaseColor; }
    }

    Color ITheme.ButtonColor
    {
      get { return Color.FromArgb(235, 235, 235); }
    }

    IDictionary<string, Color> ITheme.ColorTable
    {
      get
      {
        // Only a null check guards the cache, so even an empty result is kept, and reflection runs
        // once per instance.
        if (this.colorTable == null)
          this.LoadColorTable();

        return this.colorTable;
      }
    }

    Color ITheme.ForeColor
    {
      get { return SystemColors.ControlText; }
    }

    bool ITheme.IsDark
    {
      // Only the Black scheme counts as dark.
      get { return this.Theme == Office2007Theme.Black; }
    }

    ToolStripRenderMode ITheme.StatusStripRenderMode
    {
      get { return ToolStripRenderMode.ManagerRenderMode; }
    }

    ProfessionalColorTable ITheme.ToolStripColorTable
    {
      get { return this.ThemeColorTable; }
    }

    ToolStripRenderer ITheme.ToolStripRenderer
    {
      // A new renderer is created on every read, each sharing this instance's colour table.
      get { return new Office2007ToolStripRenderer(this.Theme, this.ThemeColorTable); }
    }

    ToolStripManagerRenderMode ITheme.ToolStripRenderMode
    {
      get { return ToolStripManagerRenderMode.System; }
    }

    bool ITheme.UseVisualStyles
    {
      get { return true; }
    }

    #endregion

    #region Fields

    /// <summary>
    /// Stays null until ITheme.ColorTable is first read.
    /// </summary>
    private IDictionary<string, Color> colorTable;

    #endregion
  }
}
