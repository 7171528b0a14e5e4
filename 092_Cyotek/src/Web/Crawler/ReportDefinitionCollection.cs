/*
 * Collects report definitions read from folders of .rpt files. The shared and user folders are
 * each a "reports" subfolder of the matching ApplicationEnvironment settings folder. LoadShared
 * and LoadUser skip a folder that does not exist, while Load throws for one.
 */
using System;
using System.IO;
using Cyotek.Collections;
using Cyotek.Data.Nbt;

namespace Cyotek.Web.Crawler
{
  public class ReportDefinitionCollection : ObservableCollection<ReportDefinition>
  {
    #region Static Fields

    private static string _sharedReportPath;

    private static string _userReportPath;

    #endregion

    #region Public Properties

    /// <summary>
    /// The path is built on first access and kept in the static field, so later reads return that
    /// cached value.
    /// </summary>
    public static string SharedReportPath
    {
      get
      {
        string path;

        path = _sharedReportPath;

        if (path == null)
        {
          path = Path.Combine(ApplicationEnvironment.CommonSettingsFolder, "reports");
          _sharedReportPath = path;
        }

        return path;
      }
    }

    public static string UserReportPath
    {
      get
      {
        string path;

        path = _userReportPath;

        if (path == null)
        {
          path = Path.Combine(ApplicationEnvironment.UserSettingsFolder, "reports");
          _userReportPath = path;
        }

        return path;
      }
    }

    #endregion

    #region Public Methods

    public void Load(string path)
    {
      if (string.IsNullOrEmpty(path))
      {
        throw new ArgumentNullException(nameof(path));
      }

      if (!Directory.Exists(path))
      {
        // Callers that may point at a missing folder should use LoadShared or LoadUser, which
        // check for the folder first.
        throw new DirectoryNotFoundException();
      }

      string[] files;

      files = Directory.GetFiles(path, "*.rpt");

      for (int i = 0; i < files.Length; i++)
      {
        string file;

        file = files[i];

        // A .rpt file that is not an NBT document is skipped without error.
        if (NbtDocument.IsNbtDocument(file))
        {
          ReportDefinition definition;

          definition = new ReportDefinition();
          // If one file fails to load, the exception ends the loop, and definitions already added
          // stay in the collection.
          definition.Load(file);

          // Items are appended without clearing or de-duplicating, so calling LoadShared and then
          // LoadUser merges both folders.
          this.Add(definition);
        }
      }
    }

    public void LoadShared()
    {
      string path;

      path = SharedReportPath;

      if (Directory.Exists(path))
      {
        this.Load(path);
      }
    }

    public void LoadUser()
    {
      string path;

      path = UserReportPath;

      if (Directory.Exists(path))
      {
        this.Load(path);
      }
    }

    #endregion
  }
}
