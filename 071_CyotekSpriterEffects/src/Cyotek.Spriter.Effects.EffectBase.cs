using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using Cyotek.Drawing;

namespace Cyotek.Spriter.Effects
{
  /// <summary>
  /// Provides a base implementation of an effect definition.
  /// </summary>
  /// <seealso cref="IEffectDefinition" />
  public abstract class EffectBase : IEffectDefinition, System.IDisposable
  {
    #region Fields

    private Image _smallImage;

    private bool _isDisposed;

    private string _nameName;

    private bool _isImageDisposable;

    #endregion

    #region Properties

    /// <summary>
    /// Gets the kind of effect defined. Used for logical grouping.
    /// </summary>
    /// <value>The type of the effect.</value>
    public abstract EffectType EffectType { get; }

    /// <summary>
    /// Gets the name of the effect. Used for display within menus.
    /// </summary>
    /// <value>The name.</value>
    public abstract string Name { get; }

    /// <summary>
    /// Gets a value indicating whether this instance is disposed.
    /// </summary>
    /// <value><c>true</c> if this instance is disposed; otherwise, <c>false</c>.</value>
    public bool IsDisposed
    {
      get { return _isDisposed; }
      private set { _isDisposed = value; }
    }

    /// <summary>
    /// Gets the type the settings are typed as.
    /// </summary>
    public virtual System.Type SettingsType => null;

    /// <summary>
    /// Gets an image that can be used to present the effect within the UI. If no image is specified, a default image will be returned
    /// </summary>
    /// <value>The small image.</value>
    /// <remarks>This value is not used within the library. It is provided for user application convenience.</remarks>
    public virtual Image SmallImage
    {
      get
      {
        // The image is loaded on first read and cached. Only an image loaded here is marked as
        // owned, and so disposed with the effect.
        if (_smallImage == null && !string.IsNullOrEmpty(SmallNameName))
        {
          _smallImage = GetImage(SmallNameName);

          IsImageDisposable = true;
        }

        return _smallImage;
      }
      set
      {
        // An image assigned by the caller stays owned by the caller and is not disposed with the
        // effect.
        _smallImage = value;

        IsImageDisposable = false;
      }
    }

    /// <summary>
    /// Gets or sets the name of the small image.
    /// </summary>
    /// <value>The name of the small image.</value>
    public string SmallNameName
    {
      get { return _nameName; }
      set { _nameName = value; }
    }

    /// <summary>
    /// Gets a value indicating whether the image is a resource image or a user specified image.
    /// </summary>
    /// <value><c>true</c> if is image disposable; otherwise, <c>false</c>.</value>
    protected bool IsImageDisposable
    {
      get { return _isImageDisposable; }
      set { _isImageDisposable = value; }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Processes the image.
    /// </summary>
    /// <param name="image">The image to process.</param>
    /// <param name="settings">The settings object.<br /> </param>
    /// <returns>An <see cref="Image"/> that contains the generated results.</returns>
    public abstract Image ProcessImage(SpriteImage image, object settings);

    /// <summary>
    /// Releases unmanaged resources and performs other cleanup operations before the <see cref="EffectBase" /> is reclaimed by garbage collection.
    /// </summary>
    ~EffectBase()
    {
      // The finalizer passes false, so the cached image is never touched from the finalizer
      // thread, where it may already have been finalized.
      Dispose(false);
    }

    /// <summary>
    /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
    /// </summary>
    public void Dispose()
    {
      this.Dispose(true);
      // After an explicit dispose the finalizer has nothing left to do.
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources.
    /// </summary>
    /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
    protected virtual void Dispose(bool disposing)
    {
      // Repeated Dispose calls do nothing after the first.
      if (!this.IsDisposed)
      {
        if (disposing && this.IsImageDisposable)
        {
          this.SmallImage.Dispose();
        }

        this.IsDisposed = true;
      }
    }

    /// <summary>
    /// Gets the embedded image from the specified file.
    /// </summary>
    /// <param name="name">The name.</param>
    protected virtual Image GetImage(string name)
    {
      Assembly assembly;
      Image result;

      assembly = this.GetType().Assembly;
      // The full resource name is this type's namespace, then ".Resources.", then the given name.
      using (Stream s = assembly.GetManifestResourceStream($@"{this.GetType().Namespace}.Resources.{name}"))
      {
        using (Image tempImage = Image.FromStream(s))
        {
          // Image.FromStream needs its stream kept open for the image's lifetime. The copy is what
          // survives, so the stream and the temporary image can both be disposed here.
          result = tempImage.Copy();
        }
      }

      return result;
    }

    /// <summary>
    /// The explicit interface members forward to the overridable ones, so subclasses override only
    /// the public members.
    /// </summary>
    EffectType IEffectDefinition.EffectType => this.EffectType;

    string IEffectDefinition.Name => this.Name;

    System.Type IEffectDefinition.SettingsType => this.SettingsType;

    Image IEffectDefinition.SmallImage => this.SmallImage;

    Image IEffectDefinition.ProcessImage(SpriteImage image, object settings)
    {
      return this.ProcessImage(image, settings);
    }

    #endregion
  }
}
