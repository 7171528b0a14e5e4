/*
 * Holds the form's private state and its startup and view plumbing. View hosts are found by
 * walking the control tree and are kept in a dictionary by ViewerType. Activation goes through
 * HandleViewActivated, which raises the deactivation event for the previous view, swaps the view
 * in its host and tracks _currentView. Other helpers walk the controls to fill in missing image
 * lists, merge settings pages from the service manager into the options dialog, and save splitter
 * positions. At startup they also create the temp directory, start an update check, notify add-ins
 * and show the welcome dialog.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Cyotek.ApplicationServices.Windows.Forms.Properties;
using Cyotek.ApplicationServices.Windows.Forms.Settings;
using Cyotek.ExceptionHandler;
using Cyotek.Windows.Forms;
using Cyotek.Windows.Forms.IndirectUi;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  partial class ApplicationForm
  {
    #region Static Fields

    /// <summary>
    /// Each static object is a key into the form's Events list, with one key per public event. The
    /// add and remove accessors and the matching On... raiser must use the same key.
    /// </summary>
    private static readonly object _applicationFormClosedEvent = new object();
    private static readonly object _applicationFormLoadedEvent = new object();
    private static readonly object _fileChangedEvent = new object();
    private static readonly object _fileCreatedEvent = new object();
    private static readonly object _fileNameChangedEvent = new object();
    private static readonly object _fileOpenedEvent = new object();
    private static readonly object _fileSavedEvent = new object();
    private static readonly object _optionDialogInitializingEvent = new object();
    private static readonly object _settingsChangedEvent = new object();
    private static readonly object _themeChangedEvent = new object();
    private static readonly object _viewActivatedEvent = new object();
    private static readonly object _viewDeactivatedEvent = new object();

    #endregion Static Fields

    #region Fields

    private readonly ContextMenuStripCollection _contextMenus;

    /// <summary>
    /// Filled by RegisterViewHosts with one host per ViewerType. Dictionary.Add throws if two hosts
    /// in the control tree report the same type.
    /// </summary>
    private readonly IDictionary<ViewerType, IViewHost> _viewHosts = new Dictionary<ViewerType, IViewHost>();

    /// <summary>
    /// The last view that activated fully, meaning its Interface was non-null. It is the view
    /// reported as deactivated when the next one activates.
    /// </summary>
    private IViewer _currentView;

    /// <summary>
    /// Backs both IsDirty and IDirty.IsDirty. OnNewFile, OnOpenFile and OnSaveFile reset it to
    /// false.
    /// </summary>
    private bool _dirty;

    private object _document;

    private string _fileName;

    private IToolbarCollection _toolstripContainer;

    #endregion Fields

    #region Private Methods

    /// <summary>
    /// Records the loaded add-ins and viewers in the session under their resource category names.
    /// </summary>
    private static void LoadCommandCategories()
    {
      ServiceManager serviceManager;

      serviceManager = ServiceManager.Current;

      Session.ListPlugins(Resources.SESSION_ADDIN, serviceManager.AddinManager);
      Session.ListPlugins(Resources.SESSION_VIEWER, serviceManager.ViewerManager);
    }

    private static void NotifyAddins(AddinManager addinManager)
    {
      foreach (IAddin addin in addinManager)
      {
        addin.OnStartupComplete();
      }
    }

    /// <summary>
    /// Add-ins are told that startup is complete before FirstRun is cleared, so during
    /// OnStartupComplete they can still see that this is the first run.
    /// </summary>
    private static void NotifyAddins()
    {
      ServiceManager serviceManager = ServiceManager.Current;

      NotifyAddins(serviceManager.AddinManager);

      if (serviceManager.Settings.FirstRun)
      {
        serviceManager.Settings.FirstRun = false;
      }
    }

    /// <summary>
    /// Called by OnViewActivated once a host has been chosen for the view.
    /// </summary>
    private void HandleViewActivated(IViewHost viewHost, IViewer view)
    {
      // The deactivation event for the previous view is raised before the new view is placed in
      // its host, so handlers still see the old state.
      if (_currentView != null)
      {
        this.OnViewDeactivated(new ViewEventArgs(_currentView));
      }

      try
      {
        viewHost.SetView(view);

        Session.IncrementCounter(Resources.SESSION_VIEWACTIVATED, view.GetType().Name);

        // Without an Interface the view is still set in its host and counted, but it raises no
        // ViewActivated, _currentView keeps its old value and the user sees a warning.
        if (view.Interface != null)
        {
          ((IViewerInterface)view.Interface).Activated();

          this.OnViewActivated(new ViewEventArgs(view));

          _currentView = view;
        }
        else
        {
          MessageWindow.Show(Resources.ID_ERROR_VIEW_MSG, string.Format(Resources.ID_ERROR_VIEW_BODY, view.Name), Resources.ID_ERROR_VIEW, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
      }
      catch (Exception ex)
      {
        // While the application is running, the exception propagates to the caller. Only during
        // exit is it reported through ExceptionManager instead.
        if (!ServiceManager.Current.IsApplicationExiting)
        {
          throw;
        }

        ExceptionManager.ProcessUserException(ex, TranslationProvider.Translate(Resources.ID_ERROR_VIEW_FAILED_MSG), string.Format(TranslationProvider.Translate(Resources.ID_ERROR_VIEW_FAILED_BODY), view.Name));
      }
    }

    /// <summary>
    /// Walks the whole control tree depth first. Only image lists that are still null get the
    /// shared application images, so a list assigned in the designer is kept.
    /// </summary>
    private void AssignImageLists(Control control)
    {
      if (control is System.Windows.Forms.ListView listView)
      {
        if (listView.SmallImageList == null)
        {
          listView.SmallImageList = this.Application.ApplicationImages;
        }
      }
      else if (control is TreeView treeView)
      {
        if (treeView.ImageList == null)
        {
          treeView.ImageList = this.Application.ApplicationImages;
        }
      }
      else if (control is TabControl tabControl)
      {
        if (tabControl.ImageList == null)
        {
          tabControl.ImageList = this.Application.ApplicationImages;
        }
      }

      // The recursion runs for every control, including list, tree and tab controls, so nested
      // ones are reached too.
      foreach (Control child in control.Controls)
      {
        this.AssignImageLists(child);
      }
    }

    /// <summary>
    /// An empty TempPath setting skips the check. A failure to create the directory is reported to
    /// the user and not thrown.
    /// </summary>
    private void CheckTemporaryDirectories()
    {
      string path;

      path = this.Settings.TempPath;

      if (!string.IsNullOrEmpty(path) && !Directory.Exists(path))
      {
        try
        {
          Directory.CreateDirectory(path);
        }
        catch (Exception ex)
        {
          ExceptionManager.ProcessUserException(ex, Resources.ID_ERROR_CREATEDIRECTORY, string.Format(Resources.ID_ERROR_PATH, this.Settings.TempPath));
        }
      }
    }

    /// <summary>
    /// An update check runs on the thread pool when checks are on and there has never been one, or
    /// the last one was more than a day ago. For example, with a last check at 09:00 the day
    /// before, a start at 10:00 is 25 hours later, so it checks. Otherwise only the banner for an
    /// update found earlier is shown.
    /// </summary>
    private void CheckForUpdates()
    {
      AppSettings settings;

      settings = this.Settings;

      if (settings.CheckForUpdates && (settings.LastUpdateCheck == DateTime.MinValue || SystemTime.UtcNow > settings.LastUpdateCheck.AddDays(1)))
      {
        System.Threading.Tasks.Task.Run(this.PerformUpdateCheck);
      }
      else
      {
        this.ShowUpdateBanner();
      }
    }

    /// <summary>
    /// Each page from the UiSettingGroupPageCollection service becomes a category edited by
    /// UiSettingEditorOptionPanel. When the service is absent, nothing is added.
    /// </summary>
    private void EmbedOptionPanels(SettingsCategoryCollection categories)
    {
      UiSettingGroupPageCollection sourceItems;

      sourceItems = ServiceManager.Current.GetService<UiSettingGroupPageCollection>();

      if (sourceItems != null)
      {
        for (int i = 0; i < sourceItems.Count; i++)
        {
          UiSettingGroupPage sourceItem;
          SettingsCategory targetItem;

          sourceItem = sourceItems[i];

          targetItem = new SettingsCategory
          {
            EditorType = typeof(UiSettingEditorOptionPanel),
            Name = sourceItem.Name,
            Text = sourceItem.Text,
            HelpTopic = sourceItem.HelpTopic,
            Tag = sourceItem.Name
          };
          // Inserting at i, not adding, places the pages at the front in their source order, ahead
          // of the categories already present. With two pages and three existing categories, the
          // order becomes p0, p1, c0, c1, c2.
          categories.Insert(i, targetItem);
        }
      }
    }

    /// <summary>
    /// The Document view host gets focus when one is registered. Otherwise focus goes to the form's
    /// active control, if there is one.
    /// </summary>
    private void FocusView()
    {
      IViewHost viewHost;

      // auto focus the current view
      if (_viewHosts.TryGetValue(ViewerType.Document, out viewHost))
      {
        ((Control)viewHost).FocusFirst();
      }
      else // or the control...
      {
        Control active;

        active = this.ActiveControl;

        active?.FocusFirst();
      }
    }

    /// <summary>
    /// Hosts with ViewerType.None are skipped. Each other host is registered and has its views
    /// loaded with the form's image list and tooltip, and then its children are searched too.
    /// </summary>
    private void RegisterViewHosts(Control control)
    {
      if (control is IViewHost viewHost && viewHost.ViewType != ViewerType.None)
      {
        _viewHosts.Add(viewHost.ViewType, viewHost);

        ServiceUiHelpers.LoadViews(viewHost, this.SmallImageList, this.ToolTip, viewHost.ViewType);
      }

      foreach (Control child in control.Controls)
      {
        this.RegisterViewHosts(child);
      }
    }

    private void ShowWelcomeDialog()
    {
      if (this.CommandLine.GetBoolean(Constants.CmdLineOptionNoWelcome))
      {
        using (WelcomeDialog dlg = new WelcomeDialog(this.WelcomeHelpTopic, this.WelcomeSampleFile))
        {
          dlg.ShowDialog(this);
        }
      }
    }

    /// <summary>
    /// Shared by the Expanded, SplitterMoved and Collapsed events that BindSplitter hooks up.
    /// </summary>
    private void SplitterStateChanged(object sender, EventArgs e)
    {
      Cyotek.Windows.Forms.SplitContainer splitContainer;

      splitContainer = (Cyotek.Windows.Forms.SplitContainer)sender;
      // The container's Name is the settings key. RestoreSplitterState in BindSplitter uses the
      // same key, so renaming a splitter loses its saved state.
      this.SaveSplitterState(splitContainer, splitContainer.Name);
    }

    /// <summary>
    /// Adds a toggle entry for the new toolbar under View, Toolbars in the main menu.
    /// OnFormInitialized also calls it for each toolbar that existed before the subscription.
    /// </summary>
    private void ToolbarAdded(object sender, ToolbarEventArgs e)
    {
      IMenu menu;

      menu = this.Application.MainMenu.MenuItems[Constants.CommandIDMenuView];
      // The null check covers only a missing View menu. The Toolbars entry inside it is used
      // without a check.
      menu?.MenuItems[Constants.CommandIDToolbars].AddToggleMenu(new Cyotek.ApplicationServices.Commands.ToolbarMenuCommand(e.Toolbar));
    }

    #endregion Private Methods
  }
}
