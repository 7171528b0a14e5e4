/*
 * Cancelable event data that carries a tool name for a handler to read or replace; the name starts
 * null when the parameterless constructor is used.
 */
using System.ComponentModel;

namespace Cyotek.PostProcessingRunner
{
  public class ResolveToolNameEventArgs : CancelEventArgs
  {
    #region Fields

    private string _toolName;

    #endregion

    #region Constructors

    public ResolveToolNameEventArgs()
    {
    }

    public ResolveToolNameEventArgs(string toolName)
    {
      _toolName = toolName;
    }

    #endregion

    #region Properties

    public string ToolName
    {
      get => _toolName;
      set => _toolName = value;
    }

    #endregion
  }
}
