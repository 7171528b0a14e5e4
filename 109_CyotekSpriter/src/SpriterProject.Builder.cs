// The members of SpriterProject, SpriteImage and SpriteOptions that the builder and the NBT reader call and
// the older project code does not have: NBT tag names (as NbtProjectWriter writes them) and the newer event
// and effect-image entry points, which map to the project's older counterparts.
using System;
using System.Drawing;
using Cyotek.IO;

namespace Cyotek.Spriter
{
  public partial class SpriterProject
  {
    #region Constants

    internal const string PropertyAddinSettings = "AddinSettings";

    internal const string PropertyCollectionRoot = "Project";

    internal const string PropertyCssOverwriteMode = "OverwriteMode";

    internal const string PropertyCustomFields = "CustomFields";

    internal const string PropertyEmbeddedImageMode = "EmbeddedImageMode";

    internal const string PropertyExcludeImage = "Include";

    internal const string PropertyFolders = "Folders";

    internal const string PropertyImageBottom = "Height";

    internal const string PropertyImageColorDepth = "ColorDepth";

    internal const string PropertyImageData = "RawPixelData";

    internal const string PropertyImageLeft = "X";

    internal const string PropertyImagePixelHeight = "Height";

    internal const string PropertyImagePixelWidth = "Width";

    internal const string PropertyImageRawData = "PixelData";

    internal const string PropertyImageRawPaletteData = "Palette";

    internal const string PropertyImageRight = "Width";

    internal const string PropertyImages = "Images";

    internal const string PropertyImageTop = "Y";

    internal const string PropertyLocked = "Locked";

    #endregion

    #region Methods

    internal SpriteImage AddEffectImage(SpriteImage source, Effect effect, Image image)
    {
      return this.CreateEffectImage(source, effect, image);
    }

    internal SpriteImage AddImage(SpriteImage source, Effect effect, ImageData imageData, Rectangle bounds)
    {
      return this.CreateEffectImage(source, effect, imageData, bounds);
    }

    internal TempFile GetTempFile()
    {
      return this.CreateWorkFile();
    }

    internal void OnCssExported(CssEventArgs e)
    {
      this.CSSGenerated(e);
    }

    internal void OnCssExporting(EventArgs e)
    {
      this.CSSGenerating(e);
    }

    internal void OnEffectException(EffectExceptionEventArgs e)
    {
      this.EffectExceptionOccurred(e);
    }

    internal void OnEffectProcessed(ProcessEffectEventArgs e)
    {
      this.OnProcessedEffect(e);
    }

    internal void OnEffectProcessing(ProcessEffectEventArgs e)
    {
      this.OnProcessingEffect(e);
    }

    internal void OnEffectsApplied(EventArgs e)
    {
      this.CSSUpdated(e);
    }

    internal void OnLayoutCompleted(EventArgs e)
    {
      this.OnLayoutUpdated(e);
    }

    internal void OnLayoutException(LayoutEventArgs e)
    {
      this.ExceptionOccurred(e);
    }

    internal void OnLayoutStarting(EventArgs e)
    {
      this.OnLayoutUpdating(e);
    }

    internal SpriteImage SetEffectImage(SpriteImage source, Effect effect, ImageData imageData, Rectangle bounds)
    {
      return this.CreateEffectImage(source, effect, imageData, bounds);
    }

    #endregion
  }

  public partial class SpriteImage
  {
    #region Constants

    internal const string PropertyClassName = "ClassName";

    internal const string PropertyExcludeNested = "IncludeDerivedImages";

    internal const string PropertyFileName = "FileName";

    internal const string PropertyId = "Unique";

    #endregion
  }

  public partial class SpriteOptions
  {
    #region Constants

    internal const string PropertyHeightSuffix = "Height";

    internal const string PropertyWidthSuffix = "Width";

    #endregion
  }

  /// <summary>
  /// A sprite cut from a sprite sheet; its effect images keep its file name.
  /// </summary>
  public class SpritesheetSpriteImage : SpriteImage
  {
  }
}
