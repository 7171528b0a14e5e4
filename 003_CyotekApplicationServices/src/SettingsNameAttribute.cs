using System;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// The name you assign here will be used when the ApplicationSettings class is initialised. Defining more than once is invalid and will raise an exception.
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false, Inherited = false)]
  public sealed class SettingsNameAttribute : Attribute
  {
    #region Fields

    private readonly string _name;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="SettingsNameAttribute" /> class.
    /// </summary>
    /// <param name="name">The name.</param>   
    public SettingsNameAttribute(string name)
    {
      // Stored as given; no null or empty check is made.
      _name = name;
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Gets the name of the settings.
    /// </summary>
    /// <value>
    /// The name of the settings.
    /// </value>
    public string SettingsName
    {
      get
      {
        return _name;
      }
    }

    #endregion Properties
  }
}
