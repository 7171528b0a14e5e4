/*
 * Builds the trees of settings pages that the crawler project properties use. Each static property
 * is expression-bodied, so every read creates a new SettingsCategory that links an editor type to
 * a help topic and display text looked up in the embedded string table.
 * CreateAuthenticationPropertiesTree returns a flat list of two pages. CreatePropertiesTree
 * returns three top-level branches, and each branch holds its own child pages. Because no category
 * object is cached, the same page can appear in both trees, or be fetched more than once, and the
 * copies never share children.
 */
using Cyotek.Collections;
using Cyotek.ApplicationServices;
using Cyotek.Windows.Forms;
using Cyotek.Web.Crawler.Ui.Design;

namespace Cyotek.Web.Crawler.Ui
{
  /// <summary>
  /// The class has no fields, so callers share no state. Two calls to either factory method return
  /// two separate trees, and changing one tree leaves the other unchanged.
  /// </summary>
  public static class WebCrawlerOptionPages
  {
    #region Static Properties

    /// <summary>
    /// Every category property follows this pattern. The object initializer runs on each get, so
    /// reading the property twice gives two distinct objects with the same editor type and strings.
    /// </summary>
    public static SettingsCategory AcceptedContentTypesSettingsCategory => new SettingsCategory
    {
      EditorType = typeof(AcceptHeaderSettingsEditor),
      HelpTopic = global::EmbeddedStringTable.LookupString(2188),
      Text = global::EmbeddedStringTable.LookupString(2205)
    };

    public static SettingsCategory AdditionalHostsSettingsCategory => new SettingsCategory
    {
      EditorType = typeof(AdditionalHostsEditor),
      HelpTopic = global::EmbeddedStringTable.LookupString(2212),
      Text = global::EmbeddedStringTable.LookupString(2228)
    };

    public static SettingsCategory AdditionalUrlsSettingsCategory => new SettingsCategory
    {
      EditorType = typeof(AdditionalUrlsEditor),
      HelpTopic = global::EmbeddedStringTable.LookupString(2245),
      Text = global::EmbeddedStringTable.LookupString(2432)
    };

    /// <summary>
    /// Unlike most categories, this one also sets Name. CreatePropertiesTree uses it as the parent
    /// of the second branch.
    /// </summary>
    public static SettingsCategory AdvancedCrawlSettingsEditor => new SettingsCategory
    {
      EditorType = typeof(AdvancedCrawlSettingsEditor),
      HelpTopic = global::EmbeddedStringTable.LookupString(2488),
      Text = global::EmbeddedStringTable.LookupString(2538),
      Name = global::EmbeddedStringTable.LookupString(2318)
    };

    public static SettingsCategory ContentTypesSettingsCategory => new SettingsCategory
    {
      EditorType = typeof(InclusionExclusionSettingsEditor),
      HelpTopic = global::EmbeddedStringTable.LookupString(2311),
      Text = global::EmbeddedStringTable.LookupString(2348)
    };

    public static SettingsCategory CookiesSettingsCategory => new SettingsCategory
    {
      EditorType = typeof(CookieEditor),
      HelpTopic = global::EmbeddedStringTable.LookupString(2357),
      Text = global::EmbeddedStringTable.LookupString(2400)
    };

    public static SettingsCategory CustomAttributesSettingsCategory => new SettingsCategory
    {
      EditorType = typeof(ReferenceAttributesEditor),
      HelpTopic = global::EmbeddedStringTable.LookupString(2424),
      Text = global::EmbeddedStringTable.LookupString(2693)
    };

    public static SettingsCategory CustomHeadersSettingsCategory => new SettingsCategory
    {
      EditorType = typeof(CustomHeaderCollectionEditor),
      HelpTopic = global::EmbeddedStringTable.LookupString(2728),
      Text = global::EmbeddedStringTable.LookupString(2736)
    };

    public static SettingsCategory DefaultDocumentSettingsCategory => new SettingsCategory
    {
      EditorType = typeof(DefaultDocumentOptionsPage),
      HelpTopic = global::EmbeddedStringTable.LookupString(2759),
      Text = global::EmbeddedStringTable.LookupString(2794)
    };

    public static SettingsCategory DomainAliasesSettingsCategory => new SettingsCategory
    {
      EditorType = typeof(DomainAliasCollectionEditor),
      HelpTopic = global::EmbeddedStringTable.LookupString(2804),
      Text = global::EmbeddedStringTable.LookupString(2562)
    };

    public static SettingsCategory DownloadLimitsSettingsCategory => new SettingsCategory
    {
      EditorType = typeof(DownloadLimitsEditor),
      HelpTopic = global::EmbeddedStringTable.LookupString(2579),
      Text = global::EmbeddedStringTable.LookupString(2614)
    };

    /// <summary>
    /// The property has the same name as the editor type it points to. Inside typeof, that name
    /// still resolves to the type.
    /// </summary>
    public static SettingsCategory FolderOptionsEditor => new SettingsCategory
    {
      EditorType = typeof(FolderOptionsEditor),
      HelpTopic = global::EmbeddedStringTable.LookupString(2637),
      Text = global::EmbeddedStringTable.LookupString(2652)
    };

    public static SettingsCategory FormsSettingsCategory => new SettingsCategory
    {
      EditorType = typeof(FormCollectionEditor),
      HelpTopic = global::EmbeddedStringTable.LookupString(2670),
      Text = global::EmbeddedStringTable.LookupString(2840)
    };

    public static SettingsCategory HttpCompressionSettingsCategory => new SettingsCategory
    {
      EditorType = typeof(CompressionCrawlSettingsEditor),
      HelpTopic = global::EmbeddedStringTable.LookupString(2838),
      Text = global::EmbeddedStringTable.LookupString(2877)
    };

    public static SettingsCategory LinksSettingsCategory => new SettingsCategory
    {
      EditorType = typeof(LinkMapOptionsPage),
      HelpTopic = global::EmbeddedStringTable.LookupString(2894),
      Text = global::EmbeddedStringTable.LookupString(2904)
    };

    public static SettingsCategory LocalFileOptionsEditor => new SettingsCategory
    {
      EditorType = typeof(LocalFileOptionsEditor),
      HelpTopic = global::EmbeddedStringTable.LookupString(2897),
      Text = global::EmbeddedStringTable.LookupString(1167)
    };

    /// <summary>
    /// HelpTopic is left out of the initializer, so it keeps the default value that
    /// SettingsCategory gives it.
    /// </summary>
    public static SettingsCategory MetaProvidersAddinTab => new SettingsCategory
    {
      EditorType = typeof(MetaProvidersAddinTab),
      Text = global::EmbeddedStringTable.LookupString(1155)
    };

    public static SettingsCategory PasswordsSettingsCategory => new SettingsCategory
    {
      EditorType = typeof(PasswordEditor),
      HelpTopic = global::EmbeddedStringTable.LookupString(1194),
      Text = global::EmbeddedStringTable.LookupString(1230)
    };

    public static SettingsCategory ProxySettingsCategory => new SettingsCategory
    {
      EditorType = typeof(ProxySettingsEditor),
      HelpTopic = global::EmbeddedStringTable.LookupString(1216),
      Text = global::EmbeddedStringTable.LookupString(757)
    };

    public static SettingsCategory QueryStringSettingsCategory => new SettingsCategory
    {
      EditorType = typeof(QueryStringOptionsPage),
      HelpTopic = global::EmbeddedStringTable.LookupString(634),
      Text = global::EmbeddedStringTable.LookupString(914)
    };

    public static SettingsCategory RedirectsSettingsCategory => new SettingsCategory
    {
      EditorType = typeof(RedirectsOptionPage),
      HelpTopic = global::EmbeddedStringTable.LookupString(983),
      Text = global::EmbeddedStringTable.LookupString(32404)
    };

    public static SettingsCategory RulesSettingsCategory => new SettingsCategory
    {
      EditorType = typeof(RuleCollectionEditor),
      HelpTopic = global::EmbeddedStringTable.LookupString(32430),
      Text = global::EmbeddedStringTable.LookupString(32446)
    };

    public static SettingsCategory SecuritySettingsCategory => new SettingsCategory
    {
      EditorType = typeof(SslOptionsPage),
      HelpTopic = global::EmbeddedStringTable.LookupString(32436),
      Text = global::EmbeddedStringTable.LookupString(32455)
    };

    public static SettingsCategory SpeedLimitsSettingsCategory => new SettingsCategory
    {
      EditorType = typeof(LimitsEditor),
      HelpTopic = global::EmbeddedStringTable.LookupString(32472),
      Text = global::EmbeddedStringTable.LookupString(32489)
    };

    public static SettingsCategory UrlNormalizationSettingsCategory => new SettingsCategory
    {
      EditorType = typeof(UrlNormalizationOptionsPage),
      HelpTopic = global::EmbeddedStringTable.LookupString(32510),
      Text = global::EmbeddedStringTable.LookupString(32262)
    };

    public static SettingsCategory UrlTransformsSettingsCategory => new SettingsCategory
    {
      EditorType = typeof(UriStringTransformCollectionEditor),
      HelpTopic = global::EmbeddedStringTable.LookupString(32272),
      Text = global::EmbeddedStringTable.LookupString(32312)
    };

    public static SettingsCategory UserAgentSettingsCategory => new SettingsCategory
    {
      EditorType = typeof(UserAgentEditor),
      HelpTopic = global::EmbeddedStringTable.LookupString(32335),
      Text = global::EmbeddedStringTable.LookupString(32347)
    };

    public static SettingsCategory WebBrowserSettingsCategory => new SettingsCategory
    {
      EditorType = typeof(BrowserSettingsEditor),
      HelpTopic = global::EmbeddedStringTable.LookupString(32366),
      Text = global::EmbeddedStringTable.LookupString(32376)
    };

    public static SettingsCategory WebPageLanguageSettingsCategory => new SettingsCategory
    {
      EditorType = typeof(WebPageLanguageSettingsEditor),
      HelpTopic = global::EmbeddedStringTable.LookupString(31628),
      Text = global::EmbeddedStringTable.LookupString(31664)
    };

    /// <summary>
    /// This category sets Name as well. CreatePropertiesTree uses it as the root of the first
    /// branch.
    /// </summary>
    public static SettingsCategory WebsiteSettingsEditor => new SettingsCategory
    {
      EditorType = typeof(WebsiteSettingsEditor),
      HelpTopic = global::EmbeddedStringTable.LookupString(31731),
      Text = global::EmbeddedStringTable.LookupString(31523),
      Name = global::EmbeddedStringTable.LookupString(31563)
    };

    #endregion

    #region  StaticMethods()

    /// <summary>
    /// Adds passwords first and then forms, and neither has children. Both are fresh instances, so
    /// they are separate from the password and form pages placed under the first branch of
    /// CreatePropertiesTree.
    /// </summary>
    public static SettingsCategoryCollection CreateAuthenticationPropertiesTree()
    {
      SettingsCategoryCollection categories;

      categories = new SettingsCategoryCollection();
      categories.Add(PasswordsSettingsCategory);
      categories.Add(FormsSettingsCategory);

      return categories;
    }

    /// <summary>
    /// Fills three parent categories with 14, 9 and 4 children, in that order. It then adds the
    /// three parents to a new collection, which it returns.
    /// </summary>
    public static SettingsCategoryCollection CreatePropertiesTree()
    {
      SettingsCategoryCollection categories;
      SettingsCategory config;
      SettingsCategory advanced;
      SettingsCategory ssl;

      categories = new SettingsCategoryCollection();

      // General

      config = WebsiteSettingsEditor;
      // The category is read once into config, and every Add goes through that variable. Reading
      // WebsiteSettingsEditor again would return a new category without these children, so the
      // local copy must be the one added at the top level.
      config.Children.Add(FolderOptionsEditor);
      config.Children.Add(LocalFileOptionsEditor);
      config.Children.Add(AdditionalHostsSettingsCategory);
      config.Children.Add(AdditionalUrlsSettingsCategory);
      config.Children.Add(ContentTypesSettingsCategory);
      config.Children.Add(DownloadLimitsSettingsCategory);
      // The forms and passwords pages are repeated here, independent of
      // CreateAuthenticationPropertiesTree. They are new objects, so the two trees share no nodes.
      config.Children.Add(FormsSettingsCategory);
      config.Children.Add(PasswordsSettingsCategory);
      config.Children.Add(RulesSettingsCategory);
      config.Children.Add(SpeedLimitsSettingsCategory);
      config.Children.Add(UrlNormalizationSettingsCategory);
      config.Children.Add(UserAgentSettingsCategory);
      config.Children.Add(WebBrowserSettingsCategory);
      config.Children.Add(WebPageLanguageSettingsCategory);

      // The same rule holds for advanced. It is captured once so that its nine children stay on
      // the object that is later added to the returned collection.
      advanced = AdvancedCrawlSettingsEditor;
      advanced.Children.Add(AcceptedContentTypesSettingsCategory);
      advanced.Children.Add(CookiesSettingsCategory);
      advanced.Children.Add(CustomAttributesSettingsCategory);
      advanced.Children.Add(CustomHeadersSettingsCategory);
      advanced.Children.Add(HttpCompressionSettingsCategory);
      advanced.Children.Add(LinksSettingsCategory);
      advanced.Children.Add(RedirectsSettingsCategory);
      advanced.Children.Add(SecuritySettingsCategory);
      advanced.Children.Add(UrlTransformsSettingsCategory);

      // This third branch is built inline and has no property behind it. Its editor is the nested
      // CrawlerOptionPanel, and it sets neither HelpTopic nor Name.
      ssl = new SettingsCategory
      {
        EditorType = typeof(CrawlerOptionPanel),
        Text = global::EmbeddedStringTable.LookupString(31555)
      };
      ssl.Children.Add(DefaultDocumentSettingsCategory);
      ssl.Children.Add(DomainAliasesSettingsCategory);
      ssl.Children.Add(ProxySettingsCategory);
      ssl.Children.Add(QueryStringSettingsCategory);

      // Top level

      categories.Add(config);
      categories.Add(advanced);
      // The returned collection holds only these three roots. Every other page in the tree is
      // reached through a root's Children.
      categories.Add(ssl);

      return categories;
    }

    #endregion

    #region Nested Types

    /// <summary>
    /// This is a private panel that the inline third branch names as its editor type. It adds
    /// nothing to MessageOptionPanel except its text.
    /// </summary>
    private sealed class CrawlerOptionPanel : MessageOptionPanel
    {
      public CrawlerOptionPanel()
      {
        // The text is looked up in the string table each time a panel is constructed, so every new
        // instance gets the current value of that entry.
        this.Text = global::EmbeddedStringTable.LookupString(2263);
      }
    }


    #endregion
  }
}
