/*
 * Exposes a help topic and a help URI as read-only strings.
 */
namespace Cyotek.ApplicationServices
{
  public interface IHelpLink
  {
    #region  Properties

    string HelpTopic { get; }

    string HelpUri { get; }
    #endregion
  }
}
