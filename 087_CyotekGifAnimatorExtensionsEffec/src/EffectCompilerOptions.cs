/*
 * Holds the settings the compiler writes into a built effect: attribute text, category,
 * subcategory, and where the DLL and the script live. Clone and CopyFrom let a copy be edited and
 * then written back.
 */
using System;
using Cyotek.Drawing.Imaging.Effects;

namespace Cyotek.GifAnimator.Extensions.EffectBuilder
{
  /// <summary>
  /// What the builder writes into a compiled effect: its menu placement, support details and
  /// output file.
  /// </summary>
  internal sealed class EffectCompilerOptions
  {
    #region Constructors

    public EffectCompilerOptions()
    {
      // Only Category has a default; every other property starts null.
      this.Category = EffectCategory.Effect;
    }

    #endregion

    #region Properties

    public string Author { get; set; }

    public EffectCategory Category { get; set; }

    public string FileName { get; set; }

    public string MenuText { get; set; }

    public string ScriptFileName { get; set; }

    public string SubCategoryName { get; set; }

    public Version Version { get; set; }

    public Uri WebsiteUri { get; set; }

    #endregion

    #region Methods

    public EffectCompilerOptions Clone()
    {
      // A shallow copy: the Version and Uri instances are shared with the original.
      return (EffectCompilerOptions)this.MemberwiseClone();
    }

    public void CopyFrom(EffectCompilerOptions options)
    {
      // Copies all eight properties, so values from an edited clone replace this instance's values
      // in place for every holder of it.
      this.Author = options.Author;
      this.Category = options.Category;
      this.FileName = options.FileName;
      this.MenuText = options.MenuText;
      this.ScriptFileName = options.ScriptFileName;
      this.SubCategoryName = options.SubCategoryName;
      this.Version = options.Version;
      this.WebsiteUri = options.WebsiteUri;
    }

    #endregion
  }
}
