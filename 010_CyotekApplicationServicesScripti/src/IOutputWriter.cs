namespace Cyotek.ApplicationServices.Scripting
{
  /// <summary>
  /// Receives the text a script writes.
  /// </summary>
  public interface IOutputWriter
  {
    #region Methods

    void Clear();

    void WriteLine(string text);

    #endregion
  }
}
