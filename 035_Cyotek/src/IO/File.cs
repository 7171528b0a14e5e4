using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Permissions;
using Microsoft.Win32.SafeHandles;
using Cyotek.Win32;

namespace Cyotek.IO
{
  /// <summary>
  /// Static helpers for Win32 file operations that the framework's own File class lacks: numbered
  /// backups, NTFS compression, copy and move with progress and cancelling, and replace with
  /// retries.
  /// </summary>
  public static class File
  {
    public const int DefaultMaximumBackups = 9;

    private const MoveFileOptions _defaultMoveOptions = MoveFileOptions.Simulate | MoveFileOptions.WaitForFlush;

    private const short COMPRESS_ENABLE = 1;

    private const short COMPRESS_DISABLE = 0;

    private const int FSCTL_SET_COMPRESSION = 0x9C040;

    public delegate CopyFileCallbackAction CopyFileCallback(FileInfo source, FileInfo destination, object state, long totalFileSize, long totalBytesTransferred);

    public static string BackupFile(string fileName)
    {
      return BackupFile(fileName, false);
    }

    public static string BackupFile(string fileName, bool keepExtension)
    {
      return BackupFile(fileName, DefaultMaximumBackups, keepExtension);
    }

    public static string BackupFile(string fileName, int max)
    {
      return BackupFile(fileName, max, false);
    }

    public static string BackupFile(string fileName, int max, bool keepExtension)
    {
      return BackupFile(fileName, max, fileName, keepExtension);
    }

    public static string BackupFile(string fileName, int max, string baseBackupFileName)
    {
      return BackupFile(fileName, max, baseBackupFileName, false);
    }

    /// <summary>
    /// Rotates numbered backups so that slot 1 always holds the newest copy of fileName. It returns
    /// the slot 1 name, or null without touching anything when fileName does not exist.
    /// </summary>
    public static string BackupFile(string fileName, int max, string baseBackupFileName, bool keepExtension)
    {
      string result;

      if (System.IO.File.Exists(fileName))
      {
        int lastBackup;
        string backup;

        // Only the unbroken run of backups starting at slot 1 is shifted. A file sitting beyond
        // the first gap is left as it is and may be overwritten.
        lastBackup = GetLastBackupIndex(fileName, max, baseBackupFileName, keepExtension);

        // The loop shifts from the highest slot down, so each file is copied onward before its own
        // slot is overwritten. If backups 1 and 2 exist, it copies 2 to 3, then 1 to 2, and then
        // fileName to 1.
        for (int i = lastBackup - 1; i >= 0; i--)
        {
          string current;
          string target;

          current = GetBackupFileName(baseBackupFileName, i + 1, keepExtension);
          target = GetBackupFileName(baseBackupFileName, i + 2, keepExtension);
          // Copies are used instead of moves, so a failure partway through leaves every earlier
          // slot still holding a file. Overwrite is needed because the target slot is usually
          // occupied.
          System.IO.File.Copy(current, target, true);
        }

        backup = GetBackupFileName(baseBackupFileName, 1, keepExtension);
        System.IO.File.Copy(fileName, backup, true);

        result = backup;
      }
      else
      {
        result = null;
      }

      return result;
    }

    /// <summary>
    /// Enables the compression of a file provided it is contained within an NTFS volume.
    /// </summary>
    /// <remarks>Can also be performed as <code>new FileInfo(source).Attributes |= FileAttributes.Compressed</code>.</remarks>
    public static void Compress(SafeFileHandle handle)
    {
      SetCompressionStatus(handle, COMPRESS_ENABLE);
    }

    /// <summary>
    /// Enables the compression of a file provided it is contained within an NTFS volume.
    /// </summary>
    public static void Compress(string fileName)
    {
      // The file is opened for read and write with no sharing because the compression control code
      // needs a handle with write access. The using block closes the handle as soon as the state
      // has changed.
      using (FileStream destinationFile = System.IO.File.Open(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
      {
        Compress(destinationFile.SafeFileHandle);
      }
    }

    /// <summary>
    /// Copies a file.
    /// </summary>
    /// <param name="source">The source file to be copied.</param>
    /// <param name="destination">The destination file path.</param>
    /// <remarks>
    /// The destination will be overwritten if it already exists.
    /// </remarks>
    public static void Copy(string source, string destination)
    {
      Copy(new FileInfo(source), new FileInfo(destination));
    }

    /// <summary>
    /// Copies a file.
    /// </summary>
    /// <param name="source">The source file to be copied.</param>
    /// <param name="destination">The destination file path.</param>
    /// <param name="overwrite"><c>true</c> to overwrite the destination file if it already exists; otherwise <c>false</c>.</param>
    public static void Copy(string source, string destination, bool overwrite)
    {
      Copy(new FileInfo(source), new FileInfo(destination), overwrite);
    }

    /// <summary>
    /// Copies a file.
    /// </summary>
    /// <param name="source">The source file to be copied.</param>
    /// <param name="destination">The destination file path.</param>
    /// <remarks>
    /// The destination will be overwritten if it already exists.
    /// </remarks>
    public static void Copy(FileInfo source, FileInfo destination)
    {
      Copy(source, destination, CopyFileOptions.None);
    }

    /// <summary>
    /// Copies a file.
    /// </summary>
    /// <param name="source">The source file to be copied.</param>
    /// <param name="destination">The destination file path.</param>
    /// <param name="options">An enumeration indicating how the file should be copied.</param>
    public static void Copy(FileInfo source, FileInfo destination, CopyFileOptions options)
    {
      Copy(source, destination, options, null);
    }

    /// <summary>
    /// Copies a file.
    /// </summary>
    /// <param name="source">The source file to be copied.</param>
    /// <param name="destination">The destination file path.</param>
    /// <param name="options">An enumeration indicating how the file should be copied.</param>
    public static void Copy(string source, string destination, CopyFileOptions options)
    {
      Copy(new FileInfo(source), new FileInfo(destination), options);
    }

    /// <summary>
    /// Copies a file.
    /// </summary>
    /// <param name="source">The source file to be copied.</param>
    /// <param name="destination">The destination file path.</param>
    /// <param name="overwrite"><c>true</c> to overwrite the destination file if it already exists; otherwise <c>false</c>.</param>s
    public static void Copy(FileInfo source, FileInfo destination, bool overwrite)
    {
      Copy(source, destination, overwrite ? CopyFileOptions.None : CopyFileOptions.FailIfExists);
    }

    /// <summary>
    /// Copies a file.
    /// </summary>
    /// <param name="source">The source file to be copied.</param>
    /// <param name="destination">The destination file path.</param>
    /// <param name="options">An enumeration indicating how the file should be copied.</param>
    /// <param name="callback">A callback function which will be called each time more data has been copied.</param>
    public static void Copy(FileInfo source, FileInfo destination, CopyFileOptions options, CopyFileCallback callback)
    {
      Copy(source, destination, options, callback, null);
    }

    /// <summary>
    /// Copies a file.
    /// </summary>
    /// <param name="source">The source file to be copied.</param>
    /// <param name="destination">The destination file path.</param>
    /// <param name="callback">A callback function which will be called each time more data has been copied.</param>
    public static void Copy(FileInfo source, FileInfo destination, CopyFileCallback callback)
    {
      Copy(source, destination, CopyFileOptions.None, callback, null);
    }

    /// <summary>
    /// Copies a file.
    /// </summary>
    /// <param name="source">The source file to be copied.</param>
    /// <param name="destination">The destination file path.</param>
    /// <param name="callback">A callback function which will be called each time more data has been copied.</param>
    public static void Copy(string source, string destination, CopyFileCallback callback)
    {
      Copy(new FileInfo(source), new FileInfo(destination), CopyFileOptions.None, callback, null);
    }

    /// <summary>
    /// Copies a file.
    /// </summary>
    /// <param name="source">The source file to be copied.</param>
    /// <param name="destination">The destination file path.</param>
    /// <param name="options">An enumeration indicating how the file should be copied.</param>
    /// <param name="callback">A callback function which will be called each time more data has been copied.</param>
    /// <param name="state">Additional state to be passed to callback routine.</param>
    /// <exception cref="ArgumentNullException"><paramref name="source"/> or <paramref name="destination"/> is a <c>null</c> reference.</exception>
    public static void Copy(FileInfo source, FileInfo destination, CopyFileOptions options, CopyFileCallback callback, object state)
    {
      if (source == null)
        throw new ArgumentNullException("source");
      if (destination == null)
        throw new ArgumentNullException("destination");

      // The demands happen before the native call, because CopyFileEx works on raw paths and would
      // skip the framework's own permission checks.
      new FileIOPermission(FileIOPermissionAccess.Read, source.FullName).Demand();
      new FileIOPermission(FileIOPermissionAccess.Write, destination.FullName).Demand();

      NativeMethods.CopyProgressRoutine cancelHandler;
      bool userCancel;

      // The adapter turns the native progress routine into a CopyFileCallback call, so the caller
      // can report progress or cancel. With no callback, the native call gets a null routine and
      // cannot be cancelled through it.
      cancelHandler = callback == null ? (NativeMethods.CopyProgressRoutine)null : new CopyProgressAdapter(source, destination, callback, state).Handler;
      userCancel = false;

      // The last error has to be read right after this call fails, before any other API call can
      // overwrite it.
      if (!NativeMethods.CopyFileEx(source.FullName, destination.FullName, cancelHandler, IntPtr.Zero, ref userCancel, (uint)options))
      {
        int lasterror;
        NativeConstants.ERROR error;

        lasterror = Marshal.GetLastWin32Error();
        error = (NativeConstants.ERROR)lasterror;

        // When the copy is cancelled from the callback, the native error becomes an
        // OperationCanceledException, so callers can tell a cancel apart from an I/O failure.
        switch (error)
        {
          case NativeConstants.ERROR.ERROR_OPERATION_ABORTED:
          case NativeConstants.ERROR.ERROR_REQUEST_ABORTED:
            throw new OperationCanceledException();

          default:
            throw new IOException(NativeMethods.GetErrorMessage(lasterror), lasterror);
        }
      }
    }

    /// <summary>
    /// Decompresses a file provided it is contained within an NTFS volume.
    /// </summary>
    /// <remarks>Can also be performed as <code>new FileInfo(source).Attributes &amp;= ~FileAttributes.Compressed</code>.</remarks>
    public static void Decompress(SafeFileHandle handle)
    {
      SetCompressionStatus(handle, COMPRESS_DISABLE);
    }

    /// <summary>
    /// Decompresses a file provided it is contained within an NTFS volume.
    /// </summary>
    public static void Decompress(string fileName)
    {
      // Opened exactly as in Compress, and for the same reason.
      using (FileStream destinationFile = System.IO.File.Open(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
      {
        Decompress(destinationFile.SafeFileHandle);
      }
    }

    /// <summary>
    /// Deletes a file from the file system.
    /// </summary>
    /// <param name="fileName">The name of the file to be deleted.</param>
    /// <remarks>If the specified file does not exist, or the name is <c>null</c> or an empty string, then no exception will be thrown.</remarks>
    public static void Delete(string fileName)
    {
      // A null, empty or missing name is a silent no-op, so callers can delete without checking
      // first.
      if (!String.IsNullOrEmpty(fileName) && Exists(fileName))
      {
        FileInfo file;

        file = new FileInfo(fileName);

        // The read-only flag is cleared first because FileInfo.Delete throws on read-only files.
        if ((file.Attributes & FileAttributes.ReadOnly) != 0)
        {
          file.Attributes &= ~FileAttributes.ReadOnly;
        }

        file.Delete();
      }
    }

    /// <summary>
    /// Determines whether the specified file exists.
    /// </summary>
    /// <param name="path">The file to check.</param>
    /// <returns>
    ///   <c>true</c> if the caller has the required permissions and <paramref name="path"/> contains the name of an existing file; otherwise, <c>false</c>. This method also returns <c>false</c> if <paramref name="path"/> is a null reference, an invalid path, or a zero-length string. If the caller does not have sufficient permissions to read the specified file, no exception is thrown and the method returns false regardless of the existence of <paramref name="path"/>.
    /// </returns>
    /// <remarks>
    /// If the specified file is on a network share, Exists will return true if you have at least read access.
    /// </remarks>
    public static bool Exists(string path)
    {
      return System.IO.File.Exists(path);
    }

    /// <overloads>
    /// Gets the name of a file intended to use as backup.
    /// </overloads>
    /// <summary>
    /// Gets the name of a file intended to use as backup.
    /// </summary>
    public static string GetBackupFileName(string fileName, int backupNumber)
    {
      return GetBackupFileName(fileName, backupNumber, false);
    }

    /// <summary>
    /// Gets the name of a file intended to use as backup.
    /// </summary>
    /// <param name="fileName">The file to be backuped.</param>
    /// <param name="backupNumber">The backup number.</param>
    /// <param name="keepExtension">Whether to include the original file extension.</param>
    /// <returns>The name of the backup file</returns>
    /// <exception cref="ArgumentNullException"><paramref name="fileName" /> is <b>null</b>.</exception>
    /// <exception cref="ArgumentException"><paramref name="fileName" /> does not contain a path.</exception>
    /// <remarks><paramref name="backupNumber" /> is automatically padded to 2 chars, so if 10 is passed,
    /// the backup file name will be "##.10.ext", where # is the original file name and ext the original extension.
    /// </remarks>
    public static string GetBackupFileName(string fileName, int backupNumber, bool keepExtension)
    {
      // The invariant culture keeps the digits of the backup number the same whatever the thread
      // culture is.
      return GetBackupFileName(fileName, backupNumber.ToString(CultureInfo.InvariantCulture), keepExtension);
    }

    /// <summary>
    /// Returns the last backup number.
    /// </summary>
    /// <param name="fileName">Original filename.</param>
    /// <param name="max">Maximum number of backups.</param>
    /// <param name="baseBackupFileName">The base backup file name.</param>
    /// <param name="keepExtension">true to keep extension, false to drop it.</param>
    public static int GetLastBackupIndex(string fileName, int max, string baseBackupFileName, bool keepExtension)
    {
      // Counts the backups that exist in an unbroken run from slot 1, stopping at max. For
      // example, if slots 1, 2 and 4 exist, the result is 2. The result is 0 when fileName itself
      // does not exist.
      int result;

      if (System.IO.File.Exists(fileName))
      {
        result = 0;
        for (int i = 1; i <= max; i++)
        {
          string backup;

          backup = GetBackupFileName(baseBackupFileName, i, keepExtension);
          if (!System.IO.File.Exists(backup))
          {
            break;
          }
          result = i;
        }
      }
      else
      {
        result = 0;
      }

      return result;
    }

    /// <overloads>
    /// Gets the name of the next backup file.
    /// </overloads>
    /// <summary>
    /// Gets the name of the next suitable backup file to be used.
    /// </summary>
    /// <param name="fileName">Original filename.</param>
    /// <param name="max">Maximum number of backups.</param>
    /// <param name="baseBackupFileName">The base backup file name.</param>
    public static string GetNextBackupFileName(string fileName, int max, string baseBackupFileName)
    {
      return GetNextBackupFileName(fileName, max, baseBackupFileName, false);
    }

    /// <summary>
    /// Gets the name of the next suitable backup file to be used.
    /// </summary>
    /// <param name="fileName">Original filename.</param>
    /// <param name="max">Maximum number of backups.</param>
    public static string GetNextBackupFileName(string fileName, int max)
    {
      return GetNextBackupFileName(fileName, max, fileName);
    }

    /// <summary>
    /// Gets the name of the next suitable backup file to be used.
    /// </summary>
    /// <param name="fileName">Original filename.</param>
    public static string GetNextBackupFileName(string fileName)
    {
      // With int.MaxValue as the limit, the search stops only at the first free slot.
      return GetNextBackupFileName(fileName, int.MaxValue);
    }

    /// <summary>
    /// Gets the name of the next suitable backup file to be used.
    /// </summary>
    /// <param name="fileName">Original filename.</param>
    /// <param name="max">Maximum number of backups.</param>
    /// <param name="baseBackupFileName">The base backup file name.</param>
    /// <param name="keepExtension">true to keep extension, false to drop it.</param>
    /// <exception cref="ArgumentNullException"><paramref name="fileName"/> or <paramref name="baseBackupFileName"/> is a null reference or a zero-length string.</exception>
    /// <exception cref="ArgumentOutOfRangeException"><paramref name="max"/> is less than 1.</exception>
    public static string GetNextBackupFileName(string fileName, int max, string baseBackupFileName, bool keepExtension)
    {
      // Returns fileName itself when it does not exist yet. Otherwise it returns the first free
      // slot from 1 to max. If every slot is taken, it returns the name of slot max even though
      // that file exists.
      string result;

      if (string.IsNullOrEmpty(fileName))
      {
        throw new ArgumentNullException("fileName");
      }

      if (string.IsNullOrEmpty(baseBackupFileName))
      {
        throw new ArgumentNullException("baseBackupFileName");
      }

      if (max < 1)
      {
        throw new ArgumentOutOfRangeException("fileName", max, "Must be greater than zero");
      }

      if (System.IO.File.Exists(fileName))
      {
        result = string.Empty;

        for (int i = 1; i <= max; i++)
        {
          result = GetBackupFileName(baseBackupFileName, i, keepExtension);

          if (!System.IO.File.Exists(result))
          {
            break;
          }
        }
      }
      else
      {
        result = fileName;
      }

      return result;
    }

    /// <summary>
    /// Gets the SHA1 hash from the specified file.
    /// </summary>
    /// <param name="fileName">Name of the file.</param>
    /// <returns>A hash.</returns>
    /// <example>
    /// <code>
    /// // generating the Hashcode from a file with high performance
    /// string hashCode = GetSHA1HashFromFile("c:\\mypic.jpg");
    ///
    /// // get hashcode from a file and compare it to another
    /// if (GetSHA1HashFromFile("c:\\mypic.jpg") == GetSHA1HashFromFile("c:\\mypic_copy.jpg"))
    /// {
    ///     // hashcode is equal
    ///     Console.WriteLine("These files map to the same digital identity!");
    ///     Console.WriteLine("I have detected two identical files without doing the complete file compare!");
    /// }
    /// else
    /// {
    ///     // hashcode is different
    /// }
    /// </code>
    /// </example>
    public static string GetSHA1HashFromFile(string fileName)
    {
      byte[] hashValue;

      // The file is opened with the default read sharing, so hashing fails if another process
      // holds the file open for writing.
      using (FileStream file = new FileStream(fileName, FileMode.Open, FileAccess.Read))
      {
        SHA1CryptoServiceProvider provider;

        provider = new SHA1CryptoServiceProvider();

        hashValue = provider.ComputeHash(file);
      }

      // BitConverter writes pairs such as "AB-CD". Removing the dashes leaves 40 uppercase hex
      // characters for the 20-byte SHA1 digest.
      return BitConverter.ToString(hashValue).RemoveAll('-');
    }

    /// <summary>
    /// Moves a file.
    /// </summary>
    /// <param name="source">The source file to be moved.</param>
    /// <param name="destination">The destination file path.</param>
    /// <remarks>
    /// The destination will be overwritten if it already exists.
    /// </remarks>
    public static void Move(string source, string destination)
    {
      Move(new FileInfo(source), new FileInfo(destination));
    }

    /// <summary>
    /// Moves a file.
    /// </summary>
    /// <param name="source">The source file to be moved.</param>
    /// <param name="destination">The destination file path.</param>
    /// <param name="overwrite"><c>true</c> to overwrite the destination file if it already exists; otherwise <c>false</c>.</param>
    public static void Move(string source, string destination, bool overwrite)
    {
      Move(new FileInfo(source), new FileInfo(destination), overwrite);
    }

    /// <summary>
    /// Moves a file.
    /// </summary>
    /// <param name="source">The source file to be moved.</param>
    /// <param name="destination">The destination file path.</param>
    /// <remarks>
    /// The destination will be overwritten if it already exists.
    /// </remarks>
    public static void Move(FileInfo source, FileInfo destination)
    {
      Move(source, destination, _defaultMoveOptions);
    }

    /// <summary>
    /// Moves a file.
    /// </summary>
    /// <param name="source">The source file to be moved.</param>
    /// <param name="destination">The destination file path.</param>
    /// <param name="overwrite"><c>true</c> to overwrite the destination file if it already exists; otherwise <c>false</c>.</param>
    public static void Move(FileInfo source, FileInfo destination, bool overwrite)
    {
      // CopyAllowed lets a move across volumes go ahead as a copy and delete. WriteThrough makes
      // the call return only after the data has reached the disk. ReplaceExisting is added only
      // when overwrite is requested.
      Move(source, destination, overwrite ? MoveFileOptions.ReplaceExisting | MoveFileOptions.CopyAllowed | MoveFileOptions.WriteThrough : MoveFileOptions.CopyAllowed | MoveFileOptions.WriteThrough);
    }

    /// <summary>
    /// Moves a file.
    /// </summary>
    /// <param name="source">The source file to be moved.</param>
    /// <param name="destination">The destination file path.</param>
    /// <param name="options">An enumeration indicating how the file should be moved.</param>
    public static void Move(FileInfo source, FileInfo destination, MoveFileOptions options)
    {
      Move(source, destination, options, null);
    }

    /// <summary>
    /// Moves a file.
    /// </summary>
    /// <param name="source">The source file to be moved.</param>
    /// <param name="destination">The destination file path.</param>
    /// <param name="options">An enumeration indicating how the file should be moved.</param>
    public static void Move(string source, string destination, MoveFileOptions options)
    {
      Move(new FileInfo(source), new FileInfo(destination), options);
    }

    /// <summary>
    /// Moves a file.
    /// </summary>
    /// <param name="source">The source file to be moved.</param>
    /// <param name="destination">The destination file path.</param>
    /// <param name="options">An enumeration indicating how the file should be moved.</param>
    /// <param name="callback">A callback function which will be called each time more data has been moved.</param>
    public static void Move(FileInfo source, FileInfo destination, MoveFileOptions options, CopyFileCallback callback)
    {
      Move(source, destination, options, callback, null);
    }

    /// <summary>
    /// Moves a file.
    /// </summary>
    /// <param name="source">The source file to be moved.</param>
    /// <param name="destination">The destination file path.</param>
    /// <param name="callback">A callback function which will be called each time more data has been moved.</param>
    public static void Move(FileInfo source, FileInfo destination, CopyFileCallback callback)
    {
      Move(source, destination, _defaultMoveOptions, callback, null);
    }

    /// <summary>
    /// Moves a file.
    /// </summary>
    /// <param name="source">The source file to be moved.</param>
    /// <param name="destination">The destination file path.</param>
    /// <param name="callback">A callback function which will be called each time more data has been moved.</param>
    public static void Move(string source, string destination, CopyFileCallback callback)
    {
      Move(new FileInfo(source), new FileInfo(destination), _defaultMoveOptions, callback, null);
    }

    /// <summary>
    /// Moves a file.
    /// </summary>
    /// <param name="source">The source file to be moved.</param>
    /// <param name="destination">The destination file path.</param>
    /// <param name="options">An enumeration indicating how the file should be moved.</param>
    /// <param name="callback">A callback function which will be called each time more data has been moved.</param>
    /// <param name="state">Additional state to be passed to callback routine.</param>
    /// <exception cref="ArgumentNullException"><paramref name="source"/> or <paramref name="destination"/> is a <c>null</c> reference.</exception>
    public static void Move(FileInfo source, FileInfo destination, MoveFileOptions options, CopyFileCallback callback, object state)
    {
      if (source == null)
        throw new ArgumentNullException("source");
      if (destination == null)
        throw new ArgumentNullException("destination");

      // The demands come first for the same reason as in Copy, since MoveFileWithProgress also
      // works on raw paths.
      new FileIOPermission(FileIOPermissionAccess.Read, source.FullName).Demand();
      new FileIOPermission(FileIOPermissionAccess.Write, destination.FullName).Demand();

      NativeMethods.CopyProgressRoutine cancelHandler;
      bool moved;

      cancelHandler = callback == null ? (NativeMethods.CopyProgressRoutine)null : new CopyProgressAdapter(source, destination, callback, state).Handler;
      moved = NativeMethods.MoveFileWithProgress(source.FullName, destination.FullName, cancelHandler, IntPtr.Zero, (uint)options);

      if (!moved)
      {
        NativeConstants.ERROR error;

        error = (NativeConstants.ERROR)Marshal.GetLastWin32Error();

        switch (error)
        {
          // Only reached if the options did not let the system copy across volumes by itself. Copy
          // throws on failure, so the source is deleted only after the destination has been fully
          // written. The same callback and state are reused, so progress is still reported.
          case NativeConstants.ERROR.ERROR_NOT_SAME_DEVICE:

            // the destination resides on another device
            // copy and delete the original
            Copy(source, destination, CopyFileOptions.None, callback, state);
            Delete(source.FullName);
            break;

          case NativeConstants.ERROR.ERROR_OPERATION_ABORTED:
          case NativeConstants.ERROR.ERROR_REQUEST_ABORTED:
            throw new OperationCanceledException();

          default:
            // A name is built from the enum's description, with a fixed text used when the code
            // has no description. The numeric Win32 code is kept as the HResult.
            throw new IOException(error.GetEnumDescription(value => "Unknown error."), (int)error);
        }
      }
    }

    /// <summary>
    /// Removes invalid filename characters from a string.
    /// </summary>
    public static string RemoveInvalidCharacters(string fileName)
    {
      // A null or empty name is returned unchanged.
      if (!string.IsNullOrEmpty(fileName))
      {
        List<char> characters;

        characters = new List<char>(System.IO.Path.GetInvalidFileNameChars());
        // Dots are stripped as well as the characters the platform rejects, so "my.file?.txt"
        // becomes "myfiletxt". The result is meant to be used as a bare name, not a name with an
        // extension.
        characters.Add('.');

        foreach (char character in characters)
        {
          // RemoveAll is called only when the character is present, which avoids building a new
          // string for characters that do not occur.
          if (fileName.IndexOf(character) != -1)
          {
            fileName = fileName.RemoveAll(character);
          }
        }
      }

      return fileName;
    }

    /// <summary>
    /// Replaces the contents of a file with another.
    /// </summary>
    /// <param name="sourceFileName">The file whose contents will replace those of the destination file.</param>
    /// <param name="destinationFileName">The file whose contents are to be replaced.</param>
    /// <param name="backupFileName">The name of a file with which to create a backup of the file to be replaced. Specify <c>null</c> if a backup is not needed.</param>
    public static void Replace(string sourceFileName, string destinationFileName, string backupFileName)
    {
      // Each attempt either replaces an existing destination, optionally leaving a backup, or
      // simply moves the source into place when there is nothing to replace.
      int retryCount;
      bool succeeded;

      retryCount = 0;

      do
      {
        try
        {
          if (Exists(destinationFileName))
          {
            System.IO.File.Replace(sourceFileName, destinationFileName, backupFileName);
          }
          else
          {
            //If the "final" file doesn't exist, than just move the new one over the intended path
            System.IO.File.Move(sourceFileName, destinationFileName);
          }
          succeeded = true;
        }
        catch (IOException ex)
        {
          // Only IOException is retried, on the assumption that it comes from a file briefly
          // locked by another process. Other exceptions propagate at once.
          retryCount++;
          // There are at most five attempts with a two-second pause after each of the first four
          // failures, so about eight seconds of waiting before the final error. That error wraps
          // the last exception.
          if (retryCount >= 5)
          {
            throw new IOException(string.Format("Failed to {0} and replace {1} (tried {3} times).", sourceFileName, destinationFileName, backupFileName, ex.Message), ex);
          }
          System.Threading.Thread.Sleep(2000);
          succeeded = false;
        }
      } while (!succeeded);
    }

    /// <summary>
    /// Sends FSCTL_SET_COMPRESSION with a two-byte input holding 1 to enable compression or 0 to
    /// disable it. The handle must have been opened with write access. The result of
    /// DeviceIoControl is not checked, so on a volume without compression support nothing is
    /// reported.
    /// </summary>
    private static void SetCompressionStatus(SafeFileHandle destinationFileHandle, short value)
    {
      int dummy = 0;

      NativeMethods.DeviceIoControl(destinationFileHandle, FSCTL_SET_COMPRESSION, ref value, 2, IntPtr.Zero, 0, ref dummy, IntPtr.Zero);
    }

    /// <summary>
    /// Gets the name of a file intended to use as backup.
    /// </summary>
    private static string GetBackupFileName(string fileName, string index, bool keepExtension)
    {
      // Builds the name in the same folder as fileName. Without keepExtension, the full name is
      // kept and ".bak" is appended, so C:\data\report.txt with index 3 gives
      // C:\data\report.txt.3.bak. With keepExtension, the index goes before the extension, giving
      // C:\data\report.3.txt.
      string result;
      string directory;

      if (string.IsNullOrEmpty(fileName))
      {
        throw new ArgumentNullException("fileName");
      }

      // A bare file name has no directory part, so it is rejected rather than resolved against the
      // current directory.
      directory = System.IO.Path.GetDirectoryName(fileName);
      if (string.IsNullOrEmpty(directory))
      {
        throw new ArgumentException(Resources.GetNoPath, "fileName");
      }

      string sub;
      string extension;

      if (keepExtension)
      {
        sub = System.IO.Path.GetFileNameWithoutExtension(fileName);
        extension = System.IO.Path.GetExtension(fileName);
      }
      else
      {
        sub = System.IO.Path.GetFileName(fileName);
        extension = ".bak";
      }

      // The index is already a string when it reaches this format, so it appears exactly as it was
      // passed in.
      result = System.IO.Path.Combine(directory, string.Format("{0}.{1:00}{2}", sub, index, extension));

      return result;
    }
  }
}
