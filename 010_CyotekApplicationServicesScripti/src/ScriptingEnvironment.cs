/*
 * Static registry that works out the macro and snippet folders once, when the type is first used.
 * It also holds the single concrete ScriptEnvironment subtype used to build environments. Type
 * must be set once, before CreateEnvironment is called. CreateEnvironment then creates an instance
 * by reflection and attaches the given host.
 */
using System;
using System.IO;

namespace Cyotek.ApplicationServices.Scripting
{
  public static class ScriptingEnvironment
  {
    #region Static Fields

    private static readonly string _macroPath;
    private static readonly string _sharedSnippetPath;
    private static readonly string _snippetPath;
    private static Type _type;

    #endregion

    #region Constructors

    static ScriptingEnvironment()
    {
      // Macros and user snippets live under the per-user settings folder, while shared snippets
      // live under the common settings folder. All three are made absolute.
      _macroPath = Path.GetFullPath(Path.Combine(ApplicationEnvironment.UserSettingsFolder, @"Scripting/Macros"));

      _sharedSnippetPath = Path.GetFullPath(Path.Combine(ApplicationEnvironment.CommonSettingsFolder, @"Scripting/Snippets"));

      _snippetPath = Path.GetFullPath(Path.Combine(ApplicationEnvironment.UserSettingsFolder, @"Scripting/Snippets"));
    }

    #endregion

    #region Properties

    public static string MacroPath
    {
      get { return _macroPath; }
    }

    public static string SharedSnippetPath
    {
      get { return _sharedSnippetPath; }
    }

    public static string SnippetPath
    {
      get { return _snippetPath; }
    }

    public static Type Type
    {
      get => _type;
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException(nameof(value));
        }

        if (!typeof(ScriptEnvironment).IsAssignableFrom(value))
        {
          throw new ArgumentException($"{nameof(value)} must implement {typeof(ScriptEnvironment)}", nameof(value));
        }

        if (value.IsAbstract)
        {
          throw new ArgumentException($"{nameof(value)} must be concrete type.", nameof(value));
        }

        // A second assignment throws even if it names the same type, so the type is fixed after
        // the first successful set.
        if (_type != null)
        {
          throw new InvalidOperationException("The scripting type can only be set once.");
        }

        _type = value;
      }
    }

    #endregion

    #region Methods

    public static ScriptEnvironment CreateEnvironment()
    {
      // The environment is created with a null Host.
      return CreateEnvironment(null);
    }

    public static ScriptEnvironment CreateEnvironment(IHost host)
    {
      ScriptEnvironment result;

      // This needs a parameterless constructor on the registered type. If Type was never set,
      // _type is null and Activator.CreateInstance throws.
      result = (ScriptEnvironment)Activator.CreateInstance(_type);
      result.Host = host;

      return result;
    }

    #endregion
  }
}
