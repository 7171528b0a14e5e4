/*
 * The disposable container that holds one window component and reaches the owning IApplication. It
 * activates, docks, floats, hides, shows and closes the window, and exposes its active, visible
 * and floating state.
 */
using System;

namespace Cyotek.ApplicationServices
{
  public interface IWindowHost : IDisposable
  {
    #region  Properties

    bool Active { get; }

    IApplication Application { get; }

    bool IsFloating { get; set; }

    bool IsVisible { get; }

    IWindowComponent Window { get; }
    #endregion

    #region  Methods

    void Activate();

    void Attach(IWindowComponent window);

    void Close();

    void Dock();

    void Float();

    T GetComponent<T>();

    T GetComponent<T>(string name);

    void Hide();

    void OnActivated(EventArgs e);

    void Show();
    #endregion
  }
}
