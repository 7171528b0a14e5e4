/*
 * Holds a help topic and a help URI as plain settable values. The explicit IHelpLink members read
 * through the virtual properties, so overrides in subclasses also reach callers that use the
 * interface.
 */
namespace Cyotek.ApplicationServices
{
  public class HelpLink : IHelpLink
  {
    #region Fields

    private string _helpTopic;

    private string _helpUri;

    #endregion

    #region Properties

    public virtual string HelpTopic
    {
      get
      {
        return _helpTopic;
      }
      set
      {
        _helpTopic = value;
      }
    }

    public virtual string HelpUri
    {
      get
      {
        return _helpUri;
      }
      set
      {
        _helpUri = value;
      }
    }

    string IHelpLink.HelpTopic
    {
      get
      {
        return this.HelpTopic;
      }
    }

    string IHelpLink.HelpUri
    {
      get
      {
        return this.HelpUri;
      }
    }

    #endregion
  }
}
