using System;

namespace Cyotek
{
  /// <summary>
  /// Provides a set of functions for easily launching help topics.
  /// </summary>
  public static class HelpSystem
  {
    #region Static Fields

    /// <summary>
    /// Provides a method to help launch a topics.
    /// </summary>
    public static Action<object, string, string> HelpRequestResolver;

    #endregion Static Fields

    #region Static Methods

    /// <summary>
    /// Shows the specified topic, using a pre-configured handler.
    /// </summary>
    /// <param name="owner">The owner of the topic.</param>
    /// <param name="helpTopic">The help topic to show.</param>
    public static void ShowTopic(object owner, string helpTopic)
    {
      // Passes a null URL, leaving the resolver to choose the location.
      ShowTopic(owner, null, helpTopic);
    }

    /// <summary>
    /// Shows the specified topic, using a pre-configured handler.
    /// </summary>
    /// <param name="owner">The owner of the topic.</param>
    /// <param name="helpUrl">The help URL.</param>
    /// <param name="helpTopic">The help topic to show.</param>
    /// <exception cref="System.InvalidOperationException">No help request resolver has been configured</exception>
    public static void ShowTopic(object owner, string helpUrl, string helpTopic)
    {
      // Throws InvalidOperationException until an application assigns the static resolver.
      if(HelpRequestResolver == null)
      {
        throw new InvalidOperationException(Resources.HelpSystem_Exception_HelpRequestResolverNotSet);
      }

      // All three arguments are passed to the resolver as given, without validation.
      HelpRequestResolver(owner, helpUrl, helpTopic);
    }

    #endregion Static Methods
  }
}
