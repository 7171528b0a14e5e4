/*
 * Base for extensions: it requires a non-null application and offers empty Initialize and
 * Terminate hooks that subclasses override.
 */
using System;

namespace Cyotek.ApplicationServices
{
  [AutoRegister]
  public abstract class Extension : IExtension
  {
    #region Constructors

    protected Extension(IApplication application)
    {
      if (application == null)
      {
        throw new ArgumentNullException(nameof(application));
      }

      this.Application = application;
    }

    #endregion

    #region Properties

    public IApplication Application { get; protected set; }

    #endregion

    #region Methods

    public virtual void Initialize(StartupMode startupMode)
    {
    }

    public virtual void Terminate()
    {
    }

    #endregion

    #region IApplicationComponent

    /// <summary>
    /// The interface setter writes the same property as the protected setter.
    /// </summary>
    IApplication IApplicationComponent.Application { get => this.Application; set => this.Application = value; }

    #endregion
  }
}
