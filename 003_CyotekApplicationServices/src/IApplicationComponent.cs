namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Defines base properties for any component object
  /// </summary>
  public interface IApplicationComponent
  {
    /// <summary>
    /// Gets or sets the instance of the application object which created
    /// this component.
    /// </summary>
    IApplication Application { get; set; }
  }
}
