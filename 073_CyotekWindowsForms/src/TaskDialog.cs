/*
 * Wraps the Windows Task Dialog for Windows Forms callers. The static Show overloads fill in
 * defaults and funnel into InternalShow, which calls the native TaskDialog function with plain
 * strings, a buttons value and an icon. The instance Show packs the configured properties into a
 * TASKDIALOGCONFIG and passes it to TaskDialogIndirect. It routes native notifications through
 * ShellTaskDialogCallback to the HyperlinkClick event. Both paths turn the native button id into a
 * TaskDialogResult through ConvertFromDialogResult, and the other static helpers translate
 * MessageBox-style enums and Severity values into task dialog enums.
 */
namespace Cyotek.Windows.Forms
{
  using System;
  using System.ComponentModel;
  using System.Runtime.InteropServices;
  using System.Security.Permissions;
  using System.Windows.Forms;
  using Cyotek.Win32;
  using NativeConstants = Cyotek.Win32.NativeConstants;
  using NativeMethods = Cyotek.Win32.NativeMethods;
  using NativeStructs = Cyotek.Win32.NativeStructs;

  /// <summary>
  /// Instances are configured through properties and shown with Show; no native handle is kept
  /// between calls, and VerificationChecked is overwritten after each showing.
  /// </summary>
  public class TaskDialog
  {
    #region Constants

    /// <summary>
    /// Native id of the close button; ConvertFromDialogResult casts it to DialogResult so the
    /// switch can match a raw value of 8.
    /// </summary>
    private const int IDCLOSE = 8;

    /// <summary>
    /// Key under which HyperlinkClick handlers are stored in Events; it is static, so every
    /// instance uses the same key in its own list.
    /// </summary>
    private static readonly object _hyperlinkClickKey = new object();

    #endregion

    #region Instance Fields

    private TaskDialogButtons _buttons;

    private string _caption;

    private string _collapsedControlText;

    private bool _enableHyperlinks;

    /// <summary>
    /// Stays null until Events is first read, which HyperlinkClickCallback relies on to skip work
    /// when no handler was ever added.
    /// </summary>
    private EventHandlerList _events;

    private string _expandedControlText;

    private string _expandedText;

    private string _footerText;

    private TaskDialogIcon _icon;

    private string _instructionText;

    private string _text;

    /// <summary>
    /// Serves as both input and output: GetFlags turns it into the initial checkbox state, and the
    /// instance Show replaces it with the state the user left.
    /// </summary>
    private bool _verificationChecked;

    private string _verificationText;

    #endregion

    #region Events

    /// <summary>
    /// Occurs when the user clicks one of the hyperlinks contained in the Task Dialog.
    /// </summary>
    [Category("Action")]
    public event EventHandler<TaskDialogHyperlinkClickEventArgs>? HyperlinkClick
    {
      add { this.Events.AddHandler(_hyperlinkClickKey, value); }
      remove { this.Events.RemoveHandler(_hyperlinkClickKey, value); }
    }

    #endregion

    #region Properties

    public TaskDialogButtons Buttons
    {
      get { return _buttons; }
      set { _buttons = value; }
    }

    public string Caption
    {
      get { return _caption; }
      set { _caption = value; }
    }

    public string CollapsedControlText
    {
      get { return _collapsedControlText; }
      set { _collapsedControlText = value; }
    }

    public bool EnableHyperlinks
    {
      get { return _enableHyperlinks; }
      set { _enableHyperlinks = value; }
    }

    protected EventHandlerList Events
    {
      get
      {
        // Created lazily, so dialogs without hyperlink handlers never allocate a list.
        if (_events == null)
        {
          _events = new EventHandlerList();
        }

        return _events;
      }
    }

    public string ExpandedControlText
    {
      get { return _expandedControlText; }
      set { _expandedControlText = value; }
    }

    public string ExpandedText
    {
      get { return _expandedText; }
      set { _expandedText = value; }
    }

    public string FooterText
    {
      get { return _footerText; }
      set { _footerText = value; }
    }

    public TaskDialogIcon Icon
    {
      get { return _icon; }
      set { _icon = value; }
    }

    public string InstructionText
    {
      get { return _instructionText; }
      set { _instructionText = value; }
    }

    public string Text
    {
      get { return _text; }
      set { _text = value; }
    }

    public bool VerificationChecked
    {
      get { return _verificationChecked; }
      set { _verificationChecked = value; }
    }

    public string VerificationText
    {
      get { return _verificationText; }
      set { _verificationText = value; }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Maps a native button id, seen as a DialogResult, to TaskDialogResult; ids without a case,
    /// such as Abort or Ignore, become None rather than failing.
    /// </summary>
    public static TaskDialogResult ConvertFromDialogResult(DialogResult dialogResult)
    {
      TaskDialogResult result;

      switch (dialogResult)
      {
        case DialogResult.OK:
          result = TaskDialogResult.OK;
          break;

        case DialogResult.Yes:
          result = TaskDialogResult.Yes;
          break;

        case (DialogResult)IDCLOSE:
          result = TaskDialogResult.Close;
          break;

        case DialogResult.Retry:
          result = TaskDialogResult.Retry;
          break;

        case DialogResult.No:
          result = TaskDialogResult.No;
          break;

        case DialogResult.Cancel:
          result = TaskDialogResult.Cancel;
          break;

        default:
          result = TaskDialogResult.None;
          break;
      }

      return result;
    }

    /// <summary>
    /// Handles only Cancel, None, No, Yes and OK; Retry and Close reach the default and throw
    /// ArgumentException, so not every result returned by Show can be passed back through here.
    /// </summary>
    public static DialogResult ConvertToDialogResult(TaskDialogResult taskDialogResult)
    {
      DialogResult result;

      switch (taskDialogResult)
      {
        case TaskDialogResult.Cancel:
          result = DialogResult.Cancel;
          break;

        case TaskDialogResult.None:
          result = DialogResult.None;
          break;

        case TaskDialogResult.No:
          result = DialogResult.No;
          break;

        case TaskDialogResult.Yes:
          result = DialogResult.Yes;
          break;

        case TaskDialogResult.OK:
          result = DialogResult.OK;
          break;

        default:
          throw new ArgumentException("Value cannot be converted to DialogResult.", "taskDialogResult");
      }

      return result;
    }

    /// <summary>
    /// Builds a flags combination; for example, YesNoCancel becomes Cancel | Yes | No.
    /// AbortRetryIgnore and any other value reach the default and throw.
    /// </summary>
    public static TaskDialogButtons ConvertToTaskDialogButtons(MessageBoxButtons buttons)
    {
      TaskDialogButtons result;

      switch (buttons)
      {
        case MessageBoxButtons.OK:
          result = TaskDialogButtons.OK;
          break;

        case MessageBoxButtons.OKCancel:
          result = TaskDialogButtons.OK | TaskDialogButtons.Cancel;
          break;

        case MessageBoxButtons.YesNo:
          result = TaskDialogButtons.Yes | TaskDialogButtons.No;
          break;

        case MessageBoxButtons.RetryCancel:
          result = TaskDialogButtons.Cancel | TaskDialogButtons.Retry;
          break;

        case MessageBoxButtons.YesNoCancel:
          result = TaskDialogButtons.Cancel | TaskDialogButtons.Yes | TaskDialogButtons.No;
          break;

        default:
          throw new ArgumentException("Value cannot be converted to TaskDialogButtons", "buttons");
      }

      return result;
    }

    /// <summary>
    /// Hand maps to Stop, Exclamation to Warning, Asterisk to Information and Question to None;
    /// other values throw. MessageBoxIcon.Error, Warning and Information share values with Hand,
    /// Exclamation and Asterisk, so every output of MessageBoxIconFromSeverity lands on a handled
    /// case.
    /// </summary>
    public static TaskDialogIcon ConvertToTaskDialogIcon(MessageBoxIcon icon)
    {
      TaskDialogIcon result;

      switch (icon)
      {
        case MessageBoxIcon.None:
          result = TaskDialogIcon.None;
          break;

        case MessageBoxIcon.Hand:
          result = TaskDialogIcon.Stop;
          break;

        case MessageBoxIcon.Question:
          result = TaskDialogIcon.None;
          break;

        case MessageBoxIcon.Exclamation:
          result = TaskDialogIcon.Warning;
          break;

        case MessageBoxIcon.Asterisk:
          result = TaskDialogIcon.Information;
          break;

        default:
          throw new ArgumentException("Value cannot be converted to TaskDialogIcon.", "icon");
      }

      return result;
    }

    /// <summary>
    /// Unrecognised severities fall back to None instead of throwing.
    /// </summary>
    public static MessageBoxIcon MessageBoxIconFromSeverity(Severity severity)
    {
      MessageBoxIcon icon;

      switch (severity)
      {
        case Severity.Error:
          icon = MessageBoxIcon.Hand;
          break;

        case Severity.Warning:
          icon = MessageBoxIcon.Warning;
          break;

        case Severity.Info:
          icon = MessageBoxIcon.Information;
          break;

        default:
          icon = MessageBoxIcon.None;
          break;
      }

      return icon;
    }

    /// <summary>
    /// Each owner-taking overload supplies one default (no instruction, no caption, the OK button,
    /// no icon) and forwards to the next longer overload.
    /// </summary>
    public static TaskDialogResult Show(IWin32Window owner, string text)
    {
      return Show(owner, text, null, null);
    }

    public static TaskDialogResult Show(IWin32Window owner, string text, string instruction)
    {
      return Show(owner, text, instruction, null);
    }

    public static TaskDialogResult Show(IWin32Window owner, string text, string instruction, string caption)
    {
      return Show(owner, text, instruction, caption, TaskDialogButtons.OK);
    }

    public static TaskDialogResult Show(IWin32Window owner, string text, string instruction, string caption, TaskDialogButtons buttons)
    {
      return Show(owner, text, instruction, caption, buttons, TaskDialogIcon.None);
    }

    public static TaskDialogResult Show(IWin32Window owner, string text, string instruction, string caption, TaskDialogButtons buttons, TaskDialogIcon icon)
    {
      IntPtr handle;

      // A null owner becomes IntPtr.Zero and gives an unparented dialog, the same as the ownerless
      // overloads.
      handle = owner is not null ? owner.Handle : IntPtr.Zero;

      return InternalShow(handle, text, instruction, caption, buttons, icon);
    }

    public static TaskDialogResult Show(string text)
    {
      return Show(text, null, null);
    }

    public static TaskDialogResult Show(string text, string instruction)
    {
      return Show(text, instruction, null);
    }

    public static TaskDialogResult Show(string text, string instruction, string caption)
    {
      return Show(text, instruction, caption, TaskDialogButtons.OK);
    }

    public static TaskDialogResult Show(string text, string instruction, string caption, TaskDialogButtons buttons)
    {
      return Show(text, instruction, caption, buttons, TaskDialogIcon.None);
    }

    public static TaskDialogResult Show(string text, string instruction, string caption, TaskDialogButtons buttons, TaskDialogIcon icon)
    {
      return InternalShow(IntPtr.Zero, text, instruction, caption, buttons, icon);
    }

    /// <summary>
    /// Gives the same result as MessageBoxIconFromSeverity followed by ConvertToTaskDialogIcon, in
    /// one step.
    /// </summary>
    public static TaskDialogIcon TaskDialogIconFromSeverity(Severity severity)
    {
      TaskDialogIcon icon;

      switch (severity)
      {
        case Severity.Error:
          icon = TaskDialogIcon.Stop;
          break;

        case Severity.Warning:
          icon = TaskDialogIcon.Warning;
          break;

        case Severity.Info:
          icon = TaskDialogIcon.Information;
          break;

        default:
          icon = TaskDialogIcon.None;
          break;
      }

      return icon;
    }

    public TaskDialogResult Show()
    {
      // The cast selects the instance overload, because a bare null would also fit the static
      // Show(string).
      return this.Show((IWin32Window?)null);
    }

    public TaskDialogResult Show(IWin32Window? owner)
    {
      NativeStructs.TASKDIALOGCONFIG task;
      int processingResult;
      bool verificationChecked;
      NativeConstants.TASKDIALOG_FLAGS flags;

      task = new NativeStructs.TASKDIALOGCONFIG();
      // cbSize must hold the marshalled size of the structure for the native call to accept it.
      task.cbSize = (uint)Marshal.SizeOf(task);
      task.pszWindowTitle = _caption;
      flags = GetFlags();
      task.dwFlags = flags;
      task.dwCommonButtons = _buttons;
      task.pszExpandedInformation = _expandedText;
      task.pszCollapsedControlText = _collapsedControlText;
      // The icon enum value is widened into a pointer-sized value, the form the MainIcon field
      // takes.
      task.MainIcon = new IntPtr((int)_icon);
      task.pszVerificationText = _verificationText;
      task.pszFooter = _footerText;
      task.pszExpandedControlText = _expandedControlText;
      task.pszContent = _text;
      task.pszMainInstruction = _instructionText;
      task.hwndParent = owner is not null ? owner.Handle : IntPtr.Zero;

      if (_hyperlinkClickKey is not null)
      {
        // Routes native notifications back to this instance, so HyperlinkClick can be raised while
        // the dialog is open.
        task.pfCallback = ShellTaskDialogCallback;
      }

      // Blocks until the dialog closes; the selected radio button is discarded, and the checkbox
      // state is read back.
      NativeMethods.TaskDialogIndirect(ref task, out processingResult, out _, out verificationChecked);

      TaskDialogResult result = ConvertFromDialogResult((DialogResult)processingResult);

      // Written back so callers can read the user's choice, and so a later Show starts with that
      // state through GetFlags.
      _verificationChecked = verificationChecked;

      return result;
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// Reads the delegate from Events on each call, so handlers added or removed while the dialog
    /// is open take effect on the next click.
    /// </summary>
    protected virtual void OnHyperlinkClick(TaskDialogHyperlinkClickEventArgs e)
    {
      EventHandler<TaskDialogHyperlinkClickEventArgs>? handler;

      handler = (EventHandler<TaskDialogHyperlinkClickEventArgs>?)this.Events[_hyperlinkClickKey];

      if (handler is not null)
      {
        handler(this, e);
      }
    }

    #endregion

    #region Private Members

    /// <summary>
    /// Raises the hyperlink click event for the link address passed by the Task Dialog.
    /// </summary>
    private int HyperlinkClickCallback(IntPtr lparam)
    {
      // A null list means no handler was ever added, so the link text is not marshalled at all.
      if (_events != null)
      {
        // lparam points to a null-terminated UTF-16 string holding the link address, copied here
        // into a managed string.
        OnHyperlinkClick(new TaskDialogHyperlinkClickEventArgs(Marshal.PtrToStringUni(lparam)));
      }

      // Zero goes back to the dialog whether or not a handler ran.
      return 0;
    }

    /// <summary>
    /// Starts from no flags and adds only hyperlink support and the initial checkbox state; the
    /// other native options are never set here.
    /// </summary>
    private NativeConstants.TASKDIALOG_FLAGS GetFlags()
    {
      NativeConstants.TASKDIALOG_FLAGS flags;

      flags = 0;

      if (_enableHyperlinks)
      {
        flags |= NativeConstants.TASKDIALOG_FLAGS.TDF_ENABLE_HYPERLINKS;
      }

      if (_verificationChecked)
      {
        flags |= NativeConstants.TASKDIALOG_FLAGS.TDF_VERIFICATION_FLAG_CHECKED;
      }

      return flags;
    }

    private int ShellTaskDialogCallback(IntPtr hwnd, uint msg, nuint wparam, IntPtr lparam, IntPtr refData)
    {
      int result;

      switch (msg)
      {
        // Message 3 is the hyperlink-click notification; every other notification is answered with
        // 0 and otherwise ignored.
        case 3:
          result = this.HyperlinkClickCallback(lparam);
          break;

        default:
          result = 0;
          break;
      }

      return result;
    }

    #endregion

    #region Static Methods

    /// <summary>
    /// Uses the simpler native TaskDialog, which takes no configuration structure, so hyperlinks,
    /// footer, expanded text and the verification checkbox are unavailable on this path.
    /// </summary>
    private static TaskDialogResult InternalShow(IntPtr owner, string? text, string? instruction, string? caption, TaskDialogButtons buttons, TaskDialogIcon icon)
    {
      int result;
      int processingResult;

      result = NativeMethods.TaskDialog(owner, IntPtr.Zero, caption, instruction, text, (int)buttons, new IntPtr((int)icon), out processingResult);

      // Any nonzero return code is reported as this exception, whatever the underlying error was.
      if (result != 0)
      {
        throw new InvalidOperationException("This method requires Windows Vista or later.");
      }

      return ConvertFromDialogResult((DialogResult)processingResult);
    }

    #endregion
  }
}
