using System;
using Cyotek.CopyTools.Editors;

namespace Cyotek.CopyTools.EndPoint.Local
{
  /// <summary>
  /// Definition of a Local machine end point.
  /// </summary>
  public sealed class LocalEndPointDefinition : EndPointDefinition
  {
    #region Constructors

    /// <summary>
    /// Supports both source and destination, and reports filter support, which the destination
    /// editor uses to reject nested folders.
    /// </summary>
    public LocalEndPointDefinition()
    {
      this.EndPoints = EndPoints.Both;
      this.Name = Strings.LocalEndPointName;
      this.Description = Strings.LocalEndPointDescription;
      this.SmallImage = Images.SmallEndPointImage;
      this.LargeImage = Images.LargeEndPointImage;
      this.ConfigName = "localDir";
      this.Options = EndPointDefinitionOptions.SupportsContent | EndPointDefinitionOptions.SupportsMetaData | EndPointDefinitionOptions.SupportsFilter;
    }
    #endregion

    #region Methods

    /// <summary>
    /// Create a concrete instance of the implemented <see cref="T:Cyotek.CopyTools.EndPoint.EndPointConfiguration"/> object.
    /// </summary>
    /// <returns></returns>
    public override EndPointConfiguration CreateEndPointConfiguration()
    {
      return new LocalEndPointConfiguration();
    }

    /// <summary>
    /// Creates the file system.
    /// </summary>
    /// <returns></returns>
    public override IFileSystem CreateFileSystem(EndPointConfiguration configuration)
    {
      return new LocalFileSystem();
    }

    /// <summary>
    /// Get the type of the editor control.
    /// </summary>
    /// <returns>
    /// The <see cref="T:System.Type"/> of the end point configuration editor control.
    /// </returns>
    public override Type GetEditorType(EndPoints endPoint)
    {
      // Source and destination use different editors; any other value yields no editor.
      return endPoint == EndPoints.Source ? typeof(LocationEditorControl) : endPoint == EndPoints.Destination ? typeof(LocalDestinationEditorControl) : null;
    }
    #endregion

    #region Instance Fields

    /// <summary>
    /// Shared instance returned by every LocalEndPointConfiguration.Definition.
    /// </summary>
    internal static readonly LocalEndPointDefinition Instance = new LocalEndPointDefinition();
    #endregion
  }
}
