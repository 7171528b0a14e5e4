/*
 * Extension methods that add image files or whole folders to a project and that check a loaded
 * project's images and effects. Each operation collects failures in a dictionary keyed by file
 * name, folder or effect id. After the work is done it shows all failures together in a single
 * OpenErrorsDialog. The remaining methods open modal properties dialogs owned by the application's
 * main form.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.Drawing;
using Cyotek.Spriter.ApplicationServices;

namespace Cyotek.Spriter.Ui
{
  public static class ProjectHelpers
  {
    #region Methods

    public static void AddImages(this SpriterProject project, System.Collections.Generic.IEnumerable<string> fileNames)
    {
      IApplication application;
      Dictionary<string, Exception> errors;

      application = ServiceManager.Current.Application;
      errors = new Dictionary<string, Exception>();

      // Additions happen while the project's updates are locked. Disposing the returned object
      // ends the lock before any error dialog appears.
      using (Cyotek.IDeferredObservable defer = project.LockUpdates())
      {
        foreach (string fileName in fileNames)
        {
          application.StatusText = string.Format(q.ui(29814), System.IO.Path.GetFileName(fileName));

          // Folders are expanded by ProcessAddFolder, which skips the duplicate and image-validity
          // checks applied to single files.
          if (Cyotek.IO.Path.IsFolder(fileName))
          {
            ProcessAddFolder(project, fileName, errors);
          }
          else if (!project.Images.ContainsKey(fileName))
          {
            try
            {
              // An invalid image is thrown and caught here so that it is recorded the same way as
              // a failure inside Images.Add.
              if (FreeImage.IsValidImage(fileName))
              {
                project.Images.Add(fileName);
              }
              else
              {
                throw new InvalidOperationException(q.ui(29775));
              }
            }
            catch (Exception ex)
            {
              errors.Add(fileName, ex);
            }
          }
          else
          {
            // A file already in the project is reported as an error rather than being skipped
            // silently.
            errors.Add(fileName, new ArgumentException(q.ui(29794)));
          }
        }

        application.StatusText = string.Empty;
      }

      if (errors.Any())
      {
        using (OpenErrorsDialog dialog = new OpenErrorsDialog(errors, false))
        {
          dialog.ShowDialog(application.MainForm);
        }
      }
    }

    /// <summary>
    /// Returns true if any problem was found, and only after the user has closed the dialog. A
    /// missing file is reported as missing without also running the validity check. Only effects
    /// with a null Definition turn on the save warning. For example, one missing image alone gives
    /// a dialog without the banner and a result of true.
    /// </summary>
    public static bool CheckForErrors(this SpriterProject project)
    {
      Dictionary<string, Exception> errors;
      bool controlSave;
      IApplication application;

      application = ServiceManager.Current.Application;
      errors = new Dictionary<string, Exception>();
      controlSave = false;

      foreach (SpriteImage image in project.Images)
      {
        if (!File.Exists(image.FileName))
        {
          errors.Add(image.FileName, new FileNotFoundException(q.ui(30524), image.FileName));
        }
        else if (!FreeImage.IsValidImage(image.FileName))
        {
          errors.Add(image.FileName, new Exception(q.ui(30487)));
        }
      }

      // Effects have no file name, so each one is keyed by its Id string.
      foreach (Effect effect in project.Effects.Where(e => e.Definition == null))
      {
        errors.Add(effect.Id.ToString(), new KeyNotFoundException(string.Format(q.ui(30586), effect.DefinitionName)));
        controlSave = true;
      }

      if (errors.Any())
      {
        using (OpenErrorsDialog dialog = new OpenErrorsDialog(errors, controlSave))
        {
          dialog.ShowDialog(application.MainForm);
        }
      }

      return errors.Any();
    }

    public static DialogResult ShowAddEffectDialog(this SpriterProject project)
    {
      // Passes null so the dialog opens without a preselected effect definition.
      return project.ShowAddEffectDialog(null);
    }

    public static DialogResult ShowAddEffectDialog(this SpriterProject project, IEffectDefinition defaultEffect)
    {
      using (EffectPropertiesDialog dialog = new EffectPropertiesDialog(project, defaultEffect))
      {
        return dialog.ShowDialog(ServiceManager.Current.Application.MainForm);
      }
    }

    public static DialogResult ShowPropertiesDialog(this SpriteImage image, SpriterProject project)
    {
      using (SpriteImagePropertiesDialog dialog = new SpriteImagePropertiesDialog(project, image))
      {
        return dialog.ShowDialog(ServiceManager.Current.Application.MainForm);
      }
    }

    public static DialogResult ShowPropertiesDialog(this Effect effect)
    {
      // The cast to ISpriterApplication is needed to reach the current project for the dialog.
      using (EffectPropertiesDialog dialog = new EffectPropertiesDialog(((ISpriterApplication)ServiceManager.Current.Application).Project, effect))
      {
        return dialog.ShowDialog(ServiceManager.Current.Application.MainForm);
      }
    }

    private static void ProcessAddFolder(SpriterProject project, string folder, Dictionary<string, Exception> errors)
    {
      string[] files;
      int index;

      IApplication application;

      application = ServiceManager.Current.Application;

      try
      {
        // Searches subfolders as well, matching the ImageMasks from the settings. If enumeration
        // fails, the folder itself is recorded as the error and no files are added.
        files = Cyotek.IO.Directory.GetFiles(folder, ((SpriterAppSettings)application.Settings).ImageMasks, SearchOption.AllDirectories).ToArray();
      }
      catch (Exception ex)
      {
        files = new string[0];
        errors.Add(folder, ex);
      }

      for (index = 0; index < files.Length; index++)
      {
        string fileName;

        fileName = files[index];

        // A failure on one file is recorded and the loop carries on with the rest.
        try
        {
          application.StatusText = string.Format(q.ui(30425), System.IO.Path.GetFileName(fileName));

          project.Images.Add(fileName);
        }
        catch (Exception ex)
        {
          errors.Add(fileName, ex);
        }
      }
    }

    #endregion
  }
}
