using System.Xml;
using Cyotek.Xml;

namespace Cyotek.CopyTools.EndPoint.Zip
{
  /// <summary>
  /// Represents the configuration for a zip file destination point.
  /// </summary>
  public class ZipEndPointConfiguration : EndPointConfiguration
  {
    #region Constants

    /// <summary>
    /// Default level, used by both constructors and by Read when the attribute is absent, so a
    /// missing attribute reads back the same as a new instance.
    /// </summary>
    private const int _defaultCompressionLevel = 6;

    #endregion

    #region Instance Fields

    private int _compressionLevel;

    private ZipCopyFlags _copyFlags;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ZipEndPointConfiguration" /> class.
    /// </summary>
    public ZipEndPointConfiguration()
    {
      _compressionLevel = _defaultCompressionLevel;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ZipEndPointConfiguration" /> class using the specified location.
    /// </summary>
    /// <param name="location">The source or destination location.</param>
    public ZipEndPointConfiguration(string location)
      : this(new[] { location })
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ZipEndPointConfiguration" /> class using the specified locations.
    /// </summary>
    /// <param name="locations">An list of source or destination locations.</param>
    public ZipEndPointConfiguration(System.Collections.Generic.IEnumerable<string> locations)
      : base(locations)
    {
      _compressionLevel = _defaultCompressionLevel;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets a value indicating the compression level used when producing archives.
    /// </summary>
    public int CompressionLevel
    {
      get
      {
        return _compressionLevel;
      }
      set
      {
        this.UpdateAssignment(ref _compressionLevel, value, "Invalid compression level");
      }
    }

    /// <summary>
    /// Gets or sets the copy flags.
    /// </summary>
    public ZipCopyFlags CopyFlags
    {
      get
      {
        return _copyFlags;
      }
      set
      {
        this.UpdateAssignment(ref _copyFlags, value, "Invalid copy flags");
      }
    }

    /// <summary>
    /// Gets the definition for this end point.
    /// </summary>
    public override EndPointDefinition Definition
    {
      get
      {
        // Always the shared instance, never a new definition per configuration.
        return ZipEndPointDefinition.Instance;
      }
    }

    #endregion

    #region Methods

    /// <inheritdoc />
    public override EndPointConfiguration Clone()
    {
      ZipEndPointConfiguration result;

      // MemberwiseClone copies every field, including the compression level and flags.
      result = (ZipEndPointConfiguration)this.MemberwiseClone();
      // The clone gets its own collection holding the same entries, so editing one instance's
      // locations does not change the other's.
      result.Locations = new LocationCollection(this.Locations);

      return result;
    }

    /// <summary>
    /// Reads the configuration for this instance from an XML document.
    /// </summary>
    /// <param name="fileName">The file name which contains the configuration.</param>
    /// <param name="reader">The reader positioned at the required element.</param>
    /// <remarks>
    /// The reader should be positioned at the required element. When this method returns, the reader should be
    /// positioned after the same element and any children this instance requires.
    /// </remarks>
    protected override void Read(string fileName, XmlNode reader)
    {
      // Fields are set directly, bypassing the property setters. A missing attribute falls back to
      // no flags and the default level.
      _copyFlags = reader.AttributeAsEnum(ZipConstants.CopyFlagsAttributeName, ZipCopyFlags.None);
      _compressionLevel = reader.AttributeAsInteger(ZipConstants.CompressionLevelAttributeName, _defaultCompressionLevel);

      // This type's attributes are read before the base class reads the rest.
      base.Read(fileName, reader);
    }

    /// <summary>
    /// Writes the configuration for this instance to an XML document.
    /// </summary>
    /// <param name="fileName">The file name which the configuration will be written to.</param>
    /// <param name="writer">The writer.</param>
    protected override void Write(string fileName, XmlWriter writer)
    {
      // Flags are stored as their integer value.
      writer.WriteAttributeString(ZipConstants.CopyFlagsAttributeName, (int)_copyFlags);
      writer.WriteAttributeString(ZipConstants.CompressionLevelAttributeName, _compressionLevel);

      base.Write(fileName, writer);
    }

    #endregion
  }
}
