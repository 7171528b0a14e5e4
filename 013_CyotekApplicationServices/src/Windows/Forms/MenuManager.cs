using Cyotek.ApplicationServices.Windows.Forms.Commands;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  /// <summary>
  /// Provides the methods to layout the application menu and context menus
  /// </summary>
  public class MenuManager : CommandBarManager
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="MenuManager"/> class.
    /// </summary>
    /// <param name="application">A reference to the application</param>
    public MenuManager(IApplication application)
      : base(application)
    {
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets a value indicating whether advanced selection items should be included.
    /// </summary>
    /// <value>
    /// <c>true</c> if advanced selection items should be included; otherwise, <c>false</c>.
    /// </value>
    protected virtual bool IncludeAdvancedSelectionItems
    {
      get { return false; }
    }

    /// <summary>
    /// Gets a value indicating whether the properties window item should be included.
    /// </summary>
    protected virtual bool IncludePropertiesWindowItem
    {
      get { return true; }
    }

    /// <summary>
    /// Gets a value indicating whether a refresh view item should be included.
    /// </summary>
    /// <value>
    /// <c>true</c> if a refresh view item should be included; otherwise, <c>false</c>.
    /// </value>
    protected virtual bool IncludeRefresh
    {
      get { return false; }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Configure the application menus
    /// </summary>
    public override void Initialize()
    {
      // Menus are added in this order, so this order is the left-to-right order of the main menu
      // bar. Overrides of the Create methods keep their slot.
      this.CreateFileMenu();

      this.CreateEditMenu();

      this.CreateViewMenu();

      this.CreateToolsMenu();

      this.CreateWindowMenu();

      this.CreateHelpMenu();
    }

    /// <summary>
    /// Initializes the document context menu
    /// </summary>
    public ICommandBar InitializeDocumentContextMenu()
    {
      ICommandBar menu;

      // Context menus are registered with the application under string keys. These keys must match
      // whatever looks the menus up when they are shown.
      menu = this.Application.ContextMenus.Add("documenttablist");
      this.FillDocumentContextMenu(menu.Items);

      return menu;
    }

    /// <summary>
    /// Initializes the toolbars context menu
    /// </summary>
    public virtual ICommandBar InitializeToolbarsContextMenu()
    {
      ICommandBar menu;

      menu = this.Application.ContextMenus.Add("toolbars");
      this.FillToolbarsContextMenu(menu.Items);

      return menu;
    }

    /// <summary>
    /// Initializes the window context menu
    /// </summary>
    public ICommandBar InitializeWindowContextMenu()
    {
      ICommandBar menu;

      // Two keys are passed, so one menu instance serves both the docking manager and docking
      // panes.
      menu = this.Application.ContextMenus.Add("dockingmanager", "dockingpane");
      this.FillWindowContextMenu(menu.Items);

      return menu;
    }
    /// <summary>
    /// Creates the edit menu.
    /// </summary>
    protected virtual ICommandBarItemsHost CreateEditMenu()
    {
      ICommandBarItem item;

      // The character argument accompanies the ampersand in the label, and each top-level menu
      // uses a different letter.
      item = this.Application.MenuItems.Add("&Edit", 'e');
      this.FillEditMenu(item.Items);

      return item;
    }

    /// <summary>
    /// Creates the file menu.
    /// </summary>
    /// <returns>An <see cref="ICommandBarItem"/> that represents the <c>File</c> menu.</returns>
    protected virtual ICommandBarItemsHost CreateFileMenu()
    {
      ICommandBarItem item;

      item = this.Application.MenuItems.Add("&File", 'f');
      this.FillFileMenu(item.Items);

      return item;
    }

    /// <summary>
    /// Creates the help menu.
    /// </summary>
    protected virtual ICommandBarItemsHost CreateHelpMenu()
    {
      ICommandBarItem item;

      item = this.Application.MenuItems.Add("&Help", 'h');
      this.FillHelpMenu(item.Items);

      return item;
    }

    /// <summary>
    /// Creates the tools menu.
    /// </summary>
    protected virtual ICommandBarItemsHost CreateToolsMenu()
    {
      ICommandBarItem item;

      item = this.Application.MenuItems.Add("&Tools", 't');
      this.FillToolsMenu(item.Items);

      return item;
    }

    /// <summary>
    /// Creates the view menu.
    /// </summary>
    protected virtual ICommandBarItemsHost CreateViewMenu()
    {
      ICommandBarItem item;

      item = this.Application.MenuItems.Add("&View", 'v');
      this.FillViewMenu(item.Items);

      return item;
    }

    /// <summary>
    /// Creates the window menu.
    /// </summary>
    protected virtual ICommandBarItemsHost CreateWindowMenu()
    {
      ICommandBarItem item;

      item = this.Application.MenuItems.Add("&Window", 'w');
      this.FillWindowMenu(item.Items);

      return item;
    }

    /// <summary>
    /// Fills the document context menu.
    /// </summary>
    /// <param name="items">The items.</param>
    protected virtual void FillDocumentContextMenu(ICommandBarItems items)
    {
      ICommandRegistry commands;

      // Context menus fetch command instances from the registry and add them directly, whereas the
      // main menus use the generic Add overloads.
      commands = this.Application.Configuration.CommandRegistry;

      // The cast to ICommand is needed because the items collection adds by command instance here.
      // A command missing from the registry would be passed through unchanged.
      items.Add((ICommand)commands.GetCommand<SaveActiveDocumentCommand>());
      items.Add((ICommand)commands.GetCommand<CloseActiveDocumentCommand>());
      items.Add((ICommand)commands.GetCommand<CloseAllDocumentsCommand>());
      items.Add((ICommand)commands.GetCommand<CloseAllDocumentsExceptActiveCommand>());
      items.AddSeparator();
      items.Add((ICommand)commands.GetCommand<CopyActiveDocumentFullPathCommand>());
      items.Add((ICommand)commands.GetCommand<OpenActiveDocumentContainingFolderCommandExplorer>());
      items.AddSeparator();
      items.Add((ICommand)commands.GetCommand<FloatActiveWindowCommand>());
      items.Add((ICommand)commands.GetCommand<FloatAllDocumentsCommand>());
      items.AddSeparator();
      items.Add((ICommand)commands.GetCommand<NewHorizontalTabGroupDocumentCommand>());
      items.Add((ICommand)commands.GetCommand<NewVerticalTabGroupDocumentCommand>());
    }

    /// <summary>
    /// Fills the edit menu.
    /// </summary>
    /// <param name="items">The items.</param>
    protected virtual void FillEditMenu(ICommandBarItems items)
    {
      items.Add<EditCutCommand>();
      items.Add<EditCopyCommand>();
      items.Add<EditPasteCommand>();
      items.Add<EditDeleteCommand>();
      // Passing true puts this item at the start of a new group, so the optional advanced
      // selection items below sit with Select All rather than with the clipboard commands.
      items.Add<EditSelectAllCommand>(true);

      // This is false by default. A derived manager overrides the property to add Clear Selection
      // and Invert Selection.
      if (this.IncludeAdvancedSelectionItems)
      {
        items.Add<EditClearSelectionCommand>();
        items.Add<EditInvertSelectionCommand>();
      }
    }

    /// <summary>
    /// Fills the file menu.
    /// </summary>
    /// <param name="items">The items to add the menu items to.</param>
    protected virtual void FillFileMenu(ICommandBarItems items)
    {
      items.Add<NewDocumentCommand>();
      items.Add<OpenDocumentCommand>();
      items.Add<ActivateStartPageDocumentCommand>();
      items.Add<ReloadFileFromDiskCommand>(true);

      // The submenu is inserted between the reload group and the close group, so the separators
      // requested by the neighbouring true arguments frame it.
      CreateFileRecentSubMenu(items);

      items.Add<CloseActiveDocumentCommand>(true);
      items.Add<SaveActiveDocumentCommand>(true);
      items.Add<SaveActiveDocumentAsCommand>();
      items.Add<SaveAllDocumentsCommand>();
      items.Add<SaveDocumentCopyCommand>();
      items.Add<PageSetupApplicationActionCommand>(true);
      items.Add<PrintApplicationActionCommand>();
      items.Add<PrintPreviewApplicationActionCommand>();
      items.Add<RecentFilesCommand>(true);
      items.Add<QuitCommand>(true);
    }

    private void CreateFileRecentSubMenu(ICommandBarItems items)
    {
      ICommandBarItem item;
      ICommandBarItems menuItems;

      // The submenu is built under the Recent Files heading, and its first item gets its text
      // replaced from the translation provider. RecentFilesCommand is added separately further
      // down the File menu.
      item = items.Add("&Recent Files", 'r');
      // The cast assumes the item returned for a text heading also hosts child items. The same
      // assumption is made for the Help submenus.
      menuItems = ((ICommandBarItemsHost)item).Items;
      ((IVisualComponent)menuItems.Add<OpenActiveDocumentContainingFolderCommandExplorer>()).Text = TranslationProvider.Translate("$Menu.File.OpenFolder.Explorer$", 'e');
      menuItems.Add<OpenActiveDocumentContainingFolderCommandCommandPrompt>();
    }

    /// <summary>
    /// Fills the help menu.
    /// </summary>
    /// <param name="items">The items.</param>
    protected virtual void FillHelpMenu(ICommandBarItems items)
    {
      items.Add<HelpContentsCommand>();

      // The returned item is cast to a host so that its child collection can be filled in place,
      // and sub is then reused for the next submenu.
      ICommandBarItems sub = ((ICommandBarItemsHost)items.Add("H&elp Options", 'p')).Items;
      sub.Add<SetHelpPreferenceExternalBrowserCommand>();
      sub.Add<SetHelpPreferenceViewerCommand>();

      items.AddSeparator();

      sub = ((ICommandBarItemsHost)items.Add("&Bug Reporting", 'b')).Items;
      sub.Add<SendASmileCommand>();
      sub.Add<SendAFrownCommand>();
      sub.AddSeparator();
      sub.Add<OpenCyotekForumsWebPageCommand>();
      sub.Add<OpenCyotekBugReportWebPageCommand>();

      // Each true argument starts a separate group, so most items below it stand in their own
      // group.
      items.Add<OpenSamplesFolderCommand>(true);
      items.Add<HelpCustomerFeedbackOptionsCommand>(true);
      items.Add<OpenCyotekTechnicalSupportWebPage>();
      items.Add<OpenCyotekPrivacyPolicyWebPage>();
      items.Add<CheckForUpdatesCommand>(true);
      items.Add<HelpAboutCommand>(true);
      items.Add<HelpDonateCommand>(true);
    }

    /// <summary>
    /// Fills the toolbars context menu.
    /// </summary>
    /// <param name="items">The items to add the items too</param>
    protected virtual void FillToolbarsContextMenu(ICommandBarItems items)
    {
      ICommandRegistry commands;

      commands = this.Application.Configuration.CommandRegistry;
      // Reset Toolbar Layout is the only item. Derived managers can override this method to add
      // more.
      items.Add((ICommand)commands.GetCommand<ResetToolbarLayoutCommand>());
    }

    /// <summary>
    /// Fills the tools menu.
    /// </summary>
    /// <param name="items">The items.</param>
    protected virtual void FillToolsMenu(ICommandBarItems items)
    {
      items.Add<PluginManagerCommand>();
      items.Add<ExternalToolsCommand>(true);
      items.Add<OpenUserDataFolderCommand>(true);
      items.Add<ToolsOptionsCommand>();
    }

    /// <summary>
    /// Fills the view menu.
    /// </summary>
    /// <param name="items">The items.</param>
    protected virtual void FillViewMenu(ICommandBarItems items)
    {
      ICommandBarItem item;

      item = items.Add<ActivateOutputWindowCommand>();

      // This Windows heading gets no children here and is added after the output window item. The
      // item variable is overwritten without being used.
      item = items.Add("&Windows", 'e');

      // IncludePropertiesWindowItem is true by default and IncludeRefresh is false by default.
      // Each adds one item behind a group break.
      if (this.IncludePropertiesWindowItem)
      {
        items.Add<ActivatePropertiesWindowCommand>(true);
      }

      if (this.IncludeRefresh)
      {
        items.Add<ViewRefreshCommand>(true);
      }
    }

    /// <summary>
    /// Fills the window context menu.
    /// </summary>
    /// <param name="items">The items.</param>
    protected virtual void FillWindowContextMenu(ICommandBarItems items)
    {
      ICommandRegistry commands;

      commands = this.Application.Configuration.CommandRegistry;

      items.Add((ICommand)commands.GetCommand<FloatActiveWindowCommand>());
      items.Add((ICommand)commands.GetCommand<DockActiveWindowCommand>());
      items.Add((ICommand)commands.GetCommand<DockActiveWindowAsTabbedDocumentCommand>());
      items.Add((ICommand)commands.GetCommand<AutoHideActiveWindowCommand>());
      items.Add((ICommand)commands.GetCommand<HideActiveWindowCommand>());
    }

    /// <summary>
    /// Fills the window menu.
    /// </summary>
    /// <param name="items">The possible items to add</param>
    protected virtual void FillWindowMenu(ICommandBarItems items)
    {
      bool isMdiDocument;

      // The layout is read once, when the menu is built, so a later change to DocumentStyle does
      // not reshape this menu until it is filled again.
      isMdiDocument = ((DocumentStyle)this.Application.Settings.DocumentStyle) == DocumentStyle.MdiDocument;

      items.Add<FloatActiveWindowCommand>();

      // Float-all and the tab-group commands are added only outside MDI mode. MDI mode gets
      // cascade, tile and arrange instead, so the two sets never appear together.
      if (!isMdiDocument)
      {
        items.Add<FloatAllDocumentsCommand>();
      }

      items.Add<DockActiveWindowCommand>();
      items.Add<AutoHideActiveWindowCommand>();
      items.Add<HideActiveWindowCommand>();
      items.Add<AutoHideAllWindowsCommand>(true);

      if (!isMdiDocument)
      {
        ICommandBarItem temp;

        temp = items.Add<NewHorizontalTabGroupDocumentCommand>();
        items.Add<NewVerticalTabGroupDocumentCommand>();
      }
      else
      {
        // The true argument is used throughout these fill methods wherever a new group starts, and
        // here it opens the MDI arrangement group.
        items.Add<MdiCascadeCommand>(true);
        items.Add<MdiTileHorizontallyCommand>();
        items.Add<MdiTileVerticallyCommand>();
        items.Add<MdiArrangeIconsCommand>();
      }

      items.Add<CloseAllDocumentsCommand>(true);
      items.Add<ResetWindowLayoutCommand>();
      items.Add<WindowListCommand>(true);
    }
    #endregion
  }
}
