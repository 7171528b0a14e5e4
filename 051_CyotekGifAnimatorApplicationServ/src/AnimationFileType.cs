using System;
using System.Linq;
using Cyotek.ApplicationServices;
using Cyotek.Drawing;

namespace Cyotek.GifAnimator.ApplicationServices
{
  /// <summary>
  /// Writes an animation in one file format.
  /// </summary>
  public interface IAnimationFileEncoder
  {
    #region Methods

    /// <summary>
    /// Returns <c>true</c> if the format can store every frame as it is, with nothing reduced.
    /// </summary>
    bool IsOptimized(IAnimation animation);

    void Save(IAnimation animation, string fileName);

    #endregion
  }

  /// <summary>
  /// Base of the file types that open and save animations as animation documents; the loaded
  /// animation is the context <see cref="AnimationDocument.Load"/> takes.
  /// </summary>
  public abstract class AnimationFileType : FileType
  {
    #region Constructors

    protected AnimationFileType(IApplication application)
      : base(application)
    {
      this.Features = FileTypeFeatures.Load | FileTypeFeatures.Save;
    }

    #endregion

    #region Methods

    public abstract IAnimationFileEncoder GetEncoder(SerializationContext serializationContext);

    public override FileTypeReadInfo GetReadInfo(string fileName)
    {
      return this.MatchesExtension(fileName) ? FileTypeReadInfo.PreferredReadWrite : FileTypeReadInfo.CannotRead;
    }

    public override FileTypeLoadResult Load(string fileName, ProgressEventHandler progressCallback)
    {
      base.Load(fileName, progressCallback);

      return new FileTypeLoadResult(OpenFileResult.Loaded, this.DefaultDocumentType, this.LoadAnimation(fileName));
    }

    public override void Save(IDocument document, SerializationContext serializationContext, string fileName, ProgressEventHandler progressCallback)
    {
      base.Save(document, serializationContext, fileName, progressCallback);

      this.GetEncoder(serializationContext).Save(((IAnimationDocument)document).Animation, fileName);
    }

    protected abstract IAnimation LoadAnimation(string fileName);

    #endregion
  }

  /// <summary>
  /// Opens and saves GIF files as <see cref="GifAnimationDocument"/>s.
  /// </summary>
  [AutoRegister]
  public class GifAnimationFileType : AnimationFileType
  {
    #region Constructors

    public GifAnimationFileType(IApplication application)
      : base(application)
    {
      this.Filters = new[] { new FileTypeFilterOption(Strings.GraphicsInterchangeFormatFiles, "*.gif") };
      this.DefaultDocumentType = new Guid("c90738b5-71d3-45ff-ad79-7a49a44d7b4c");
    }

    #endregion

    #region Methods

    public override IAnimationFileEncoder GetEncoder(SerializationContext serializationContext)
    {
      return new GifFileEncoder();
    }

    public override FileTypeReadInfo GetReadInfo(string fileName)
    {
      return GifDecoder.IsGifFile(fileName) ? FileTypeReadInfo.PreferredReadWrite : base.GetReadInfo(fileName);
    }

    protected override IAnimation LoadAnimation(string fileName)
    {
      return GifDecoder.LoadGif(fileName);
    }

    #endregion

    #region Nested Types

    private sealed class GifFileEncoder : IAnimationFileEncoder
    {
      #region Methods

      /// <summary>
      /// A GIF frame holds at most 256 colours; deeper frames are reduced when written.
      /// </summary>
      public bool IsOptimized(IAnimation animation)
      {
        return animation.Frames.All(frame => frame.ColorDepth <= ColorDepth.Depth8Bit);
      }

      public void Save(IAnimation animation, string fileName)
      {
        new GifEncoder().Encode(fileName, animation);
      }

      #endregion
    }

    #endregion
  }
}
