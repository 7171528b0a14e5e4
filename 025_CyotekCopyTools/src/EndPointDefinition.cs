using System;
using System.Drawing;

namespace Cyotek.CopyTools
{
  /// <summary>
  /// Provides the definition of an endpoint type.
  /// </summary>
  public abstract class EndPointDefinition
  {
    #region Fields

    /// <summary>
    /// Matched case-insensitively by EndPointManager.CreateConfiguration to pick the definition
    /// that creates a configuration.
    /// </summary>
    private string _configName;

    private string _description;

    private EndPoints _endPoints;

    private Image _largeImage;

    private string _name;

    private EndPointDefinitionOptions _options;

    private Image _smallImage;

    #endregion Fields

    #region Constructors

    protected EndPointDefinition()
    {
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Gets the name of the definition config.
    /// </summary>
    /// <value>The name of the definition config.</value>
    public string ConfigName
    {
      get => _configName;
      protected set => _configName = value;
    }

    /// <summary>
    /// Gets the description.
    /// </summary>
    /// <value>The description.</value>
    public string Description
    {
      get => _description;
      protected set => _description = value;
    }

    /// <summary>
    /// Gets the end points the definition supports.
    /// </summary>
    /// <value>One or more members of the <see cref="EndPoints" /> enumeration.</value>
    public EndPoints EndPoints
    {
      get => _endPoints;
      protected set => _endPoints = value;
    }

    /// <summary>
    /// Gets or sets the large image.
    /// </summary>
    /// <value>The large image.</value>
    public Image LargeImage
    {
      get => _largeImage;
      // Unlike the other properties this setter is public, so the large image can be replaced from
      // outside the definition.
      set => _largeImage = value;
    }

    /// <summary>
    /// Gets the name.
    /// </summary>
    /// <value>The name.</value>
    public string Name
    {
      get => _name;
      protected set => _name = value;
    }

    /// <summary>
    /// Gets the options.
    /// </summary>
    /// <value>The options.</value>
    public EndPointDefinitionOptions Options
    {
      get => _options;
      protected set => _options = value;
    }

    /// <summary>
    /// Gets or sets the small image.
    /// </summary>
    /// <value>The small image.</value>
    public Image SmallImage
    {
      get => _smallImage;
      protected set => _smallImage = value;
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Creates a new configuration.
    /// </summary>
    /// <returns>An instance of <see cref="EndPointConfiguration" />.</returns>
    public abstract EndPointConfiguration CreateEndPointConfiguration();

    /// <summary>
    /// Creates a new instance of the filesystem for this configuration.
    /// </summary>
    /// <param name="configuration">The configuration.</param>
    /// <returns>An instance of <see cref="IFileSystem" />.</returns>
    public abstract IFileSystem CreateFileSystem(EndPointConfiguration configuration);

    /// <summary>
    /// Returns the actual locations, which may be different from the configured values.
    /// </summary>
    /// <param name="config">The config.</param>
    /// <returns>The actual locations.</returns>
    public virtual string[] GetLocations(EndPointConfiguration config)
    {
      // Returns a new array, so changing it does not alter the configuration.
      return config.Locations.ToArray();
    }

    /// <summary>
    /// Gets the type of a control which can be used to manage the configuration.
    /// </summary>
    /// <param name="endPoint">The end point.</param>
    /// <returns>A type representing an instance of a control which can edit the configuration</returns>
    public abstract Type GetEditorType(EndPoints endPoint);

    #endregion Methods
  }
}
