/*
 * Builds the tree of option categories and properties held in the application's options store.
 * Initialize adds one root Environment category to the application's Configuration.Options.
 * FillEnvironmentCategory then adds seven child categories in a fixed order: General, Documents,
 * Fonts and Colors, International, Startup, Web Browser and Updates. Each child is made by a
 * Create method, which adds the category to its owner and then calls the matching Fill method to
 * add groups, properties and dependencies. Because both steps are virtual, a subclass can replace
 * or extend one branch on its own. The only shared state is the application given to the
 * constructor.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Cyotek.ApplicationServices.Windows.Forms.PropertySystem;
using Cyotek.ApplicationServices.PropertySystem;
using Cyotek.Data.Nbt;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  public class OptionsManager
  {
    #region Instance Fields

    /// <summary>
    /// Supplies the options store that the root category is added to. FillGeneralCategory also
    /// casts it to WindowsFormsApplication, so for that branch any other IApplication
    /// implementation makes the cast throw InvalidCastException.
    /// </summary>
    private readonly IApplication _application;

    #endregion

    #region Constructors

    /// <summary>
    /// Rejects a null application at construction, so later methods can use the field without
    /// checking it.
    /// </summary>
    public OptionsManager(IApplication application)
    {
      if (application == null)
      {
        throw new ArgumentNullException(nameof(application));
      }

      _application = application;
    }

    #endregion

    #region Properties

    protected IApplication Application => _application;

    #endregion

    #region Methods

    /// <summary>
    /// Nothing is added to the options store until this runs. Building the root category cascades
    /// through FillEnvironmentCategory to every other Create method.
    /// </summary>
    public virtual void Initialize()
    {
      this.CreateEnvironmentCategory();
    }

    protected virtual IPropertyCategory CreateDocumentsCategory(IPropertyCategory owner)
    {
      IPropertyCategory category;

      category = owner.AddLocalizedCategory(ApplicationTypes.DocumentsOptionsCategoryId, "Documents");

      this.FillDocumentsCategory(category);

      return category;
    }

    protected virtual IPropertyCategory CreateEnvironmentCategory()
    {
      IPropertyCategory category;

      // Only the root is attached directly to the options store; every other category is attached
      // to an owner passed in. nameof(Environment) yields the string "Environment".
      category = _application.Configuration.Options.AddLocalizedCategory(ApplicationTypes.EnvironmentOptionsCategoryId, nameof(Environment));

      this.FillEnvironmentCategory(category);

      return category;
    }

    protected virtual IPropertyCategory CreateFontsAndColorsCategory(IPropertyCategory owner)
    {
      IPropertyCategory category;

      category = owner.AddLocalizedCategory(ApplicationTypes.FontsAndColorsOptionsCategoryId, "Fonts and Colors");

      this.FillFontsAndColorsCategory(category);

      return category;
    }

    protected virtual IPropertyCategory CreateGeneralCategory(IPropertyCategory owner)
    {
      IPropertyCategory category;

      category = owner.AddLocalizedCategory(ApplicationTypes.GeneralOptionsCategoryId, "General");

      this.FillGeneralCategory(category);

      return category;
    }

    protected virtual IPropertyCategory CreateInternationalSettingsCategory(IPropertyCategory owner)
    {
      IPropertyCategory category;

      category = owner.AddLocalizedCategory(ApplicationTypes.InternationOptionsCategoryId, "International");

      this.FillInternationalSettingsCategory(category);

      return category;
    }

    protected virtual IPropertyCategory CreateStartupCategory(IPropertyCategory owner)
    {
      IPropertyCategory category;

      category = owner.AddLocalizedCategory(ApplicationTypes.StartupOptionsCategoryId, "Startup");

      this.FillStartupCategory(category);

      return category;
    }

    protected virtual IPropertyCategory CreateUpdatesCategory(IPropertyCategory owner)
    {
      IPropertyCategory category;

      category = owner.AddLocalizedCategory(ApplicationTypes.UpdatesOptionsCategoryId, "Updates");

      this.FillUpdatesCategory(category);

      return category;
    }

    protected virtual IPropertyCategory CreateWebBrowserCategory(IPropertyCategory owner)
    {
      IPropertyCategory category;

      category = owner.AddLocalizedCategory(ApplicationTypes.WebBrowserOptionsCategoryId, "Web Browser");

      this.FillWebBrowserCategory(category);

      return category;
    }

    protected virtual void FillDocumentsCategory(IPropertyCategory category)
    {
      IProperty saveMode;

      saveMode = category.AddLocalizedProperty(Strings.Options_Documents_AutoSave, 'b', true);

      // SetDependsOn links the interval to the auto-save flag, which is why the result of the
      // previous call is kept in a local.
      category.AddLocalizedProperty(Strings.Options_Documents_AutoSaveInterval, 'k', 3, 1, 99).SetDependsOn(saveMode);
    }

    protected virtual void FillEnvironmentCategory(IPropertyCategory category)
    {
      // The order of these calls is the order in which the child categories are added under
      // Environment.
      this.CreateGeneralCategory(category);

      this.CreateDocumentsCategory(category);
      this.CreateFontsAndColorsCategory(category);
      this.CreateInternationalSettingsCategory(category);
      this.CreateStartupCategory(category);
      this.CreateWebBrowserCategory(category);
      this.CreateUpdatesCategory(category);
    }

    protected virtual void FillFontsAndColorsCategory(IPropertyCategory category)
    {
      // Both font properties take their initial values from SettingsKey members rather than
      // literals.
      category.AddLocalizedProperty(Strings.Options_FontsAndColors_DefaultFont, 'w', SettingsKey.DefaultWindowFont);
      category.AddLocalizedProperty(Strings.Options_FontsAndColors_DefaultFixedFont, 'f', SettingsKey.DefaultFixedFont);
    }

    protected virtual void FillGeneralCategory(IPropertyCategory category)
    {
      IPropertyGroup generalGroup;
      IPropertyGroup miscellaneousGroup;

      generalGroup = category.AddLocalizedGroup(Strings.Options_General_GroupUser);
      // Themes are sorted by Item1, and each tuple is turned into a select item built from both of
      // its parts.
      generalGroup.AddLocalizedProperty(Strings.Options_General_UserTheme, 'c', Strings.Options_General_UserTheme_TT, ((WindowsFormsApplication)_application).Themes.OrderBy(p => p.Item1).Select(p => new SelectPropertyItem<string>(p.Item1, p.Item2)));
      // Document style starts at DocumentStyle.Documents and is marked with a restartable hint.
      generalGroup.AddLocalizedProperty(Strings.Options_General_UserDocumentStyle, 'd', DocumentStyle.Documents).SetRestartableHint();

      miscellaneousGroup = category.AddGroup(Strings.Options_General_Miscellaneous);
      // The most-recently-used list and the recently-used location list are added with the same
      // numeric arguments, 20, 1 and 24.
      miscellaneousGroup.AddLocalizedProperty(Strings.Options_General_MostRecentlyUsedListSize, 'w', 20, 1, 24);
      miscellaneousGroup.AddLocalizedProperty(Strings.Options_General_RecentlyUsedLocationListSize, 'r', 20, 1, 24);
      miscellaneousGroup.AddLocalizedProperty(Strings.Options_General_RemoveMissingList, 's', true);
    }

    protected virtual void FillInternationalSettingsCategory(IPropertyCategory category)
    {
      LanguageDefinitionCollection languages;

      // The language list is loaded again each time this category is filled.
      languages = LanguageDefinitionCollection.LoadDefault();

      // Languages are sorted by LocalName. The display text comes from GetLanguageName, while the
      // stored value is the Language string.
      category.AddLocalizedProperty(Strings.Options_International_Language, 'l', Strings.Options_Internation_Language_TT, new SelectPropertyItemCollection<string>(languages.OrderBy(p => p.LocalName).Select(p => new SelectPropertyItem<string>(GetLanguageName(p), p.Language)))).SetRestartableHint();
      // The info row is supplied through a factory, and its label text is translated inside that
      // factory.
      category.AddProperty("Language_Info", () => new LabelProperty(null, Cyotek.TranslationProvider.Translate(Strings.Options_Internation_Language_Info)));
    }

    protected virtual void FillStartupCategory(IPropertyCategory category)
    {
      // The startup action defaults to reopening documents and sizes itself over the whole cell
      // column.
      category.AddLocalizedProperty(Strings.Options_Startup_Action, 'u', StartupAction.ReopenDocuments).SetAutoSizeStrategy(AutoSizeStrategy.EntireCellColumn);
    }

    protected virtual void FillUpdatesCategory(IPropertyCategory category)
    {
      IProperty checkOnStart;

      checkOnStart = category.AddLocalizedProperty(Strings.Options_Updates_Check, 'c', true);
      // This is captured so both the preview-release option and the frequency option can depend on
      // the check flag.
      category.AddLocalizedProperty(Strings.Options_Updates_IncludePreviewReleases, 'p', false).SetDependsOn(checkOnStart);
      // The frequency choices map to the values 1, 7 and 28. The default of 7 matches the Weekly
      // entry, and the choices are shown as a radio-button list.
      category.AddLocalizedProperty(Strings.Options_Updates_CheckFrequency, '\0', 7, new SelectPropertyItemCollection<int>
                                                                                                                         {
                                                                                                                           { Cyotek.TranslationProvider.Translate(Strings.Options_Updates_CheckFrequency_Daily, 'd'), 1 },
                                                                                                                           { Cyotek.TranslationProvider.Translate(Strings.Options_Updates_CheckFrequency_Weekly, 'w'), 7 },
                                                                                                                           { Cyotek.TranslationProvider.Translate(Strings.Options_Updates_CheckFrequency_Monthly, 'm'), 28 }
                                                                                                                         }).SetEditorType(SelectPropertyEditorType.RadioButtonList).SetDependsOn(checkOnStart);
    }

    protected virtual void FillWebBrowserCategory(IPropertyCategory category)
    {
      // The fourth argument is a predicate that returns true for any value other than
      // default(LaunchUriOption).
      category.AddLocalizedProperty(Strings.Options_WebBrowser_Action, 'l', LaunchUriOption.Default, o => o != default(LaunchUriOption));
    }

    private static string GetLanguageName(LanguageDefinition language)
    {
      // The suffix is added only for machine-translated definitions. For example, a
      // machine-translated language with the LocalName "Deutsch" is shown as "Deutsch" followed by
      // Constants.MachineTranslatedSuffix.
      return language.MachineTranslated ? language.LocalName + Constants.MachineTranslatedSuffix : language.LocalName;
    }
    #endregion
  }
}
