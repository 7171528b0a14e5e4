namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// The listeners a <see cref="Log"/> forwards its lines to.
  /// </summary>
  public class LogListenerCollection : Collection<ILogListener>
  {
  }
}
