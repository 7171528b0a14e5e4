using System;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Provides data for the application services events.
  /// </summary>
  public class ApplicationServicesEventArgs : EventArgs
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ApplicationServicesEventArgs" /> class.
    /// </summary>
    public ApplicationServicesEventArgs()
    {
    }

    #endregion
  }
}
