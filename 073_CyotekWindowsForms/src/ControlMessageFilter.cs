using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Cyotek.Win32;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Application-wide filter that redirects wheel messages to the window under the pointer when
  /// that window is a T, so it scrolls without first taking focus. One instance per T, created on
  /// first enable and reused.
  /// </summary>
  internal sealed class ControlMessageFilter<T> : IMessageFilter
    where T : Control
  {
    //------------------------------PUBLIC PROPERTIES--------------------------

    /// <summary>
    ///   Enable or disable the <see cref="ControlMessageFilter{T}" />.
    /// </summary>
    public static bool Enabled
    {
      get => ControlMessageFilter<T>._enabled;
      set
      {
        if (ControlMessageFilter<T>._enabled != value)
        {
          ControlMessageFilter<T>._enabled = value;
          if (_enabled)
          {
            // Creates the filter only while none exists, so repeated enable/disable cycles
            // re-register the same instance.
            Interlocked.CompareExchange(ref _eventFilter, new ControlMessageFilter<T>(), null);
            Application.AddMessageFilter(_eventFilter);
          }
          else if (_eventFilter != null)
          {
            Application.RemoveMessageFilter(_eventFilter);
          }
        }
      }
    }

    //------------------------------PUBLIC MEMBERS-----------------------------

    /// <summary>
    ///   Filters out a message before it is dispatched.
    /// </summary>
    /// <param name="e">The message to be dispatched. You cannot modify this message. </param>
    /// <returns>true to filter the message and stop it from being dispatched; false to allow the message to continue to the next filter or control.</returns>
    bool IMessageFilter.PreFilterMessage(ref Message e)
    {
      bool result;

      switch (e.Msg)
      {
        case Constants.WM_MOUSEWHEEL:
        case Constants.WM_MOUSEHWHEEL:
          IntPtr window;

          // The wheel LParam holds screen coordinates packed as low and high words; truncating to
          // int keeps them for Point's packed constructor.
          window = NativeMethods.WindowFromPoint(new Point(unchecked((int)e.LParam.ToInt64())));

          // Skipping the window the message is already addressed to avoids resending it to itself.
          if (window != e.HWnd && Control.FromHandle(window) is T)
          {
            NativeMethods.SendMessage(window, e.Msg, e.WParam, e.LParam);
            // Returning true stops the original message from also reaching the focused control.
            result = true;
          }
          else
          {
            result = false;
          }

          break;
        default:
          result = false;
          break;
      }

      return result;
    }

    private ControlMessageFilter()
    {
    }

    private static bool _enabled;

    private static ControlMessageFilter<T> _eventFilter;
  }
}
