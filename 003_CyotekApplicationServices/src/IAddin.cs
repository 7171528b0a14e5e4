/*
 * Defines what an add-in exposes: display metadata such as author, title and a small icon, an
 * initialization call taking a service container and startup mode, and disposal.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;

namespace Cyotek.ApplicationServices
{
  public interface IAddin : IDisposable
  {
    #region Public Properties

    string Author { get; }

    string AuthorUri { get; }

    string Description { get; }

    string Name { get; }

    Image SmallIcon { get; }

    string Title { get; }
    #endregion

    #region Public Members

    void Initialize(ServiceContainer serviceContainer, StartupMode startupMode);
    void OnStartupComplete();

    #endregion
  }
}
