/*
 * Builds the animator's main menus and its frame and reel context menus on top of the shared menu
 * manager, and adds animator commands to the inherited File, Edit and View menus. Initialize runs
 * the base setup first and then creates each menu in a fixed order, because later menus are placed
 * by looking up the index of earlier ones. The resulting top-level order after "&Tools" is
 * Adjustments, Project, Image, Effects. LoadEffects fills the Adjustments and Effects menus with
 * one command per image effect, grouped into submenus and sorted.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Commands;
using Cyotek.ApplicationServices.Windows.Forms;
using Cyotek.ApplicationServices.Windows.Forms.Commands;
using Cyotek.Drawing.Imaging.Effects;
using Cyotek.GifAnimator.ApplicationServices.Commands;

namespace Cyotek.GifAnimator.ApplicationServices
{
  public class AnimatorMenuManager : MenuManager
  {
    #region Constants

    /// <summary>
    /// Menu name keys, used when each menu is inserted and again by IndexOf to place later menus
    /// next to earlier ones.
    /// </summary>
    public const string AdjustmentsMenuName = "Menu.Adjustments";

    public const string EffectsMenuName = "Menu.Effects";

    public const string FrameContextMenuName = "Menu.Frame";

    public const string ImageMenuName = "Menu.Image";

    public const string ProjectMenuName = "Menu.Project";

    public const string ReelContextMenuName = "Menu.Reel";

    #endregion Constants

    #region Constructors

    public AnimatorMenuManager(IApplication application)
      : base(application)
    { }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Returning false keeps the base manager's properties window item out of the menus; the View
    /// menu gets the animation and frame properties windows from FillViewMenu instead.
    /// </summary>
    protected override bool IncludePropertiesWindowItem
    {
      get { return false; }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// The order matters. Project goes in right after "&amp;Tools", Image after Project, and
    /// Adjustments is then inserted at the same slot after "&amp;Tools", pushing Project and Image
    /// down. Effects last goes after Image.
    /// </summary>
    public override void Initialize()
    {
      base.Initialize();

      this.CreateProjectMenu();
      this.CreateImageMenu();
      this.CreateAdjustmentsMenu();
      this.CreateEffectsMenu();
      this.CreateFrameContextMenu();
      this.CreateReelContextMenu();
    }

    /// <summary>
    /// Adds the effects of one category to host, each as a new ImageEffectCommand. Effects without
    /// plug-in support info are skipped.
    /// </summary>
    public virtual void LoadEffects(ImageEffectsManager imageEffectsManager, EffectCategory effectCategory, ICommandBarItem host)
    {
      IApplication application;

      application = this.Application;

      // Adds a separator only when the host already has items and the last one isn't a separator.
      // An empty host gets no leading separator, and repeated calls never stack two separators,
      // even when a category adds nothing.
      if (host.Items.Count != 0 && host.Items[host.Items.Count - 1].Type != CommandBarItemType.Separator)
      {
        host.Items.AddSeparator();
      }

      var foo = imageEffectsManager.Where(e => e.Category == effectCategory);
      var foo2 = foo.Select(e => new Collections.Pair<Effect, IPluginSupportInfo>(e, PluginSupportInfo.GetPluginSupportInfo(e)));
      var foo3 = foo2.Where(e => e.Item2 != null);
      // Sorting uses the support info's display name, while the menu text below comes from the
      // effect's own DisplayName.
      foreach (var result in foo3.OrderBy(e => e.Item2.DisplayName))
      {
        var effect = result.Item1;
        var pluginSupportInfo = result.Item2;
        ICommandBarItems items;

        // Effects with a subcategory go into a submenu keyed by that name. The first effect of the
        // subcategory creates it with localized text "Effect.SubCategory.<name>", and later ones
        // reuse it, so the submenu sits where its first sorted effect falls.
        if (string.IsNullOrEmpty(effect.SubCategoryName))
        {
          items = host.Items;
        }
        else
        {
          ICommandBarItem subCategoryMenuItem;

          if (!host.Items.TryGetValue(effect.SubCategoryName, out subCategoryMenuItem))
          {
            subCategoryMenuItem = host.Items.Add(effect.SubCategoryName, application.GetLocalizedString("Effect.SubCategory." + effect.SubCategoryName));
          }

          items = subCategoryMenuItem.Items;
        }

        string displayName;

        // Effects flagged SupportsCyotekPlugin get a trailing asterisk, e.g. "Blur" is shown as
        // "Blur*".
        displayName = (result.Item1.Flags & EffectFlags.SupportsCyotekPlugin) != 0 ? effect.DisplayName + "*" : effect.DisplayName;

        ICommand command;

        command = new ImageEffectCommand(this.Application, effect)
                  {
                    Text = displayName,
                    SmallImage = pluginSupportInfo.Image
                  };

        items.Add(command);
      }
    }

    /// <summary>
    /// FillAdjustmentsMenu adds nothing by default, so LoadEffects starts on an empty host and adds
    /// no leading separator.
    /// </summary>
    protected virtual ICommandBarItemsHost CreateAdjustmentsMenu()
    {
      ICommandBarItem menuItem;

      menuItem = this.Application.MenuItems.Insert(this.Application.MenuItems.IndexOf("&Tools") + 1, AnimatorMenuManager.AdjustmentsMenuName, this.Application.GetLocalizedString("A&djustments", 'a'));

      this.FillAdjustmentsMenu(menuItem.Items);
      this.LoadEffects(((IAnimatorApplication)this.Application).ImageEffectsManager, EffectCategory.ColorAdjustment, menuItem);

      return menuItem;
    }

    /// <summary>
    /// RepeatLastEffectCommand goes in first, so the first LoadEffects call puts a separator after
    /// it. The next two calls add none, because each previous call has already left a separator or
    /// an effect at the end.
    /// </summary>
    protected virtual ICommandBarItemsHost CreateEffectsMenu()
    {
      ICommandBarItem effectsMenuItem;

      effectsMenuItem = this.Application.MenuItems.Insert(this.Application.MenuItems.IndexOf(AnimatorMenuManager.ImageMenuName) + 1, AnimatorMenuManager.EffectsMenuName, this.Application.GetLocalizedString("&Effects", 'c'));

      this.FillEffectsMenu(effectsMenuItem.Items);
      // the effect plug-ins name their own categories (text: Image, watermark: Stylize); this menu
      // lists every category but the colour adjustments
      this.LoadEffects(((IAnimatorApplication)this.Application).ImageEffectsManager, EffectCategory.Effect, effectsMenuItem);
      this.LoadEffects(((IAnimatorApplication)this.Application).ImageEffectsManager, EffectCategory.Image, effectsMenuItem);
      this.LoadEffects(((IAnimatorApplication)this.Application).ImageEffectsManager, EffectCategory.Stylize, effectsMenuItem);

      return effectsMenuItem;
    }

    /// <summary>
    /// The frame and reel context menus are registered under their name constants as separate
    /// command bars, not as items in the main menu.
    /// </summary>
    protected virtual ICommandBarItemsHost CreateFrameContextMenu()
    {
      ICommandBar commandBar;

      commandBar = this.Application.ContextMenus.Add(AnimatorMenuManager.FrameContextMenuName);
      this.FillFrameContextMenu(commandBar.Items);

      return commandBar;
    }

    protected virtual ICommandBarItemsHost CreateImageMenu()
    {
      ICommandBarItem menuItem;

      menuItem = this.Application.MenuItems.Insert(this.Application.MenuItems.IndexOf(AnimatorMenuManager.ProjectMenuName) + 1, AnimatorMenuManager.ImageMenuName, this.Application.GetLocalizedString("&Image", 'i'));
      this.FillImageMenu(menuItem.Items);

      return menuItem;
    }

    protected virtual ICommandBarItemsHost CreateProjectMenu()
    {
      ICommandBarItem menuItem;

      menuItem = this.Application.MenuItems.Insert(this.Application.MenuItems.IndexOf("&Tools") + 1, AnimatorMenuManager.ProjectMenuName, this.Application.GetLocalizedString("P&roject", 'p'));
      this.FillProjectMenu(menuItem.Items);

      return menuItem;
    }

    protected virtual ICommandBarItemsHost CreateReelContextMenu()
    {
      ICommandBar commandBar;

      commandBar = this.Application.ContextMenus.Add(AnimatorMenuManager.ReelContextMenuName);
      this.FillReelContextMenu(commandBar.Items);

      return commandBar;
    }

    protected virtual void FillAdjustmentsMenu(ICommandBarItems items)
    { }

    /// <summary>
    /// Fills the colour depth submenu that FillImageMenu creates.
    /// </summary>
    protected virtual void FillDecreaseColorDepthMenu(ICommandBarItems items)
    {
      items.Add<DecreaseColorDepth1BitCommand>();
      items.Add<DecreaseColorDepth4BitCommand>();
      items.Add<DecreaseColorDepth8BitCommand>();
      items.Add<DecreaseColorDepthXBitCommand>(true);
    }

    /// <summary>
    /// The icons are set on the shared command instances before base.FillEditMenu runs. This relies
    /// on GetCommand returning a Command, because the cast would fail otherwise.
    /// </summary>
    protected override void FillEditMenu(ICommandBarItems items)
    {
      int index;
      Assembly assembly;

      assembly = this.GetType().Assembly;
      ((Command)this.Commands.GetCommand<EditSelectAllCommand>()).SmallImage = AssemblyHelpers.GetImage(assembly, "EditSelectAll.png");
      ((Command)this.Commands.GetCommand<EditInvertSelectionCommand>()).SmallImage = AssemblyHelpers.GetImage(assembly, "EditInvertSelection.png");
      ((Command)this.Commands.GetCommand<EditClearSelectionCommand>()).SmallImage = AssemblyHelpers.GetImage(assembly, "EditClearSelection.png");

      base.FillEditMenu(items);

      // Both commands are placed right after Select All, e.g. with Select All at 4, Invert
      // Selection goes to 5 and Clear Selection to 6.
      index = items.IndexOf<EditSelectAllCommand>();
      items.Insert<EditInvertSelectionCommand>(++index);
      items.Insert<EditClearSelectionCommand>(++index);
    }

    protected virtual void FillEffectsMenu(ICommandBarItems items)
    {
      items.Insert<RepeatLastEffectCommand>(0);
    }

    protected override void FillFileMenu(ICommandBarItems items)
    {
      int index;

      base.FillFileMenu(items);

      // Builds the block after Save Copy in order. With Save Copy at i, the items land at i+1
      // (separator), i+2 (optimize), i+3 (separator), i+4 (export frame) and i+5 (export all
      // frames).
      index = items.IndexOf<SaveDocumentCopyCommand>();
      items.InsertSeparator(++index);
      items.Insert<AnimationOptimizeCommand>(++index);
      items.InsertSeparator(++index);
      items.Insert<ExportFrameCommand>(++index);
      items.Insert<ExportAllFramesCommand>(++index);
    }

    protected virtual void FillFrameContextMenu(ICommandBarItems items)
    {
      items.Add<EditCopyCommand>();
      items.Add<EditImageCommand>(true);
      items.Add<EditLocalPaletteCommand>();
      items.Add<AddFrameCommand>(true);
      items.Add<ReplaceFrameCommand>();
      items.Add<DuplicateFrameCommand>();
      items.Add<EditDeleteCommand>();
      items.Add<MoveFrameUpCommand>(true);
      items.Add<MoveFrameDownCommand>();
      items.Add<ViewOriginalImageCommand>(true);
      items.Add<ExportFrameCommand>();
      items.Add<ViewFramePropertiesCommand>(true);
    }

    protected virtual void FillImageMenu(ICommandBarItems items)
    {
      ICommandBarItem adjustmentsMenuItem;

      items.Add<ResizeFrameCommand>();
      items.Add<EditImageCommand>(true);
      items.Add<EditLocalPaletteCommand>();
      items.Add<ViewImageColorCountCommand>(true);
      items.AddSeparator();
      // This is a submenu item with no command, titled "Adjustments". It holds only the colour
      // depth commands and is separate from the top-level Adjustments menu.
      adjustmentsMenuItem = items.Add();
      adjustmentsMenuItem.Text = TranslationProvider.Translate("Adjustments", 'd');
      this.FillDecreaseColorDepthMenu(adjustmentsMenuItem.Items);
      items.Add<DecreaseColorDepthGreyscaleCommand>();
      items.Add<ImageFlipHorizontalCommand>(true);
      items.Add<ImageFlipVerticalCommand>();
      items.Add<ViewOriginalImageCommand>(true);
    }

    protected virtual void FillProjectMenu(ICommandBarItems items)
    {
      items.Add<ResizeAnimationCommand>();
      items.Add<CanvasSizeCommand>();
      items.Add<CreateGlobalPaletteCommand>(true);
      items.Add<EditGlobalPaletteCommand>();
      items.Add<AddFrameCommand>(true);
      items.Add<DuplicateFrameCommand>();
      items.Add<ReplaceFrameCommand>();
      items.Add<MoveFrameUpCommand>(true);
      items.Add<MoveFrameDownCommand>();
    }

    protected virtual void FillReelContextMenu(ICommandBarItems items)
    {
      items.Add<AddFrameCommand>();
    }

    protected override void FillViewMenu(ICommandBarItems items)
    {
      int index;

      base.FillViewMenu(items);

      // Starting one below the output window's index makes the first pre-increment land on that
      // index, so the three windows go before it. With Output at 3, they take 3, 4 and 5, and
      // Output moves to 6.
      index = items.IndexOf<ActivateOutputWindowCommand>() - 1;
      items.Insert<ActivateAnimationPropertiesWindowCommand>(++index);
      items.Insert<ActivateFramePropertiesWindowCommand>(++index);
      items.Insert<ActivateAnimationPreviewWindowCommand>(++index);

      // These toggles are appended at the end of the View menu, after everything the base manager
      // added.
      items.Add<ViewHorizontalSplitCommand>(true);
      items.Add<ShowTransparencyToggleCommand>();
      items.Add<ShowFrameLabelsToggleCommand>();
      items.Add<ScaleThumbnailsToggleCommand>();
      items.Add<ShowStatusIndicatorsToggleCommand>();
      items.Add<ShowFinalFramesToggleCommand>();
    }

    #endregion Methods
  }
}
