using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;

namespace Cyotek
{
  /// <summary>
  /// Defines the require elements of an option page
  /// </summary>
  /// <seealso cref="IDirty" />
  public interface IOptionPage : IDirty
  {
    #region Properties

    /// <summary>
    /// Gets the name of the option page.
    /// </summary>
    /// <value>The name.</value>
    string Name { get; }

    /// <summary>
    /// Gets or sets the settings object.
    /// </summary>
    /// <value>The settings object.</value>
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "Has to work this way")]
    object SettingsObject { get; set; }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Initializes the specified service container.
    /// </summary>
    /// <param name="serviceContainer">The service container.</param>
    /// <param name="tag">The tag.</param>
    void Initialize(ServiceContainer serviceContainer, object tag);

    /// <summary>
    /// Reads the settings.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA2204:LiteralsShouldBeSpelledCorrectly", MessageId = "settings", Justification = "Intentional")]
    void ReadSettings();

    /// <summary>
    /// Validates the settings.
    /// </summary>
    /// <returns>true if the settings are ok, false otherwise</returns>
    [SuppressMessage("Microsoft.Naming", "CA2204:LiteralsShouldBeSpelledCorrectly", MessageId = "settings", Justification = "Intentional")]
    bool ValidateSettings();

    /// <summary>
    /// Writes the settings.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA2204:LiteralsShouldBeSpelledCorrectly", MessageId = "settings", Justification = "Intentional")]
    void WriteSettings();

    #endregion Methods
  }
}
