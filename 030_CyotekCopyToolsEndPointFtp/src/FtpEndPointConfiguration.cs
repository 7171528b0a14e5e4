/*
 * Holds the FTP end point's settings and persists them to XML: either an inline connection
 * profile, or the identifier of a saved profile. Assigning Connection moves a PropertyChanged
 * subscription from the old profile to the new one. That way, edits made inside the profile are
 * reported as a change of Connection itself. Read rebuilds both values from a Connection child
 * element, and Write emits that element only when there is something to store.
 */
using System;
using System.Xml;
using Cyotek.CopyTools.Xml.Serialization;
using Cyotek.Net.Ftp.Profiles;
using Cyotek.Xml;

namespace Cyotek.CopyTools.EndPoint.Ftp
{
  /// <summary>
  /// Provides configuration information for the FTP end point type
  /// </summary>
  public sealed class FtpEndPointConfiguration : EndPointConfiguration
  {
    #region Fields

    private FtpConnectionProfile _connection;

    private Guid _profileId;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="FtpEndPointConfiguration"/> class.
    /// </summary>
    public FtpEndPointConfiguration()
    {
      this.Connection = new FtpConnectionProfile();
    }

    #endregion Constructors

    #region Public Properties

    /// <summary>
    /// Gets or sets the connection profile.
    /// </summary>
    /// <value>
    /// The connection profile.
    /// </value>
    public FtpConnectionProfile Connection
    {
      get => _connection;
      // OnConnectionChanged is passed as the callback so the nested profile's event subscription
      // follows whichever instance is assigned.
      set => this.UpdateAssignment(ref _connection, value, nameof(this.Connection), this.OnConnectionChanged);
    }

    /// <inheritdoc />
    public override EndPointDefinition Definition => FtpEndPointDefinition.Instance;

    /// <summary>
    /// Gets or sets the profile identifier.
    /// </summary>
    /// <value>
    /// The profile identifier.
    /// </value>
    public Guid ProfileId
    {
      get => _profileId;
      set => this.UpdateAssignment(ref _profileId, value, nameof(this.ProfileId));
    }

    #endregion Public Properties

    #region Public Methods

    /// <inheritdoc />
    public override EndPointConfiguration Clone()
    {
      FtpEndPointConfiguration config;

      config = new FtpEndPointConfiguration
      {
        Connection = _connection?.Clone(),
        ProfileId = _profileId
      };

      return config;
    }

    #endregion Public Methods

    #region Protected Methods

    /// <inheritdoc />
    protected override void Read(string fileName, XmlNode reader)
    {
      XmlNode node;
      FtpConnectionProfile connection;

      base.Read(fileName, reader);

      // With no Connection element, Connection ends up null while _profileId keeps whatever value
      // it already had.
      connection = null;

      node = reader.SelectSingleNode(XmlNodeNames.Connection);
      if (node != null)
      {
        // The field is set directly, bypassing UpdateAssignment, so no change notification is
        // raised for ProfileId here.
        _profileId = node.AttributeAsGuid(XmlAttributeNames.ProfileId);
        connection = new FtpConnectionProfile();

        ((IXmlPersistance)connection).Read(fileName, node);
      }

      // Assigning through the property, not the field, unhooks the previous profile and hooks the
      // new one.
      this.Connection = connection;
    }

    /// <inheritdoc />
    protected override void Write(string fileName, XmlWriter writer)
    {
      base.Write(fileName, writer);

      // An empty id with a null profile writes nothing. A set id with a null profile writes an
      // element carrying only the attribute.
      if (_profileId != Guid.Empty || _connection != null)
      {
        writer.WriteStartElement(XmlNodeNames.Connection);

        if (_profileId != Guid.Empty)
        {
          writer.WriteAttributeString(XmlAttributeNames.ProfileId, _profileId);
        }

        ((IXmlPersistance)_connection)?.Write(fileName, writer);

        writer.WriteEndElement();
      }
    }

    #endregion Protected Methods

    #region Private Methods

    private void OnConnectionPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      // The inner property name is dropped; listeners only learn that Connection changed.
      this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(this.Connection)));
    }

    private void OnConnectionChanged(FtpConnectionProfile oldValue, FtpConnectionProfile newValue)
    {
      if (oldValue != null)
      {
        oldValue.PropertyChanged -= this.OnConnectionPropertyChanged;
      }

      if (newValue != null)
      {
        newValue.PropertyChanged += this.OnConnectionPropertyChanged;
      }
    }

    #endregion Private Methods
  }
}
