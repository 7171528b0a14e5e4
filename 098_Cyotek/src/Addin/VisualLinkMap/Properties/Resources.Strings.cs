/*
 * Typed accessors for the visual link map add-in's texts. Each property looks up its own name in
 * the shared ResourceManager under resourceCulture on every read, so nothing is cached here and a
 * missing key reads as null.
 */
namespace Cyotek.Addin.VisualLinkMap.Properties
{
  /// <summary>Texts of Resources.resx named by the callers (the designer file lists none).</summary>
  internal partial class Resources
  {
    #region Properties

    internal static string VisualLinkMapAddinDescription => ResourceManager.GetString("VisualLinkMapAddinDescription", resourceCulture);

    internal static string VisualLinkMapAddinTitle => ResourceManager.GetString("VisualLinkMapAddinTitle", resourceCulture);

    internal static string VisualLinkMapFormCaption => ResourceManager.GetString("VisualLinkMapFormCaption", resourceCulture);

    internal static string VisualLinkMapFormMenu => ResourceManager.GetString("VisualLinkMapFormMenu", resourceCulture);

    internal static string VisualLinkMapFormText => ResourceManager.GetString("VisualLinkMapFormText", resourceCulture);

    /// <summary>
    /// A change to resourceCulture affects what the next read of any of these properties returns.
    /// </summary>
    internal static string VisualLinkMapThereIsNoProject => ResourceManager.GetString("VisualLinkMapThereIsNoProject", resourceCulture);

    internal static string VisualLinkMapThereIsNoUriPresent => ResourceManager.GetString("VisualLinkMapThereIsNoUriPresent", resourceCulture);

    #endregion
  }
}
