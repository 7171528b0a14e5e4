/*
 * Describes a launchable external program by its command, arguments, working directory and title,
 * and either builds its command line as text or starts it as a process. Each string passes through
 * a substitution callback before use: the owning collection's ProcessCommandLineFunction when one
 * is set, otherwise the tool's own variable replacement using the collection's default variables.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace Cyotek.ApplicationServices
{
  public class ExternalTool : ICloneable
  {
    #region Properties

    public string Arguments { get => _arguments; set => _arguments = value; }

    public string Command { get => _command; set => _command = value; }

    public string InitialDirectory { get => _initialDirectory; set => _initialDirectory = value; }

    /// <summary>
    /// Owning collection; when it has a ProcessCommandLineFunction, that replaces the tool's own
    /// variable substitution.
    /// </summary>
    public ExternalToolsCollection Parent { get => _parent; set => _parent = value; }

    public bool PromptForArguments { get => _promptForArguments; set => _promptForArguments = value; }

    public string Title { get => _title; set => _title = value; }

    #endregion

    #region Instance Fields

    private string _arguments;

    private string _command;

    private string _initialDirectory;

    private ExternalToolsCollection _parent;

    private bool _promptForArguments;

    private string _title;

    #endregion

    #region Public Methods

    /// <summary>
    /// Copies every setting except Parent, so the clone uses its own ProcessVariables until it is
    /// attached to a collection.
    /// </summary>
    public ExternalTool Clone()
    {
      return new ExternalTool
             {
               Title = this.Title,
               Command = this.Command,
               Arguments = this.Arguments,
               InitialDirectory = this.InitialDirectory,
               PromptForArguments = this.PromptForArguments
             };
    }

    /// <summary>
    /// Command and Arguments are substituted separately and joined by one space, with no trailing
    /// space when Arguments is empty. Example: Command notepad.exe and Arguments readme.txt, with
    /// no placeholders to replace, give "notepad.exe readme.txt".
    /// </summary>
    public string GetCommandLine()
    {
      StringBuilder sb;
      ExternalToolProcessCommandLineCallback process = this.GetAction();

      sb = StringBuilderCache.Acquire(16);
      sb.Append(process(this.Command));

      if (!string.IsNullOrEmpty(this.Arguments))
      {
        sb.Append(" ");
        sb.Append(process(this.Arguments));
      }

      return StringBuilderCache.GetStringAndRelease(sb);
    }

    public void Run()
    {
      this.Run(this.Arguments);
    }

    /// <summary>
    /// Substitutes the given arguments instead of the stored Arguments, so a caller can supply
    /// arguments gathered at run time; the process is started without waiting for it to exit.
    /// </summary>
    public virtual void Run(string arguments)
    {
      ExternalToolProcessCommandLineCallback process = this.GetAction();

      Process p = new Process();
      p.StartInfo.FileName = process(this.Command);
      p.StartInfo.Arguments = process(arguments);
      p.StartInfo.WorkingDirectory = process(this.InitialDirectory);
      p.Start();
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// Chosen afresh on each call, so attaching or changing Parent takes effect on the next run.
    /// </summary>
    protected virtual ExternalToolProcessCommandLineCallback GetAction()
    {
      return Parent == null || Parent.ProcessCommandLineFunction == null
               ? this.ProcessVariables
               : Parent.ProcessCommandLineFunction;
    }

    protected virtual string ProcessVariables(string data)
    {
      // A new variable table is built and filled on each call rather than cached.
      Dictionary<string, string> variables = new Dictionary<string, string>();

      ExternalToolsCollection.AddDefaultVariables(variables);

      return ExternalToolsCollection.ReplaceFields(variables, data);
    }

    #endregion

    #region ICloneable

    /// <summary>
    /// Explicit ICloneable implementation that delegates to the typed Clone, so both return the
    /// same kind of copy without Parent.
    /// </summary>
    object ICloneable.Clone()
    {
      return this.Clone();
    }

    #endregion
  }
}
