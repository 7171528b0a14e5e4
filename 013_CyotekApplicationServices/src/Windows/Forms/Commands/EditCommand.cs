using System;
using System.Windows.Forms;
using Cyotek.ApplicationServices.Commands;
using Cyotek.Win32;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  /// <summary>
  /// Base class for edit commands
  /// </summary>
  [AutoRegister]
  public abstract class EditCommand : ApplicationActionCommand
  {
    #region | Constants |

    /// <summary>
    /// Standard Win32 clipboard messages; each is sent with zero parameters and acts on the window
    /// that receives it.
    /// </summary>
    private const int WM_CUT = 0x0300;

    private const int WM_COPY = 0x0301;

    private const int WM_PASTE = 0x0302;

    private const int WM_CLEAR = 0x0303;

    /// <summary>
    /// EM_SETSEL takes start and end positions; an end of -1 selects to the end of the text, and
    /// 0,0 collapses the selection to the start.
    /// </summary>
    private const int EM_SETSEL = 0x00B1;

    #endregion

    #region | Private Methods |

    /// <summary>
    /// Gets the active control of the control passed
    /// </summary>
    /// <param name="control">The control.</param>
    /// <returns>The active control</returns>
    private Control GetActiveControl(Control control)
    {
      Control result;
      ContainerControl containerControl;
      TabControl tabControl;

      // Container controls are unwrapped recursively through ActiveControl until a non-container
      // is reached, so nested user controls resolve to the focused leaf.
      containerControl = control as ContainerControl;
      if (containerControl != null)
      {
        result = this.GetActiveControl(containerControl.ActiveControl);
      }
      else
      {
        tabControl = control as TabControl;

        if (tabControl != null)
        {
          TabPage ti;

          ti = tabControl.SelectedTab;

          // A selected tab page is only unwrapped when it holds exactly one child; with zero or
          // several children there is no single obvious target, so the tab control itself is
          // returned.
          if (ti != null && ti.Controls.Count == 1)
          {
            result = tabControl.SelectedTab.Controls[0];
          }
          else
          {
            result = control;
          }
        }
        else
        {
          result = control;
        }
      }
      return result;
    }

    /// <summary>
    /// Attempts to perform the action on the specified control, or on its parents
    /// </summary>
    /// <param name="control">The control to perform the action on</param>
    /// <returns><c>true</c> if the action was handled; otherwise <c>false</c>.</returns>
    private bool IsActionProcessorAvailable(Control control)
    {
      bool result;
      IActionProcessor processor;
      ListView listView;
      ComboBox comboBox;
      TextBoxBase appendTextBox;

      result = false;

      // Order matters: a control implementing IActionProcessor wins over the built-in text box,
      // list view and combo box handling, even if it derives from one of those.
      processor = control as IActionProcessor;

      if (processor != null)
      {
        result = processor.PerformAction(this.Action);
      }
      else
      {
        appendTextBox = control as TextBoxBase;

        if (appendTextBox != null)
        {
          result = this.HandleTextBox(appendTextBox);
        }
        else
        {
          listView = control as ListView;

          if (listView != null)
          {
            result = this.HandleListView(listView);
          }
          else
          {
            comboBox = control as ComboBox;

            if (comboBox != null)
            {
              // A DropDownList combo has no editable text, so it is neither handled nor passed to
              // its parent, and the result stays false.
              if (comboBox.DropDownStyle != ComboBoxStyle.DropDownList)
              {
                result = this.HandleComboBox(comboBox);
              }
            }
            else if (control.Parent != null)
            {
              result = this.IsActionProcessorAvailable(control.Parent);
            }
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Performs a native action
    /// </summary>
    /// <param name="handle">The handle.</param>
    /// <returns>true if the action was handled; otherwise, false.</returns>
    private bool PerformNativeAction(IntPtr handle)
    {
      bool result;

      // Any action listed in the switch counts as handled once the message is sent, whatever the
      // control does with it.
      result = true;

      switch (this.Action)
      {
        case ApplicationAction.Copy:
          NativeMethods.SendMessage(handle, WM_COPY, 0, 0);
          break;
        case ApplicationAction.Cut:
          NativeMethods.SendMessage(handle, WM_CUT, 0, 0);
          break;
        case ApplicationAction.Paste:
          NativeMethods.SendMessage(handle, WM_PASTE, 0, 0);
          break;
        case ApplicationAction.Delete:
          NativeMethods.SendMessage(handle, WM_CLEAR, 0, 0);
          break;
        case ApplicationAction.SelectAll:
          NativeMethods.SendMessage(handle, EM_SETSEL, 0, -1);
          break;
        case ApplicationAction.SelectNone:
          NativeMethods.SendMessage(handle, EM_SETSEL, 0, 0);
          break;
        default:
          result = false;
          break;
      }

      return result;
    }

    /// <summary>
    /// Attempts to perform the requested action on the native control
    /// </summary>
    /// <param name="handle">The handle of the control.</param>
    /// <param name="className">Name of the class.</param>
    /// <returns><c>true</c> if the action was handled; otherwise <c>false</c>.</returns>
    private bool HandleNativeAction(IntPtr handle, string className)
    {
      bool result;

      // The focused native window is only handled directly when its class name matches
      // Constants.ButtonType, compared without regard to case.
      result = string.Equals(className, Constants.ButtonType, StringComparison.OrdinalIgnoreCase) ? this.PerformNativeAction(handle) : false;

      return result;
    }

    /// <summary>
    /// Attempts to perform the requested action on the native control
    /// </summary>
    /// <param name="comboBox">The combo box.</param>
    /// <returns><c>true</c> if the action was handled; otherwise <c>false</c>.</returns>
    private bool HandleComboBox(ComboBox comboBox)
    {
      return this.PerformNativeAction(comboBox.Handle);
    }

    /// <summary>
    /// Performs the action on the specified control
    /// </summary>
    /// <param name="control">The control.</param>
    /// <param name="activeForm">The form hosting the control.</param>
    /// <returns>
    /// 	<c>true</c> if the action was handled; otherwise <c>false</c>
    /// </returns>
    private bool HandleControl(Control control, Form activeForm)
    {
      string className;
      bool handled;
      IntPtr focusWindow;

      // if user is using a native edit control, we can perform this ourselves
      // otherwise, try and use the interface based method
      focusWindow = NativeMethods.GetFocus();
      className = Win32Interop.GetWindowClassName(focusWindow);
      handled = this.HandleNativeAction(focusWindow, className);
      if (!handled && control != null)
      {
        handled = this.IsActionProcessorAvailable(control);
      }

      if (!handled && activeForm != null)
      {
        handled = this.IsActionProcessorAvailable(activeForm);
      }

      return handled;
    }

    /// <summary>
    /// Performs the action on the specified ListView
    /// </summary>
    /// <param name="listView">The list view.</param>
    /// <returns>
    /// 	<c>true</c> if the action was handled; otherwise <c>false</c>
    /// </returns>
    private bool HandleListView(ListView listView)
    {
      bool result;

      result = true;

      switch (this.Action)
      {
        case ApplicationAction.Copy:
          listView.CopySelectionToClipboard();
          break;
        // Paste and Delete are reported as unhandled so the caller can try other processors or
        // fall back to a beep.
        case ApplicationAction.Paste:
          result = false;
          break;
        case ApplicationAction.Delete:
          result = false;
          break;
        case ApplicationAction.SelectAll:
          listView.SelectAll();
          break;
        case ApplicationAction.SelectNone:
          listView.SelectedItems.Clear();
          break;
        default:
          result = false;
          break;
      }
      return result;
    }

    /// <summary>
    /// Performs the action on the specified text box
    /// </summary>
    /// <param name="textBoxBase">The text box.</param>
    /// <returns>
    /// 	<c>true</c> if the action was handled; otherwise <c>false</c>
    /// </returns>
    private bool HandleTextBox(TextBoxBase textBoxBase)
    {
      bool result;

      result = true;

      switch (this.Action)
      {
        case ApplicationAction.Copy:
          textBoxBase.Copy();
          break;
        case ApplicationAction.Cut:
          textBoxBase.Cut();
          break;
        case ApplicationAction.Paste:
          textBoxBase.Paste();
          break;
        case ApplicationAction.SelectAll:
          textBoxBase.SelectAll();
          break;
        case ApplicationAction.SelectNone:
          // Setting the length to zero keeps the caret at the current SelectionStart instead of
          // moving it.
          textBoxBase.SelectionLength = 0;
          break;
        case ApplicationAction.Delete:
          // With no selection, Delete removes the single character after the caret, like the
          // Delete key; at the end of the text nothing changes but the action still counts as
          // handled.
          if (textBoxBase.SelectionLength == 0)
          {
            if (textBoxBase.SelectionStart < textBoxBase.Text.Length)
            {
              int length;

              length = textBoxBase.SelectionStart;

              // Replacing Text resets the caret, so the original position is saved first and
              // restored on the next line.
              textBoxBase.Text = textBoxBase.Text.Remove(length, 1);

              textBoxBase.SelectionStart = length;
            }
          }
          else
          {
            textBoxBase.SelectedText = string.Empty;
          }
          break;
        default:
          result = false;
          break;
      }

      return result;
    }

    #endregion

    #region | Protected Constructors |

    /// <summary>
    /// Initializes a new instance of the <see cref="EditCommand" /> class.
    /// </summary>
    /// <param name="application">The application.</param>
    /// <param name="name">The name.</param>
    /// <param name="action">The action to perform.</param>
    protected EditCommand(IApplication application, string name, ApplicationAction action)
      : base(application, name, WindowType.Document | WindowType.ToolWindow, action)
    {
    }

    #endregion

    #region | Protected Methods |

    /// <summary>
    /// Retrieves the active control, from the component passed
    /// </summary>
    /// <param name="component">The window component.</param>
    /// <returns>The active control, or <c>null</c> if the component is not hosted by a form.</returns>
    protected Control GetActiveControl(IWindowComponent component)
    {
      Form form;
      form = component.Host as Form;

      // Returns null when the host is not a Form; HandleControl then skips the control step.
      return form == null ? null : this.GetActiveControl(form);
    }

    /// <summary>
    /// Executes the specified window, performing the action
    /// </summary>
    /// <param name="component">The window component.</param>
    /// <returns><c>true</c> if the action was handled; otherwise <c>false</c>.</returns>
    protected override bool PerformAction(IWindowComponent component)
    {
      bool handled;
      Control control;
      Form activeForm;

      control = this.GetActiveControl(component);
      activeForm = component.Host as Form;

      handled = this.HandleControl(control, activeForm);

      // Only when no control or form handled the action does it fall back to the component and its
      // host.
      if (!handled)
      {
        handled = base.PerformAction(component);
      }

      return handled;
    }

    #endregion
  }
}
