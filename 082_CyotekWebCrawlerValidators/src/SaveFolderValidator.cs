/*
 * Checks a project's save folder in stages: that a base folder can be resolved, that the path
 * passes the long-path and validity checks, that the directory exists, and that it is empty unless
 * the project empties it before crawling. The last two failures are repairable, and the result's
 * State tells ApplyFixes which one to handle. Creating the missing directory fixes the first.
 * Fixing the second only sets an instance flag so later Validate calls on the same instance skip
 * the emptiness check, so the same validator object must be kept between fixing and revalidating.
 */
using System;
using System.IO;
using System.Linq;

namespace Cyotek.Web.Crawler.Validators
{
  public sealed class SaveFolderValidator : IProjectValidator
  {
    #region Instance Fields

    /// <summary>
    /// Set by the STATE_NO_RECRAWL repair and never cleared, so it lasts for this validator's
    /// lifetime.
    /// </summary>
    private bool _directoryCreated;

    #endregion

    #region IProjectValidator Members

    public bool ApplyFixes(ValidatorResult validationError, WebCrawlerProject project)
    {
      bool result;

      // Dispatches on the State code written by Validate; any other state, including the initial
      // one, reports that no repair was made.
      switch (validationError.State)
      {
        case STATE_PATH:
          result = this.TryFixPath(project);
          break;
        case STATE_NO_RECRAWL:
          this._directoryCreated = true;
          result = true;
          break;
        default:
          result = false;
          break;
      }

      return result;
    }

    public ValidatorResult Validate(WebCrawlerProject project)
    {
      bool error;
      RepairMode repair;
      string errorMessage;
      string instructions;
      int state;
      string folder;

      error = false;
      repair = RepairMode.None;
      errorMessage = null;
      instructions = null;
      state = VALIDATE_STATE_INITIAL;

      try
      {
        folder = project.GetBaseFolder();
      }
      catch (Exception ex)
      {
        folder = null;
        errorMessage = ex.Message;
        error = true;
      }

      // Raised only when GetBaseFolder returned empty without throwing, so a thrown message is not
      // overwritten.
      if (string.IsNullOrEmpty(errorMessage) && string.IsNullOrEmpty(folder))
      {
        errorMessage = Resources.Validation_NoSaveFolder;
        error = true;
      }

      if (!error)
      {
        // The long-path check runs before the validity check, so a path caught here gets the
        // message that includes its length.
        if (IO.Path.IsLongPath(folder))
        {
          errorMessage = Resources.Validation_NoSaveFolder;
          instructions = string.Format(Resources.Validation_SaveFolderPathTooLongVerbose, folder, folder.Length, 248);
          error = true;
        }
        else if (!IO.Path.IsValidFullPath(folder))
        {
          errorMessage = Resources.Validation_NoSaveFolder;
          instructions = string.Format(Resources.Validation_SaveFolderPathTooLongVerboseInstructions, folder);
          error = true;
        }
      }

      if (!error)
      {
        if (!Directory.Exists(folder))
        {
          errorMessage = string.Format(Resources.Validation_SaveFolderDoesNotExist, folder);
          instructions = Resources.Validation_SaveFolderCreatedInstructions;
          repair = RepairMode.Required;
          state = STATE_PATH;
          error = true;
        }
        else if (!this._directoryCreated && !project.EmptySaveFolderBeforeCrawl && HasFiles(folder))
        {
          errorMessage = string.Format(Resources.Validation_SaveFolderNotEmpty, folder);
          instructions = Resources.Validation_SaveFolderNotEmptyInstructions;
          repair = RepairMode.Required;
          state = STATE_NO_RECRAWL;
          error = true;
        }
      }

      return new ValidatorResult
      {
        Success = !error,
        RepairMode = repair,
        ErrorText = errorMessage,
        ErrorInstructionText = instructions,
        State = state
      };
    }

    #endregion

    #region Private Members

    /// <summary>
    /// True when the folder exists and holds at least one file or subdirectory; subdirectories are
    /// enumerated only when there are no files.
    /// </summary>
    private static bool HasFiles(string folder)
    {
      bool result;

      result = Directory.Exists(folder);

      if (result)
      {
        if (Directory.EnumerateFiles(folder).Any())
        {
          result = true;
        }
        else
        {
          result = Directory.EnumerateDirectories(folder).Any();
        }
      }

      return result;
    }

    private bool TryFixPath(WebCrawlerProject project)
    {
      // Creates every missing level of the path; exceptions from resolving or creating the folder
      // propagate to the caller instead of returning false.
      Directory.CreateDirectory(project.GetBaseFolder());

      return true;
    }

    /// <summary>
    /// State codes stored in ValidatorResult.State; 0 marks a result that needs no repair.
    /// </summary>
    private const int VALIDATE_STATE_INITIAL = 0;

    private const int STATE_PATH = 1;

    private const int STATE_NO_RECRAWL = 2;

    #endregion
  }
}
