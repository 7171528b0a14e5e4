/*
 * Describes the FTP end point type to the host: it can act as source or destination, needs
 * configuration, and creates its own configuration, file system and editor. GetConnectionProfile
 * decides which profile a configuration actually uses. A non-empty ProfileId is looked up in the
 * saved profile store; otherwise the inline Connection is returned. GetLocations builds its
 * display text from that result.
 */
using System;
using System.Net;
using Cyotek.Net;
using Cyotek.Net.Ftp.Profiles;

namespace Cyotek.CopyTools.EndPoint.Ftp
{
  /// <summary>
  /// Provides the definiton for the FTP file system.
  /// </summary>
  public sealed class FtpEndPointDefinition : EndPointDefinition
  {
    #region Fields

    /// <summary>
    /// Shared instance returned by FtpEndPointConfiguration.Definition.
    /// </summary>
    internal static readonly FtpEndPointDefinition Instance = new FtpEndPointDefinition();

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="FtpEndPointDefinition"/> class.
    /// </summary>
    public FtpEndPointDefinition()
    {
      this.EndPoints = EndPoints.Source | EndPoints.Destination;
      this.Name = Constants.Ftp.Name;
      this.Description = Constants.Ftp.Description;
      this.SmallImage = Images.FtpSmallImage;
      this.LargeImage = Images.FtpLargeImage;
      this.ConfigName = "FTP";
      this.Options = EndPointDefinitionOptions.Configuration;
    }

    #endregion Constructors

    #region Public Methods

    /// <inheritdoc />
    public override EndPointConfiguration CreateEndPointConfiguration()
    {
      return new FtpEndPointConfiguration();
    }

    /// <inheritdoc />
    public override IFileSystem CreateFileSystem(EndPointConfiguration configuration)
    {
      // Throws InvalidCastException when given a configuration of another end point type.
      return new FtpFileSystem((FtpEndPointConfiguration)configuration);
    }

    /// <inheritdoc />
    public override Type GetEditorType(EndPoints endPoint)
    {
      Type type;

      // The combined Source | Destination value matches neither case, so it yields null.
      switch (endPoint)
      {
        case EndPoints.Source:
        case EndPoints.Destination:
          type = typeof(FtpEndPointEditor);
          break;

        default:
          type = null;
          break;
      }

      return type;
    }

    /// <inheritdoc />
    public override string[] GetLocations(EndPointConfiguration config)
    {
      string[] locations;
      FtpEndPointConfiguration config2;
      FtpConnectionProfile connection;

      config2 = (FtpEndPointConfiguration)config;
      connection = this.GetConnectionProfile(config2);
      if (connection == null)
      {
        locations = Collections.EmptyArray<string>.Empty;
      }
      else
      {
        // Plain concatenation with no separator added: Host "h" and RemoteDirectory "/pub" give
        // "h/pub".
        locations = new[]
        {
          connection.Host + connection.RemoteDirectory
        };
      }

      return locations;
    }

    /// <summary>
    /// Returns the actual connection settings associated with this end point configuration.
    /// </summary>
    /// <param name="config">The end point configuration.</param>
    /// <returns></returns>
    public FtpConnectionProfile GetConnectionProfile(FtpEndPointConfiguration config)
    {
      FtpConnectionProfile connection;

      if (config.ProfileId != Guid.Empty)
      {
        FtpProfileItem profile;

        // The saved profile file is read from disk again on every call.
        profile = ProfileStore.LoadProfileManager()
                              .Find(config.ProfileId);
        // A bookmark is turned into a profile. Any other item is cast, so a null lookup result
        // gives a null connection and a non-profile item throws.
        if (profile is Bookmark bookmark)
        {
          connection = bookmark.CreateProfile();
        }
        else
        {
          connection = (FtpConnectionProfile)profile;
        }
      }
      else
      {
        connection = config.Connection;
      }

      return connection;
    }

    #endregion Public Methods
  }
}
