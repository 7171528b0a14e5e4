using System;

namespace Cyotek.CopyTools.EndPoint.Zip
{
  /// <summary>
  /// Defines the contents of a Zip file end point.
  /// </summary>
  /// <seealso cref="EndPointDefinition" />
  public sealed class ZipEndPointDefinition : EndPointDefinition
  {
    #region Static Fields

    /// <summary>
    /// Represents the one instance of this class.
    /// </summary>
    internal static readonly ZipEndPointDefinition Instance = new ZipEndPointDefinition();

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ZipEndPointDefinition" /> class.
    /// </summary>
    public ZipEndPointDefinition()
    {
      // Destination only. This matches GetEditorType, which returns no editor for Source.
      this.EndPoints = EndPoints.Destination;
      this.Name = "Zip file";
      this.Description = "Copies files within a Zip archive.";
      this.SmallImage = Images.SmallImage;
      this.LargeImage = Images.LargeImage;
      this.ConfigName = "zip";
      this.Options = EndPointDefinitionOptions.Initializable;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Creates a new blank <see cref="EndPointConfiguration"/> which can be updated and saved.
    /// </summary>
    /// <returns>The new instance.</returns>
    public override EndPointConfiguration CreateEndPointConfiguration()
    {
      ZipEndPointConfiguration result;

      result = new ZipEndPointConfiguration();

      return result;
    }

    /// <summary>
    /// Creates a custom file system around the specified configuration.
    /// </summary>
    /// <param name="configuration">The configuration defining the file system.</param>
    /// <returns>A <see cref="IFileSystem"/> class which can be used to access the underlying data.</returns>
    public override Cyotek.CopyTools.IFileSystem CreateFileSystem(EndPointConfiguration configuration)
    {
      ZipFileSystem result;

      // Throws InvalidCastException for any other configuration type, so callers must pass one
      // made by CreateEndPointConfiguration.
      result = new ZipFileSystem((ZipEndPointConfiguration)configuration);

      return result;
    }

    /// <summary>
    /// Returns the type of the editor control used to define values for the configuration of the specified end point.
    /// </summary>
    /// <param name="endPoint">The endpoint.</param>
    /// <returns>
    /// The type of class used to define the editor control, or <see langword="null" />.
    /// </returns>
    public override Type GetEditorType(EndPoints endPoint)
    {
      Type result;

      // Only Destination has an editor, because the constructor declares this end point as
      // destination only.
      switch (endPoint)
      {
        case EndPoints.Source:
          result = null;
          break;
        case EndPoints.Destination:
          result = typeof(ZipEndPointEditor);
          break;
        default:
          result = null;
          break;
      }

      return result;
    }

    #endregion
  }
}
