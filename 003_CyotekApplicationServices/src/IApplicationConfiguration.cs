/*
 * Gathers the application's registries for commands, documents, extensions, file types and windows
 * in one interface. It also holds an options tree and the folder paths used for shared data,
 * samples, templates and user data.
 */
namespace Cyotek.ApplicationServices
{
  public interface IApplicationConfiguration
  {
    #region  Interfaces

    ICommandRegistry CommandRegistry { get; }

    IDocumentRegistry DocumentRegistry { get; }

    IExtensionRegistry ExtensionRegistry { get; }

    IFileTypeRegistry FileTypeRegistry { get; }

    /// <summary>
    /// Options is an IPropertyCategory, so the options form a tree of categories, groups and
    /// properties rather than a flat list.
    /// </summary>
    IPropertyCategory Options { get; }

    IWindowRegistry WindowRegistry { get; }

    #endregion

    #region  Properties

    string CommonDataPath { get; set; }

    string SamplesPath { get; set; }

    string TemplatesPath { get; set; }

    string UserDataPath { get; set; }

    #endregion

    #region  Methods

    string GetUserDataFileName(string baseName);

    string GetUserDataFileName(string appName, string baseName);

    #endregion
  }
}
