using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Xml;
using Cyotek.Collections;
using Cyotek.Xml;

namespace Cyotek.CopyTools
{
  /// <summary>
  /// Base for the settings of one endpoint, holding its locations and reading and writing them as
  /// XML.
  /// </summary>
  public abstract class EndPointConfiguration : PropertyNotificationObject, ICloneable, IXmlPersistance
  {
    #region Fields

    private LocationCollection _locations;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="EndPointConfiguration"/> class.
    /// </summary>
    protected EndPointConfiguration()
    {
      _locations = new LocationCollection();
      // Any change to the location list raises a property change named "Source" so bound views
      // refresh.
      _locations.CollectionChanged += new EventHandler<ObservableCollectionChangedEventArgs<string>>(Locations_CollectionChanged);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="EndPointConfiguration"/> class.
    /// </summary>
    /// <param name="location">The location.</param>
    protected EndPointConfiguration(string location)
      : this(new[] { location })
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="EndPointConfiguration"/> class.
    /// </summary>
    /// <param name="locations">The locations.</param>
    protected EndPointConfiguration(IEnumerable<string> locations)
      : this()
    {
      // Both extra constructors route through the parameterless one so the change handler is
      // attached before locations are added.
      _locations.AddRange(locations);
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Gets the configuration definition.
    /// </summary>
    /// <value>The definition.</value>
    public abstract EndPointDefinition Definition { get; }

    /// <summary>
    /// Gets or sets the list of locations that should be synchronized.
    /// </summary>
    /// <value>The locations to synchronize.</value>
    [Category("")]
    [DefaultValue("")]
    public LocationCollection Locations
    {
      get => _locations;
      // Replacing the collection moves the change handler from the old list to the new one through
      // OnLocationsChanged.
      set => UpdateAssignment(ref _locations, value, nameof(this.Locations), this.OnLocationsChanged);
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Creates a deep clone of this instance
    /// </summary>
    /// <returns>A deep clone of this instance.</returns>
    public abstract EndPointConfiguration Clone();

    void IXmlPersistance.Read(string fileName, XmlNode reader)
    {
      this.Read(fileName, reader);
    }

    /// <summary>
    /// Reads the specified XML node.
    /// </summary>
    /// <param name="fileName">The file name.</param>
    /// <param name="reader">The XML reader.</param>
    protected virtual void Read(string fileName, XmlNode reader)
    {
      XmlNode locationsNode;

      locationsNode = reader.SelectSingleNode("locations");

      // A missing locations element leaves the current list untouched; a present but empty one
      // replaces it with an empty list.
      if (locationsNode != null)
      {
        LocationCollection locations;

        locations = new LocationCollection();

        foreach (XmlNode locationNode in locationsNode.SelectNodes("location"))
        {
          locations.Add(locationNode.InnerText);
        }

        // Assigning through the property rather than the field rewires the change handler.
        this.Locations = locations;
      }
    }

    /// <summary>
    /// Writes the current configuration from this instance to the specified XML element.
    /// </summary>
    /// <param name="fileName">The file name.</param>
    /// <param name="writer">The XML element to which the profile should be written.</param>
    protected virtual void Write(string fileName, XmlWriter writer)
    {
      // Nothing is written for a null or empty list, which Read treats as leaving locations
      // unchanged.
      if (_locations != null && _locations.Count != 0)
      {
        writer.WriteStartElement("locations");

        foreach (string location in _locations)
        {
          writer.WriteElementString("location", location);
        }

        writer.WriteEndElement();
      }
    }

    void IXmlPersistance.Write(string fileName, XmlWriter writer)
    {
      this.Write(fileName, writer);
    }

    private void Locations_CollectionChanged(object sender, ObservableCollectionChangedEventArgs<string> e)
    {
      this.OnPropertyChanged("Source");
    }

    object ICloneable.Clone()
    {
      return this.Clone();
    }

    private void OnLocationsChanged(LocationCollection oldValue, LocationCollection newValue)
    {
      if (oldValue != null)
      {
        oldValue.CollectionChanged -= new EventHandler<ObservableCollectionChangedEventArgs<string>>(Locations_CollectionChanged);
      }

      if (newValue != null)
      {
        newValue.CollectionChanged += new EventHandler<ObservableCollectionChangedEventArgs<string>>(Locations_CollectionChanged);
      }
    }

    #endregion Methods
  }
}
