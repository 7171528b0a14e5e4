/*
 * Extension methods named T that set the Text of a Control, ToolStripItem or ColumnHeader to a
 * string fetched from TranslationProvider by key. Overloads differ only in whether an accelerator
 * character and format arguments are passed on to Translate or TranslateFormat; each is a single
 * assignment marked for aggressive inlining.
 */
namespace Cyotek
{
  using System.Runtime.CompilerServices;
  using System.Windows.Forms;

  public static class TranslationServices
  {
    #region  Static Methods 

    /// <summary>
    /// AggressiveInlining is only a hint to the JIT; the call may still not be inlined.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void T(this Control control, string key)
    {
      // Extension methods bind by the static type, so a variable typed as Component or object will
      // not find these methods.
      control.Text = TranslationProvider.Translate(key);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void T(this Control control, string key, char accelerator)
    {
      // The accelerator char goes to the provider unchanged; how it marks the text is decided
      // there.
      control.Text = TranslationProvider.Translate(key, accelerator);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void T(this ToolStripItem item, string key)
    {
      item.Text = TranslationProvider.Translate(key);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void T(this ToolStripItem item, string key, char accelerator)
    {
      item.Text = TranslationProvider.Translate(key, accelerator);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void T(this ToolStripItem item, string key, char accelerator, object arg)
    {
      item.Text = TranslationProvider.TranslateFormat(key, accelerator, arg);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void T(this ToolStripItem item, string key, object arg0)
    {
      // Fixed-argument overloads let calls with one to three arguments skip building a params
      // array.
      item.Text = TranslationProvider.TranslateFormat(key, arg0);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void T(this ToolStripItem item, string key, object arg0, object arg1)
    {
      item.Text = TranslationProvider.TranslateFormat(key, arg0, arg1);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void T(this ToolStripItem item, string key, char accelerator, object arg0, object arg1)
    {
      item.Text = TranslationProvider.TranslateFormat(key, accelerator, arg0, arg1);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void T(this ToolStripItem item, string key, params object[] args)
    {
      item.Text = TranslationProvider.TranslateFormat(key, args);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void T(this ToolStripItem item, string key, char accelerator, params object[] args)
    {
      // A char as the first extra argument binds to an accelerator overload, so a char meant as a
      // format argument must be cast to object.
      item.Text = TranslationProvider.TranslateFormat(key, accelerator, args);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void T(this ColumnHeader item, string key)
    {
      // ColumnHeader is a Component, not a Control, so it needs its own overload; it offers only
      // plain key lookup.
      item.Text = TranslationProvider.Translate(key);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void T(this Control control, string key, params object[] args)
    {
      // The args array, including null, is passed to TranslateFormat unchanged.
      control.Text = TranslationProvider.TranslateFormat(key, args);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void T(this Control control, string key, char accelerator, params object[] args)
    {
      control.Text = TranslationProvider.TranslateFormat(key, accelerator, args);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void T(this Control control, string key, object arg0)
    {
      control.Text = TranslationProvider.TranslateFormat(key, arg0);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void T(this Control control, string key, char accelerator, object arg0)
    {
      control.Text = TranslationProvider.TranslateFormat(key, accelerator, arg0);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void T(this Control control, string key, object arg0, object arg1)
    {
      control.Text = TranslationProvider.TranslateFormat(key, arg0, arg1);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void T(this Control control, string key, char accelerator, object arg0, object arg1, object arg2)
    {
      // Only Control has a three-argument accelerator form; a ToolStripItem call with an
      // accelerator and three arguments resolves to the params version.
      control.Text = TranslationProvider.TranslateFormat(key, accelerator, arg0, arg1, arg2);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void T(this Control control, string key, object arg0, object arg1, object arg2)
    {
      control.Text = TranslationProvider.TranslateFormat(key, arg0, arg1, arg2);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void T(this Control control, string key, char accelerator, object arg0, object arg1)
    {
      control.Text = TranslationProvider.TranslateFormat(key, accelerator, arg0, arg1);
    }

    #endregion
  }
}
