using System.IO;

namespace Cyotek.CopyTools
{
  /// <summary>
  /// Class DefaultLogService. This class cannot be inherited.
  /// </summary>
  /// <seealso cref="Cyotek.CopyTools.LogService" />
  public sealed class DefaultLogService : LogService
  {
    #region Methods

    /// <summary>
    /// Gets the log file for the specified profile.
    /// </summary>
    /// <param name="profile">The profile.</param>
    /// <param name="settings">The settings to use when performing the operation.</param>
    /// <returns>An instance of <see cref="ILog" /> which can write to the log of the specified profile.</returns>
    public override ILog GetLog(Profile profile, ICopyToolsAppSettings settings)
    {
      ILog result = null;
      bool clearLog;
      int maxLogSize;

      // Without settings the log is neither cleared nor size limited, and GetLogFileName returns
      // null, so the result stays null.
      if (settings != null)
      {
        clearLog = settings.ClearLogAtStartup;
        maxLogSize = settings.MaxLogSize;
      }
      else
      {
        clearLog = false;
        maxLogSize = 0;
      }

      string logFileName = GetLogFileName(profile, settings);

      if (!string.IsNullOrEmpty(logFileName))
      {
        result = new Cyotek.CopyTools.LogProviders.TextFileLog
                 {
                   FileName = logFileName
                 };

        // MaxLogSize is in kilobytes: a value of 512 recycles a log larger than 524288 bytes. Zero
        // or less disables the size check, while ClearLogAtStartup recycles regardless of size.
        if (clearLog || File.Exists(result.FileName) && maxLogSize > 0 && new FileInfo(result.FileName).Length > maxLogSize * 1024)
        {
          result.Recycle();
        }
      }

      return result;
    }

    /// <summary>
    /// Gets the name of the log file that should be used for the specified profile.
    /// </summary>
    /// <param name="profile">The profile.</param>
    /// <param name="settings">The settings to use when performing the operation.</param>
    /// <returns>The name of the log file.</returns>
    public override string GetLogFileName(Profile profile, ICopyToolsAppSettings settings)
    {
      string result;

      if (settings != null)
      {
        string folder;

        folder = settings.LogPath;

        // An empty LogPath falls back to DefaultLogPath, and the folder is created here so the log
        // can be written.
        if (string.IsNullOrEmpty(folder))
        {
          folder = settings.DefaultLogPath;
        }

        if (!Directory.Exists(folder))
        {
          Directory.CreateDirectory(folder);
        }

        string fileName;

        // Profiles with UseCustomLog get their own file named from the profile, for example
        // "Backup.log"; all others share CommonLogFileName.
        if ((profile.CopyFlags & CopyFlags.UseCustomLog) != 0)
        {
          fileName = Cyotek.IO.Path.GetSafeName(profile.Name);

          // GetSafeName can return null, in which case the default profile name keeps the file
          // name valid.
          if (fileName == null)
          {
            fileName = Strings.DefaultProfileName;
          }

          fileName = fileName + ".log";
        }
        else
        {
          fileName = settings.CommonLogFileName;
        }

        result = Path.Combine(folder, fileName);
      }
      else
      {
        result = null;
      }

      return result;
    }

    #endregion Methods
  }
}
