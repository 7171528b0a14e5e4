/*
 * For each selected profile, picks the source or destination endpoint set by the constructor,
 * replaces tokens in each of its locations and opens the result in Windows Explorer. Endpoints
 * without the Storage option are skipped with a warning. Only UNC paths and drive-rooted paths are
 * opened: an existing file is shown, an existing folder is opened, and otherwise the parent folder
 * is opened if it exists.
 */
using System;
using System.IO;
using Cyotek.ApplicationServices;
using Cyotek.CopyTools.ApplicationServices;
using Cyotek.Windows.Forms;
using Path = Cyotek.IO.Path;

namespace Cyotek.CopyTools.Commands
{
  public abstract class ViewFilesCommand : CopyToolsProfileCommand
  {
    #region Private Fields

    private readonly EndPoints _allowedEndPoint;

    #endregion

    #region Protected Constructors

    protected ViewFilesCommand(string name, EndPoints allowedEndPoint) : base(name)
    {
      _allowedEndPoint = allowedEndPoint;
    }

    #endregion

    #region Public Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);
      TokenServiceManager mgr = TokenReplacementServiceManager.CreateManager();

      foreach (Profile profile in this.Application.SelectedProfiles)
      {
        EndPointConfiguration configuration;

        // Any value other than Source selects the destination.
        if (_allowedEndPoint == EndPoints.Source)
        {
          configuration = profile.Source;
        }
        else
        {
          configuration = profile.Destination;
        }

        // Without the Storage flag, the profile gets a warning and its locations are not examined.
        if ((configuration.Definition.Options & EndPointDefinitionOptions.Storage) == 0)
        {
          MessageWindow.Warn(string.Format(e.ay(38552), profile.Name), e.ay(38731));
          continue;
        }

        foreach (string item in configuration.Locations)
        {
          string path = mgr.Replace(item, profile);

          // A length above two ensures indexes 1 and 2 exist. For example, "C:\x" passes as
          // drive-rooted, while "C:" and the relative "C:x" are not opened.
          if (path != null && path.Length > 2)
          {
            if (Path.IsUncPath(path) || (path[1] == ':' && (path[2] == System.IO.Path.DirectorySeparatorChar || path[2] == System.IO.Path.AltDirectorySeparatorChar)))
            {
              if (File.Exists(path))
              {
                WindowsExplorer.OpenFileInExplorer(path);
              }
              else if (Directory.Exists(path))
              {
                WindowsExplorer.OpenFolderInExplorer(path);
              }
              else
              {
                path = Path.GetDirectoryName(path);

                if (Directory.Exists(path))
                {
                  WindowsExplorer.OpenFolderInExplorer(path);
                }
              }
            }
          }
        }
      }
    }

    #endregion
  }
}
