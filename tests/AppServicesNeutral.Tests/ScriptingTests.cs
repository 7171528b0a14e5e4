/*
 * Checks the scripting layer: macros saved to the macro folder and run later, the formatting of
 * the console object, and the rules for macro names. Before any test runs, the static constructor
 * points both settings folders at one temporary folder and selects ScriptEnvironment as the
 * environment type. MacroPath and CreateEnvironment therefore resolve under that folder.
 * OutputRecorder captures each written line in a list.
 */
using System.Collections.Generic;
using System.IO;
using Cyotek;
using Cyotek.ApplicationServices.Scripting;
using Xunit;

namespace AppServicesNeutral.Tests
{
  public class ScriptingTests
  {
    #region Static Fields

    private static readonly string _folder;

    #endregion

    #region Constructors

    static ScriptingTests()
    {
      _folder = TestFolder.Create();
      ApplicationEnvironment.UserSettingsFolder = _folder;
      ApplicationEnvironment.CommonSettingsFolder = _folder;
      ScriptingEnvironment.Type = typeof(ScriptEnvironment);
    }

    #endregion

    #region Tests

    [Fact]
    public void SavedMacroRunsAndWritesToTheOutput()
    {
      MacroCollection macros;
      ScriptEnvironment environment;
      OutputRecorder output;

      macros = new MacroCollection(ScriptingEnvironment.MacroPath);
      macros.Add("Greet", "var who = 'world'; console.log('Hello %s', who);");
      macros.Save();

      output = new OutputRecorder();
      environment = ScriptingEnvironment.CreateEnvironment(NullHost.Default);
      environment.OutputWriter = output;
      // A second MacroCollection reads the macro back from disk, so running it shows that Save
      // wrote it.
      environment.RunMacro(new MacroCollection(ScriptingEnvironment.MacroPath)["Greet"]);

      // Each macro is stored as a .js file named after it, in Scripting\Macros under the user
      // settings folder.
      Assert.True(File.Exists(Path.Combine(_folder, "Scripting", "Macros", "Greet.js")));
      Assert.Equal(new[] { "Hello world" }, output.Lines);
    }

    [Fact]
    public void ConsoleFormatsPlaceholdersAndImmediateValues()
    {
      ScriptEnvironment environment;
      OutputRecorder output;

      output = new OutputRecorder();
      environment = ScriptingEnvironment.CreateEnvironment(NullHost.Default);
      environment.OutputWriter = output;

      // The expected output shows four things: %% prints a percent sign, %i turns '3.5' into 0,
      // warn prefixes Warning: and joins its arguments with a space, and a passing assert prints
      // nothing.
      environment.Execute("console.log('100%% of %i items', '3.5'); console.warn('low', 2); console.assert(true, 'hidden')");

      Assert.Equal(new[] { "100% of 0 items", "Warning: low 2" }, output.Lines);
      Assert.Equal("3", environment.GetValueString(environment.Execute("1 + 2"), true));
      // With NullHost no one answers the confirm prompt, and the value is expected to read as
      // false.
      Assert.Equal("false", environment.GetValueString(environment.Execute("confirm('Delete?')"), true).ToLowerInvariant());
    }

    [Fact]
    public void MacroNamesMustStartWithALetterAndBeUnique()
    {
      MacroCollection macros;

      macros = new MacroCollection();
      // Because a1 is taken, A1 fails as a duplicate despite its different case, while 1a fails
      // for its leading digit and a-b for its hyphen.
      macros.Add("a1", string.Empty);

      Assert.True(macros.ValidateName("b2"));
      Assert.False(macros.ValidateName("1a"));
      Assert.False(macros.ValidateName("A1"));
      Assert.False(macros.ValidateName("a-b"));
    }

    #endregion

    #region Nested Types

    private sealed class OutputRecorder : IOutputWriter
    {
      public List<string> Lines { get; } = new List<string>();

      public void Clear()
      {
        this.Lines.Clear();
      }

      public void WriteLine(string text)
      {
        this.Lines.Add(text);
      }
    }

    #endregion
  }
}
