/*
 * Host with no user interface: it reports no interactivity, ignores alerts, answers every confirm
 * with false and every prompt with null. Default is a shared instance.
 */
namespace Cyotek.ApplicationServices.Scripting
{
  public sealed class NullHost : IHost
  {
    #region Static Fields

    public static readonly IHost Default = new NullHost();

    #endregion

    #region Implemented Interfaces

    #region IHost

    bool IHost.SupportsInteractivity => false;

    void IHost.ShowAlert(string text)
    {
      // ignored
    }

    bool IHost.ShowConfirm(string text)
    {
      return false;
    }

    string IHost.ShowPrompt(string text, string @default)
    {
      return null;
    }

    #endregion

    #endregion
  }
}
