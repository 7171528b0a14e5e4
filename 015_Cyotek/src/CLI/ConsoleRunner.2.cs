/*
 * Builds a typed options object of type T from the runner's command line, reports any parse
 * errors, and prints one named parameter with its current value. LoadArguments drives the flow: it
 * creates the options through reflection, writes any errors, then defers to the base class.
 * Options stays null until LoadArguments has run.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Cyotek.ErrorVault.Client;

namespace Cyotek.CLI
{
  public abstract class ConsoleRunner<T> : ConsoleRunner
    where T : ConsoleCommandLineOptions
  {
    #region Fields

    private T options;

    #endregion

    #region Constructors   

    protected ConsoleRunner(IEnumerable<string> args)
      : base(args)
    {
    }

    #endregion

    #region Properties   

    public T Options
    {
      get { return options; }
    }

    #endregion

    #region Methods   

    /// <summary>
    /// The options are built and their errors written before the base method runs.
    /// base.LoadArguments is still called when errors exist, but the result is then false.
    /// </summary>
    protected override bool LoadArguments()
    {
      options = CreateOptions();

      if (options.HasErrors)
      {
        ReportErrors();
      }

      return base.LoadArguments() && !options.HasErrors;
    }

    protected override void WriteParameter(string key)
    {
      PropertyInfo property;
      CommandLineArgumentAttribute parameter = Options.FindMatchingProperty(key, out property);

      while (parameter != null)
      {
        string value;

        Write(parameter.Name, true);
        Write(':', true);

        // Uri values print their original text, and bool and non-null bool? values print the
        // resource strings. Everything else goes through ToDumpString.
        if (property.PropertyType == typeof(Uri) && property.GetValue(options) is Uri uri)
        {
          value = uri.OriginalString;
        }
        else if (property.PropertyType == typeof(bool))
        {
          value = (bool)property.GetValue(options) ? Resources.BooleanTrue : Resources.BooleanFalse;
        }
        else if (property.PropertyType == typeof(bool?) && property.GetValue(options) is bool tempBool)
        {
          value = tempBool ? Resources.BooleanTrue : Resources.BooleanFalse;
        }
        else
        {
          value = property.GetValue(options).ToDumpString();
        }

        // A single-line value follows the colon after a space, e.g. "Name: value". A multi-line
        // value starts on the next line.
        if (value.IndexOfAny(Characters.LineBreaks) == -1)
        {
          Write(' ', true);
        }
        else
        {
          WriteLine(true);
        }

        WriteLine(value, true);

        break;
      }
    }

    private T CreateOptions()
    {
      ConstructorInfo constructor;

      // T needs a public constructor that takes exactly one CommandLineTokenizer, otherwise
      // ArgumentException is thrown.
      constructor = typeof(T).GetConstructor(new[]
      {
        typeof(CommandLineTokenizer)
      });

      if (constructor == null)
      {
        throw new ArgumentException(Resources.NoSuitableConstructorAvailable);
      }

      return (T)constructor.Invoke(new object[]
      {
        this.CommandLine
      });
    }

    private void ReportErrors()
    {
      int i;

      for (i = 0; i < options.Errors.Length; i++)
      {
        Exception ex;
        string message;

        ex = options.Errors[i];
        message = ex.Message;

        // The inner exception's message, if any, is added on a new line within the same error.
        if (ex.InnerException != null)
        {
          message += Environment.NewLine + ex.InnerException.Message;
        }

        this.WriteError(message, true);
      }

      WriteLine(true);
    }

    #endregion
  }
}
