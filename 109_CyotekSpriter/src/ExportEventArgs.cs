using System;

namespace Cyotek.Spriter
{
  /// <summary>
  /// Provides information about an export event.
  /// </summary>
  public class ExportEventArgs : ExceptionEventArgs
  {
    /// <summary>
    /// Export event data built around the exception that occurred.
    /// </summary>
    public ExportEventArgs(Exception exception)
      : base(exception)
    {
    }
    protected ExportEventArgs()
    {
    }
  }
}
