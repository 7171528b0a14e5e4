/*
 * Event data stating which kind of resource changed. It can optionally carry the affected image
 * and effect.
 */
using System;

namespace Cyotek.Spriter
{
  public class ResourceTypeEventArgs : EventArgs
  {
    #region Static Fields

    /// <summary>
    /// Shared, preallocated instances for internal events that name only a resource type and leave
    /// the affected image and effect null.
    /// </summary>
    internal static readonly ResourceTypeEventArgs ForTemplate = new ResourceTypeEventArgs(ResourceType.Template);

    internal static readonly ResourceTypeEventArgs ForSpriteSheet = new ResourceTypeEventArgs(ResourceType.SpriteSheet);

    internal static readonly ResourceTypeEventArgs ForEffect = new ResourceTypeEventArgs(ResourceType.Effect);

    internal static readonly ResourceTypeEventArgs ForAll = new ResourceTypeEventArgs(ResourceType.All);

    #endregion Static Fields

    private Effect affectedEffect;

    private SpriteImage affectedImage;

    private ResourceType resourceType;

    #region Constructors

    public ResourceTypeEventArgs(ResourceType resourceType)
    {
      this.ResourceType = resourceType;
    }

    /// <summary>
    /// Chains to the type-only constructor and then records the image and effect involved. Either
    /// can be null.
    /// </summary>
    public ResourceTypeEventArgs(ResourceType resourceType, SpriteImage affectedImage, Effect affectedEffect)
      : this(resourceType)
    {
      this.AffectedImage = affectedImage;
      this.AffectedEffect = affectedEffect;
    }

    /// <summary>
    /// Leaves every property unset so that subclasses can assign values through the protected
    /// setters.
    /// </summary>
    protected ResourceTypeEventArgs()
    {
    }

    #endregion Constructors

    #region Properties

    public Effect AffectedEffect
    {
      get { return affectedEffect; }
      protected set { affectedEffect = value; }
    }

    public SpriteImage AffectedImage
    {
      get { return affectedImage; }
      protected set { affectedImage = value; }
    }

    public ResourceType ResourceType
    {
      get { return resourceType; }
      protected set { resourceType = value; }
    }

    #endregion Properties
  }
}
