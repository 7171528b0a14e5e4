/*
 * An external program entry with a command, arguments, a starting folder and a title. Run can take
 * overriding arguments and a callback that receives output strings. GetCommandLine returns the
 * composed command line as a string.
 */
using System;

namespace Cyotek.ApplicationServices
{
  public interface IExternalTool : ICloneable
  {
    #region  Properties

    string Arguments { get; set; }

    string Command { get; set; }

    string InitialDirectory { get; set; }

    IExternalToolCollection Owner { get; set; }

    bool PromptForArguments { get; set; }

    string Title { get; set; }

    bool UseOutputWindow { get; set; }
    #endregion

    #region  Methods

    string GetCommandLine();

    void Run();

    void Run(Action<string> outputWriterCallback);

    void Run(string arguments);

    void Run(string arguments, Action<string> outputWriterCallback);
    #endregion
  }
}
