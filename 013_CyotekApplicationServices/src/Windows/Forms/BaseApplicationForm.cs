using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.ApplicationServices.Windows.Forms.Commands;
using Cyotek.Windows.Forms;
using Cyotek.Windows.Forms.IndirectUi;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  /// <summary>Base form class for an application form.</summary>
  public class BaseApplicationForm : Cyotek.Windows.Forms.BaseApplicationForm
  {
    private ExternalToolsCollection _tools;

    public ExternalToolsCollection Tools
    {
      get
      {
        if (_tools == null)
        {
          _tools = InitializeTools();
        }

        return _tools;
      }
    }

    /// <summary>Gets a value indicating whether the application has been initialized.</summary>
    /// <value>A value indicating whether the application has been initialized.</value>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    protected bool IsApplicationInitialized
    {
      get { return ServiceManager.Current.IsApplicationInitialized; }
    }

    /// <summary>Gets the settings.</summary>
    /// <value>The settings.</value>
    protected AppSettings Settings
    {
      get { return ServiceManager.Current.Settings; }
    }

    protected string ToolsFileName
    {
      get { return Data.Store.GetApplicationStoreFileName("Tools.xml"); }
    }

    /// <summary>Initializes the default tools.</summary>
    /// <param name="tools">The tools.</param>
    protected virtual void InitializeDefaultTools(ExternalToolsCollection tools) { }

    protected virtual void OnSettingsReloaded()
    {
      Font oldFont;
      Font newFont;

      oldFont = Font;
      newFont = this.Settings.WindowFont;

      // Font equality is checked first so that an unchanged font does not reassign the property,
      // which would make the form and its children lay out again for nothing.
      if (!oldFont.Equals(newFont))
      {
        this.Font = newFont;
      }
    }

    /// <summary>Applies the active theme to the form.</summary>
    /// <param name="e">The event args.</param>
    protected virtual void OnThemeChanged(EventArgs e)
    {
      ITheme theme;

      theme = ServiceManager.Current.ThemeManager.ActiveTheme;

      // With no active theme the form keeps its current colours and renderer, but the usage
      // counter below still records the change as "None".
      if (theme != null)
      {
        this.BackColor = theme.BackColor;
        this.ForeColor = theme.ForeColor;

        // These are process-wide ToolStripManager settings, so every tool strip in the application
        // picks them up, not only the ones on this form.
        ToolStripManager.RenderMode = theme.ToolStripRenderMode;
        ToolStripManager.VisualStylesEnabled = theme.UseVisualStyles;
        ToolStripManager.Renderer = theme.ToolStripRenderer;

        this.UpdateThemedControls();
      }

      // This counts every theme change, including one with no active theme; a null theme name is
      // recorded as "None" too.
      Cyotek.Session.IncrementCounter("Theme", (theme != null ? theme.Name : null) ?? "None");
    }

    /// <summary>Called when the tools collection has been initialized.</summary>
    /// <param name="tools">The tools.</param>
    protected virtual void OnToolsInitialized(ExternalToolsCollection tools)
    {
    }

    /// <summary>
    /// Performs the update check.
    /// </summary>
    protected void PerformUpdateCheck()
    {
      // Any failure in the check or in saving the time is swallowed, so the last check time is
      // only updated when the check itself succeeds.
      try
      {
        AppSettings settings;
        Cyotek.ApplicationServices.UpdateCheck check;

        settings = this.Settings;

        check = new Cyotek.ApplicationServices.UpdateCheck();
        check.CheckForPreReleaseVersions = settings.CheckForPreReleaseVersions;
        check.CheckForUpdates();

        settings.LastUpdateCheck = SystemTime.UtcNow;

        this.ShowUpdateBanner();
      }
      catch
      {
        // eat the exception
      }
    }

    /// <summary>Shows the update banner.</summary>
    protected void ShowUpdateBanner()
    {
      // Can be reached from a worker thread through PerformUpdateCheck, so it marshals back to the
      // UI thread before touching the form.
      if (this.InvokeRequired)
      {
        this.Invoke(new MethodInvoker(this.ShowUpdateBanner));
      }
      else
      {
        Cyotek.ApplicationServices.UpdateCheck updateCheck;

        // Reads the saved result of the last check instead of checking again.
        updateCheck = new Cyotek.ApplicationServices.UpdateCheck();
        updateCheck.Load();

        // The banner only appears when the stored version is newer than the running product, so an
        // old stored result for the current or an earlier version shows nothing.
        if (updateCheck.IsUpdateAvailable && updateCheck.UpdateVersion > AssemblyHelpers.GetProductVersion())
        {
          this.ShowUpdateBanner(updateCheck);
        }
      }
    }

    /// <summary>Shows the update banner.</summary>
    /// <param name="result">The result.</param>
    protected virtual void ShowUpdateBanner(Cyotek.ApplicationServices.UpdateCheck result)
    {
    }
    
    /// <summary>Restores the state of a specified splitter control from the application settings.</summary>
    /// <param name="splitContainer">The splitter control to restore.</param>
    /// <param name="name">The name of the splitter control to restore.</param>
    protected void RestoreSplitterState(Cyotek.Windows.Forms.SplitContainer splitContainer, string name)
    {
      AppSettings settings;
      int size;
      bool collapsed;
      string keySize;
      string keyCollapsed;

      settings = this.Settings;

      keySize = string.Format("Splitter_{0}_Size", name);
      keyCollapsed = string.Format("Splitter_{0}_Collapsed", name);

      // The size is the width of the right-hand part, measured from the right edge, so the layout
      // survives a change in window width. For example, a width of 800 and a stored size of 200
      // gives a splitter distance of 600.
      size = settings.GetInt(keySize, 0);
      collapsed = settings.GetBoolean(keyCollapsed, false);

      splitContainer.BeginUpdate();

      // A size of zero means nothing was saved. The second test skips sizes that would put the
      // splitter at or past the left edge.
      if (size > 0 && splitContainer.Width - size > 0)
      {
        // The container can still reject the distance, for example because of panel minimum sizes;
        // the saved value is then ignored and the current layout kept.
        try
        {
          splitContainer.SplitterDistance = splitContainer.Width - size;
        }
        catch (InvalidOperationException)
        {
        }
        catch (ArgumentException)
        {
        }
      }

      if (collapsed)
      {
        splitContainer.CollapsePanel();
      }
      else
      {
        splitContainer.ExpandPanel();
      }

      splitContainer.EndUpdate();
    }

    /// <summary>Saves the state of a specified splitter control to application settings.</summary>
    /// <param name="splitContainer">The splitter control to restore.</param>
    /// <param name="name">The name of the splitter control to restore.</param>
    protected void SaveSplitterState(Cyotek.Windows.Forms.SplitContainer splitContainer, string name)
    {
      // Skips saving while RestoreSplitterState holds the container in an update, so the moves
      // made during a restore do not overwrite the settings being read.
      if (!splitContainer.IsUpdating)
      {
        AppSettings settings;
        string keySize;
        string keyCollapsed;

        settings = this.Settings;

        keySize = string.Format("Splitter_{0}_Size", name);
        keyCollapsed = string.Format("Splitter_{0}_Collapsed", name);

        // The size is only stored while expanded, so collapsing keeps the last open width for the
        // next restore.
        if (!splitContainer.IsCollapsed)
        {
          settings.SaveSetting(keySize, splitContainer.Width - splitContainer.SplitterDistance);
        }

        settings.SaveSetting(keyCollapsed, splitContainer.IsCollapsed);
      }
    }

    /// <summary>Updates the theme on a specific <see cref="System.Windows.Forms.Control"/>.</summary>
    protected virtual void UpdateThemedControl(Control control)
    {
      CommandButton commandButton;

      commandButton = control as CommandButton;

      if (commandButton != null)
      {
        // Command buttons go back to the system background rather than taking on the theme
        // colours.
        commandButton.UseVisualStyleBackColor = true;
      }
      else
      {
        StatusStrip statusStrip;

        statusStrip = control as StatusStrip;

        if (statusStrip != null)
        {
          ITheme theme;

          theme = ServiceManager.Current.ThemeManager.ActiveTheme;

          // With no active theme, status strips fall back to the system renderer.
          statusStrip.RenderMode = theme == null ? ToolStripRenderMode.System : theme.StatusStripRenderMode;
        }
      }

      // recursively handle any child controls contained within the control
      foreach (Control childControl in control.Controls)
      {
        this.UpdateThemedControl(childControl);
      }
    }

    /// <summary>Updates the theme on all child controls.</summary>
    protected virtual void UpdateThemedControls()
    {
      foreach (Control childControl in this.Controls)
      {
        this.UpdateThemedControl(childControl);
      }
    }

    /// <summary>Loads the tools, creating the default tools if none could be loaded.</summary>
    private ExternalToolsCollection InitializeTools()
    {
      ExternalToolsCollection tools;

      // A missing or unreadable tools file leaves tools null, which leads to a fresh set of
      // defaults below; load errors are reported without stopping.
      try
      {
        string fileName;
        bool exists;

        fileName = this.ToolsFileName;

        exists = System.IO.File.Exists(fileName);

        if (exists)
        {
          tools = new ExternalToolsCollection();
          tools.Load(fileName);
        }
        else
        {
          tools = null;
        }
      }
      catch (Exception exception)
      {
        tools = null;
        ServicesApplication.ReportException(exception, false);
      }

      if (tools == null)
      {
        tools = new ExternalToolsCollection();
        // The file name is set before the defaults are built so that Save writes to the usual
        // tools file, and the next start loads it instead of rebuilding.
        tools.FileName = this.ToolsFileName;
        this.InitializeDefaultTools(tools);

        // Failing to save is reported but the defaults are still returned, so the form has tools
        // for this session even when the file cannot be written.
        try
        {
          tools.Save();
        }
        catch (Exception exception)
        {
          ServicesApplication.ReportException(exception, false);
        }
      }

      // Runs for both loaded and default collections, and only once, because the Tools getter
      // caches the result.
      this.OnToolsInitialized(tools);

      return tools;
    }
  }
}
