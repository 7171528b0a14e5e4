/*
 * An extension that is initialized with a StartupMode and later terminated.
 */
namespace Cyotek.ApplicationServices
{
  public interface IExtension : IApplicationComponent
  {
    #region  Methods

    void Initialize(StartupMode startupMode);

    void Terminate();
    #endregion
  }
}
