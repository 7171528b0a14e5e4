using System;
using System.Collections.Generic;
using System.IO;

namespace Cyotek
{
  /// <summary>
  /// Contains tools to help process tokens.
  /// </summary>
  public static class TokenHelpers
  {
    #region Static Methods

    /// <summary>
    /// Adds fields for a file to a token collection.
    /// </summary>
    /// <param name="fields">The fields collection token is built from.</param>
    /// <param name="fullPath">The full path of the field to parse.</param>
    /// <remarks>
    /// <p>This method adds the following fields:</p>
    /// <list type="table">
    /// <item><term>{FilePath}</term> <description>Full path of the file.</description></item>
    /// <item><term>{FileDirectory}</term> <description>Directory part of the folder.</description></item>
    /// <item><term>{FileName}</term> <description>Full name part of the folder.</description></item>
    /// <item><term>{FileNameWithoutExtension}</term> <description>File name part of the folder without the extension.</description></item>
    /// <item><term>{FileExtension}</term> <description>Extension part of the filename, including the period.</description></item></list>
    /// </remarks>
    public static void AddFileFields(IDictionary<string, string> fields, string fullPath)
    {
      TokenHelpers.AddFileFields(fields, fullPath, null);
    }

    /// <summary>
    /// Adds fields for a file to a token collection.
    /// </summary>
    /// <param name="fields">The fields collection token is built from.</param>
    /// <param name="fullPath">The full path of the field to parse.</param>
    /// <param name="prefix">The prefix to prepend onto the field name, used when there are multiple calls to this method</param>
    /// <remarks>
    /// <p>This method adds the following fields:</p>
    /// <list type="table">
    /// <item><term>{FilePath}</term> <description>Full path of the file.</description></item>
    /// <item><term>{FileDirectory}</term> <description>Directory part of the folder.</description></item>
    /// <item><term>{FileName}</term> <description>Full name part of the folder.</description></item>
    /// <item><term>{FileNameWithoutExtension}</term> <description>File name part of the folder without the extension.</description></item>
    /// <item><term>{FileExtension}</term> <description>Extension part of the filename, including the period.</description></item></list>
    /// </remarks>
    public static void AddFileFields(IDictionary<string, string> fields, string fullPath, string prefix)
    {
      // Missing parts, such as the extension of a path that has none, follow the Path methods. A
      // null or empty path gives empty strings for every field.
      string directory;
      string filename;
      string filenameWithoutExtension;
      string fileExtension;

      if (!String.IsNullOrEmpty(fullPath))
      {
        directory = Path.GetDirectoryName(fullPath);
        filename = Path.GetFileName(fullPath);
        filenameWithoutExtension = Path.GetFileNameWithoutExtension(fullPath);
        fileExtension = Path.GetExtension(fullPath);
      }
      else
      {
        directory = String.Empty;
        filename = String.Empty;
        filenameWithoutExtension = String.Empty;
        fileExtension = String.Empty;
      }

      // IDictionary.Add throws if a key already exists. Calling this twice on the same dictionary
      // therefore needs a different prefix each time. A null prefix adds no prefix.
      fields.Add(prefix + "FilePath", fullPath ?? String.Empty);
      fields.Add(prefix + "FileDirectory", directory);
      fields.Add(prefix + "FileName", filename);
      fields.Add(prefix + "FileNameWithoutExtension", filenameWithoutExtension);
      fields.Add(prefix + "FileExtension", fileExtension);
    }

    /// <summary>
    /// Adds fields for a folder to a token collection.
    /// </summary>
    /// <param name="fields">The fields collection token is built from.</param>
    /// <param name="fullPath">The full path of the field to parse.</param>
    /// <remarks>
    /// <p>This method adds the following fields:</p>
    /// <list type="table">
    /// <item><term>{FolderPath}</term> <description>Full path of the folder.</description></item></list>
    /// </remarks>
    public static void AddFolderFields(IDictionary<string, string> fields, string fullPath)
    {
      TokenHelpers.AddFolderFields(fields, fullPath, null);
    }

    /// <summary>
    /// Adds fields for a folder to a token collection.
    /// </summary>
    /// <param name="fields">The fields collection token is built from.</param>
    /// <param name="fullPath">The full path of the field to parse.</param>
    /// <param name="prefix">The prefix to prepend onto the field name, used when there are multiple calls to this method</param>
    /// <remarks>
    /// <p>This method adds the following fields:</p>
    /// <list type="table">
    /// <item><term>{FolderPath}</term> <description>Full path of the folder.</description></item></list>
    /// </remarks>
    public static void AddFolderFields(IDictionary<string, string> fields, string fullPath, string prefix)
    {
      // Trailing separators are removed so that the folder path joins the same way whether or not
      // it ended in a slash. Null becomes an empty string below.
      if (!String.IsNullOrEmpty(fullPath))
        fullPath = fullPath.TrimEndingDirectorySeparatorCharacters();

      // This throws on a duplicate key, just like the file fields.
      fields.Add(prefix + "FolderPath", fullPath ?? String.Empty);
    }

    #endregion
  }
}
