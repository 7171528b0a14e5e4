using System;
using Jint;
using Jint.Runtime.Interop;

namespace Cyotek.ApplicationServices.Scripting
{
  /// <summary>
  /// A JavaScript environment over Jint: scripts get a console object, alert/confirm/prompt through the
  /// <see cref="Host"/>, and the values and types a derived environment adds in <see cref="InitializeEnvironment"/>.
  /// The engine is set up on first use, so Host and OutputWriter can be assigned after construction.
  /// </summary>
  public class ScriptEnvironment : IOutputWriter
  {
    #region Fields

    private Engine _engine;

    private IHost _host;

    private IOutputWriter _outputWriter;

    #endregion

    #region Properties

    public IHost Host
    {
      get { return _host ?? NullHost.Default; }
      set { _host = value; }
    }

    public IOutputWriter OutputWriter
    {
      get { return _outputWriter ?? NullOutputWriter.Default; }
      set { _outputWriter = value; }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Runs the script and returns its completion value.
    /// </summary>
    public object Execute(string script)
    {
      if (_engine == null)
      {
        _engine = new Engine(options => options.AllowClr());
        this.InitializeEnvironment();
      }

      return _engine.Execute(script).GetCompletionValue();
    }

    public string GetValueString(object value, bool preserveNull)
    {
      return PageFormatter.FormatValueWithOptions(value, preserveNull);
    }

    public void RunMacro(Macro macro)
    {
      this.Execute(macro.Script);
    }

    protected void AddType(Type type)
    {
      _engine.SetValue(type.Name, TypeReference.CreateTypeReference(_engine, type));
    }

    protected void AddValue(string name, object value)
    {
      _engine.SetValue(name, value);
    }

    protected virtual void ClearScreen()
    {
      this.OutputWriter.Clear();
    }

    protected virtual void InitializeEnvironment()
    {
      _engine.SetValue("console", new JavaScriptConsoleObject(this));
      _engine.SetValue("alert", new Action<string>(this.ShowAlert));
      _engine.SetValue("confirm", new Func<string, bool>(this.ShowConfirm));
      _engine.SetValue("prompt", new Func<string, string, string>(this.ShowPrompt));
    }

    protected virtual void ShowAlert(string message)
    {
      this.Host.ShowAlert(message);
    }

    protected virtual bool ShowConfirm(string message)
    {
      return this.Host.ShowConfirm(message);
    }

    protected virtual string ShowPrompt(string message, string defaultValue)
    {
      return this.Host.ShowPrompt(message, defaultValue);
    }

    protected virtual void WriteLine(string value)
    {
      this.OutputWriter.WriteLine(value);
    }

    #endregion

    #region IOutputWriter Interface

    void IOutputWriter.Clear()
    {
      this.ClearScreen();
    }

    void IOutputWriter.WriteLine(string text)
    {
      this.WriteLine(text);
    }

    #endregion
  }
}
