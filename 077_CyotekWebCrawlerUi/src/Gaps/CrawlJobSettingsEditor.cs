/*
 * Gathers fixed texts, help topic keys and image keys as constants in a nested Resources class.
 * They serve the rule and string transform collection editors and the website settings page.
 */
namespace Cyotek.Web.Crawler.Ui
{
  /// <summary>Texts of the project option pages (crawl job settings).</summary>
  internal static class CrawlJobSettingsEditor
  {
    /// <summary>
    /// Being const, each value is copied into the code that uses it when that code is compiled.
    /// </summary>
    internal static class Resources
    {
      public const string Design_RuleCollectionEditor_ColumnHeader_Options = "Design rule collection editor column header options";

      public const string Design_RuleCollectionEditor_ColumnHeader_Rule = "Design rule collection editor column header rule";

      public const string Design_RuleCollectionEditor_HelpText = "Design rule collection editor help";

      /// <summary>
      /// Help topic values are lowercase hyphenated keys, unlike the readable caption texts.
      /// </summary>
      public const string Design_RuleCollectionEditor_HelpTopic = "design-rulecollectioneditor-helptopic";

      /// <summary>
      /// The four image values are bare identifiers rather than readable sentences.
      /// </summary>
      public const string Design_RuleCollectionEditor_Image_Disabled = "Disabled";

      public const string Design_RuleCollectionEditor_Image_Enabled = "Enabled";

      public const string Design_RuleCollectionEditor_Image_PreloadEnabled = "PreloadEnabled";

      public const string Design_RuleCollectionEditor_Image_SkipFollowEnabled = "SkipFollowEnabled";

      public const string Design_StringTransformCollectionEditor_HelpText = "Design string transform collection editor help";

      public const string Design_StringTransformCollectionEditor_HelpTopic = "design-stringtransformcollectioneditor-helptopic";

      public const string Design_WebsiteSettingsEditor_Group_Project = "Design website settings editor group project";

      public const string Design_WebsiteSettingsEditor_Label_ExtractData = "Design website settings editor label extract data";

      public const string Design_WebsiteSettingsEditor_Label_MoreInformation = "Design website settings editor label more information";

      public const string Design_WebsiteSettingsEditor_Label_Uri = "Design website settings editor label uri";
    }
  }
}
