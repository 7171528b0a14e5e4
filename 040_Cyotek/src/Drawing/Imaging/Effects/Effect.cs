using System;
using System.Drawing;
using System.Threading;

namespace Cyotek.Drawing.Imaging.Effects
{
  /// <summary>
  /// Base class of an image effect: a named operation that renders a source image into a destination
  /// image, optionally driven by a configuration token and edited through a configuration editor.
  /// </summary>
  public abstract class Effect
  {
    #region Constructors

    protected Effect()
      : this(null, null, EffectFlags.None)
    {
    }

    protected Effect(string name, EffectFlags flags)
      : this(name, null, flags)
    {
    }

    protected Effect(string name, Image image)
      : this(name, image, EffectFlags.None)
    {
    }

    protected Effect(string name, Image image, EffectFlags flags)
    {
      this.Name = string.IsNullOrEmpty(name) ? this.GetType().Name : name;
      this.Image = image;
      this.Flags = flags;
    }

    #endregion

    #region Properties

    /// <summary>
    /// The category from the effect's <see cref="EffectCategoryAttribute"/>, or <see cref="EffectCategory.Effect"/>.
    /// </summary>
    public EffectCategory Category
    {
      get { return this.GetType().GetAttributeValue<EffectCategoryAttribute, EffectCategory>(attribute => attribute.Category, EffectCategory.Effect); }
    }

    public virtual string DisplayName
    {
      get { return this.Name; }
    }

    public EffectFlags Flags { get; }

    public Image Image { get; }

    public string Name { get; }

    /// <summary>
    /// The submenu the effect is listed under, or <c>null</c> for none.
    /// </summary>
    public virtual string SubCategoryName
    {
      get { return null; }
    }

    public virtual Uri WebsiteUri
    {
      get { return null; }
    }

    #endregion

    #region Methods

    public virtual IEffectEditor CreateConfigurationEditor()
    {
      return null;
    }

    public virtual EffectConfigToken CreateToken()
    {
      return null;
    }

    public abstract void Render(EffectConfigToken token, ImageData src, ImageData dst, Rectangle rect, CancellationToken cancellationToken);

    /// <summary>
    /// Called once before <see cref="Render"/> with the whole source and destination.
    /// </summary>
    public virtual void SetRenderInfo(EffectConfigToken token, ImageData src, ImageData dst)
    {
    }

    #endregion
  }
}
