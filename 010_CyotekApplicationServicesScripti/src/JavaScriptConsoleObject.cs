/*
 * Gives scripts a console-style object: each method formats its arguments and writes them as one
 * line to the host environment. The host must also implement IOutputWriter, because every method
 * casts _host to it. Assert, Info and Warn add a prefix to the formatted text, and Clear empties
 * the output.
 */
using System.IO;

namespace Cyotek.ApplicationServices.Scripting
{
  internal sealed class JavaScriptConsoleObject
  {
    #region Fields

    private readonly ScriptEnvironment _host;

    #endregion

    #region Constructors

    public JavaScriptConsoleObject(ScriptEnvironment host)
    {
      _host = host;
    }

    #endregion

    #region Methods

    public void Assert(bool assertion, params object[] values)
    {
      if (!assertion)
      {
        // A passing assertion writes nothing. A failing one goes through Log, so it uses the same
        // formatting and output path as ordinary messages.
        this.Log("Assertion failed: " + PageFormatter.FormatArguments(values));
      }
    }

    public void Dump(object value)
    {
      using (StringWriter writer = new StringWriter())
      {
        // The value is rendered into a StringWriter first, so the whole dump reaches the host in a
        // single WriteLine call.
        value.Dump(2, writer);
        ((IOutputWriter)_host).WriteLine(writer.ToString());
      }
    }

    public void Clear()
    {
      ((IOutputWriter)_host).Clear();
    }

    public void Info(params object[] values)
    {
      ((IOutputWriter)_host).WriteLine("Info: " + PageFormatter.FormatArguments(values));
    }

    public void Log(params object[] values)
    {
      ((IOutputWriter)_host).WriteLine(PageFormatter.FormatArguments(values));
    }

    public void Warn(params object[] values)
    {
      ((IOutputWriter)_host).WriteLine("Warning: " + PageFormatter.FormatArguments(values));
    }

    #endregion
  }
}
