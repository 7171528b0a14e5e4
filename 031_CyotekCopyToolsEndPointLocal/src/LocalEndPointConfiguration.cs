using System.Collections.Generic;

namespace Cyotek.CopyTools.EndPoint.Local
{
  /// <summary>
  /// Configuration for a local end point.
  /// </summary>
  public class LocalEndPointConfiguration : EndPointConfiguration
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="LocalEndPointConfiguration"/> class.
    /// </summary>
    public LocalEndPointConfiguration()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="LocalEndPointConfiguration"/> class.
    /// </summary>
    /// <param name="location">The location.</param>
    public LocalEndPointConfiguration(string location)
      : base(new[] { location })
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="LocalEndPointConfiguration"/> class.
    /// </summary>
    /// <param name="locations">The locations.</param>
    public LocalEndPointConfiguration(IEnumerable<string> locations)
      : base(locations)
    {
    }
    #endregion

    #region Methods

    /// <summary>
    /// When overridden in a derived class, returns a clone of the current <see cref="T:Cyotek.CopyTools.EndPoint.EndPointConfiguration"/>.
    /// </summary>
    /// <returns>
    /// A copy of the current <see cref="T:Cyotek.CopyTools.EndPoint.EndPointConfiguration"/> configuration.
    /// </returns>
    public override EndPointConfiguration Clone()
    {
      // Passes the current locations to the new instance through the base constructor.
      return new LocalEndPointConfiguration(base.Locations);
    }
    #endregion

    #region Properties

    /// <summary>
    /// When overridden in a derived class, gets an instance of an <see cref="T:Cyotek.CopyTools.EndPoint.EndPointDefinition"/> object that defines the current end point.
    /// </summary>
    /// <value>
    /// An instance of an <see cref="T:Cyotek.CopyTools.EndPoint.EndPointDefinition"/> object that defines the current end point.
    /// </value>
    public override EndPointDefinition Definition
    {
      get { return LocalEndPointDefinition.Instance; }
    }
    #endregion
  }
}
