/*
 * Output writer that discards everything, because Clear and WriteLine do nothing. Default is a
 * shared instance for callers that need no output.
 */
namespace Cyotek.ApplicationServices.Scripting
{
  public sealed class NullOutputWriter : IOutputWriter
  {
    #region Static Fields

    public static readonly IOutputWriter Default = new NullOutputWriter();

    #endregion

    #region Implemented Interfaces

    #region IOutputWriter

    void IOutputWriter.Clear()
    {
      // ignored
    }

    void IOutputWriter.WriteLine(string text)
    {
      // ignored
    }

    #endregion

    #endregion
  }
}
