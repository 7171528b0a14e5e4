/*
 * The contract for any window the application manages; both IDocument and IWindow extend it. It
 * carries identity (Id, TypeId, Name), appearance (caption, icon, tooltip), docking and floating
 * state, and a dirty flag. It is placed in an IWindowHost that it can create through CreateHost.
 * Public Notify methods raise activation, deactivation, closing, closed and visibility events, and
 * NotifyClosing takes CancelEventArgs so a Closing handler can cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace Cyotek.ApplicationServices
{
  public interface IWindowComponent : IApplicationComponent, IActionProcessor, IChanged, IDisposable
  {
    #region  Events

    event EventHandler Activated;

    event EventHandler CaptionChanged;

    event EventHandler CloseButtonChanged;

    event EventHandler Closed;

    event CancelEventHandler Closing;

    event EventHandler Deactivate;

    event EventHandler DockStateChanged;

    event EventHandler HideOnCloseChanged;

    event EventHandler IconChanged;

    event EventHandler ToolTipTextChanged;

    event EventHandler VisibleChanged;

    event EventHandler WindowStateChanged;
    #endregion

    #region  Properties

    bool Active { get; }

    string Caption { get; set; }

    bool CloseButton { get; set; }

    WindowCreateParams CreateParams { get; }

    DockState DockState { get; set; }

    bool HideOnClose { get; set; }

    IWindowHost Host { get; set; }

    Icon Icon { get; set; }

    Guid Id { get; set; }

    bool IsFloating { get; set; }

    bool IsVisible { get; }

    string Name { get; set; }

    WindowOptions Options { get; }

    bool ReadOnly { get; set; }

    object Tag { get; set; }

    string ToolTipText { get; set; }

    Guid TypeId { get; set; }

    string[] WindowClassNames { get; }

    WindowState WindowState { get; set; }

    WindowType WindowType { get; }
    #endregion

    #region  Methods

    void Activate();

    void Attach();

    /// <summary>
    /// Close takes a SaveChanges choice and returns a bool, the same shape as the close methods on
    /// IDocuments.
    /// </summary>
    bool Close(SaveChanges saveChanges);

    IWindowHost CreateHost();

    void Dock();

    void Float();

    T GetComponent<T>();

    T GetComponent<T>(string name);

    void Hide();

    void NotifyActivated(EventArgs e);

    void NotifyClosed(EventArgs e);

    void NotifyClosing(CancelEventArgs e);

    void NotifyDeactive(EventArgs e);

    void NotifyVisibleChanged(EventArgs e);

    /// <summary>
    /// The new modifier hides any Show member inherited from the base interfaces, so Show called
    /// through IWindowComponent binds to this declaration.
    /// </summary>
    new void Show();
    #endregion
  }
}
