/*
 * Exposes the crawler UI's saved user preferences as typed properties over the AppSettings store.
 * Each getter reads the value stored under its own property name through a typed base accessor and
 * passes a default. Each setter hands the new value to SaveSetting under the same key. The
 * settings group pages read these properties to fill in their editors.
 */
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using Cyotek.ApplicationServices;

namespace Cyotek.Web.Crawler.Ui.Settings;

/// <summary>
/// Manages user application settings for Crawler
/// </summary>
public class CrawlerAppSettings : AppSettings
{

  #region Constants

  /// <summary>
  /// The public default constants are the same values the matching getters pass as fallbacks, so
  /// other code can refer to them without repeating the literals.
  /// </summary>
  public const EmbeddedBrowserMode DefaultEmbeddedBrowserMode = EmbeddedBrowserMode.Integrated;

  public const int DefaultHttpBufferSize = 16;

  public const int DefaultMaximumChildren = 100;

  public const int DefaultMemoryBufferSize = 4096;

  #endregion

  #region Properties

  /// <summary>
  /// Keys come from nameof, so renaming a property changes its stored key, and any value saved
  /// under the old name is no longer read.
  /// </summary>
  public bool AutoScroll
  {
    get => this.GetBoolean(nameof(this.AutoScroll), true);
    set => this.SaveSetting(nameof(this.AutoScroll), value);
  }

  public string DefaultAcceptLanguage
  {
    // Falls back to the crawler engine's own default accept-language rather than a local literal.
    get => this.GetString(nameof(this.DefaultAcceptLanguage), WebCrawler.DefaultAcceptLanguage);
    set => this.SaveSetting(nameof(this.DefaultAcceptLanguage), value);
  }

  public string DefaultSavePath
  {
    // The fallback is the bare relative name Crawler, not a full path.
    get => this.GetString(nameof(this.DefaultSavePath), "Crawler");
    set => this.SaveSetting(nameof(this.DefaultSavePath), value);
  }

  public bool DefaultToSitemapView
  {
    get => this.GetBoolean(nameof(this.DefaultToSitemapView), true);
    set => this.SaveSetting(nameof(this.DefaultToSitemapView), value);
  }

  public EmbeddedBrowserMode EmbeddedBrowserMode
  {
    get => this.GetEnum(nameof(this.EmbeddedBrowserMode), DefaultEmbeddedBrowserMode);
    set => this.SaveSetting(nameof(this.EmbeddedBrowserMode), value);
  }

  public int HttpBufferSize
  {
    get => this.GetInt(nameof(this.HttpBufferSize), DefaultHttpBufferSize);
    set => this.SaveSetting(nameof(this.HttpBufferSize), value);
  }

  public int MaximumChildren
  {
    get => this.GetInt(nameof(this.MaximumChildren), DefaultMaximumChildren);
    set => this.SaveSetting(nameof(this.MaximumChildren), value);
  }

  public int MemoryBufferSize
  {
    get => this.GetInt(nameof(this.MemoryBufferSize), DefaultMemoryBufferSize);
    set => this.SaveSetting(nameof(this.MemoryBufferSize), value);
  }

  public Color MissingItemColor
  {
    get => this.GetColor(nameof(this.MissingItemColor), Color.Maroon);
    set => this.SaveSetting(nameof(this.MissingItemColor), value);
  }

  public Color NewItemColor
  {
    get => this.GetColor(nameof(this.NewItemColor), Color.SeaGreen);
    set => this.SaveSetting(nameof(this.NewItemColor), value);
  }

  public bool ShowFolderPaths
  {
    get => this.GetBoolean(nameof(this.ShowFolderPaths), false);
    set => this.SaveSetting(nameof(this.ShowFolderPaths), value);
  }

  public bool ShowPageNames
  {
    get => this.GetBoolean(nameof(this.ShowPageNames), false);
    set => this.SaveSetting(nameof(this.ShowPageNames), value);
  }

  public bool ShowPageTitles
  {
    get => this.GetBoolean(nameof(this.ShowPageTitles), true);
    set => this.SaveSetting(nameof(this.ShowPageTitles), value);
  }

  public bool ShowPageUris
  {
    get => this.GetBoolean(nameof(this.ShowPageUris), true);
    set => this.SaveSetting(nameof(this.ShowPageUris), value);
  }

  public bool UseShellIcons
  {
    get => this.GetBoolean(nameof(this.UseShellIcons), true);
    set => this.SaveSetting(nameof(this.UseShellIcons), value);
  }

  public bool WebView2AutoClear
  {
    // No default is passed here, so the result for an unset key depends on the base GetBoolean
    // overload.
    get => this.GetBoolean(nameof(this.WebView2AutoClear));
    set => this.SaveSetting(nameof(this.WebView2AutoClear), value);
  }

  public string WebView2UserDataFolder
  {
    // As with WebView2AutoClear, no fallback is passed; the folder editor in
    // WebView2UiSettingGroup is filled from this value.
    get => this.GetString(nameof(WebView2UserDataFolder));
    set => this.SaveSetting(nameof(WebView2UserDataFolder), value);
  }

  #endregion
}
