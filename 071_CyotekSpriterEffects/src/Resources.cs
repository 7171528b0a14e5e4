// Names and texts the 071 effects use that no resource file of the part holds; the small image names are
// the embedded icons under {namespace}.Resources.

namespace Cyotek.Spriter.Effects
{
  internal static class Resources
  {
    #region Constants

    public const string Effect_Grayscale_Name = "Grayscale";

    public const string Effect_GrayScale_SmallName = "Grayscale.png";

    public const string Effect_Pixellate_Name = "Pixellate";

    public const string Effect_Pixellate_SmallName = "Pixellate.png";

    public const string Effect_TextEffect_Name = "Text";

    public const string Effect_TextEffect_SmallName = "Text.png";

    public const string EffectSettings_Shadow_Disabled = "No shadow";

    public const string EffectSettings_Shadow_FormattedSummary = "Shadow {0}, size {1}";

    #endregion
  }
}
