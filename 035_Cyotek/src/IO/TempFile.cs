using System;

namespace Cyotek.IO
{
  /// <summary>
  /// A temporary file that is deleted when disposed, unless it has been moved to its final place.
  /// </summary>
  public sealed class TempFile : IDisposable
  {
    #region Fields

    private string _fileName;

    private bool _isDisposed;

    private bool _isMoved;

    #endregion

    #region Constructors

    public TempFile()
      : this(Path.GetRandomFileName(Path.TemporaryPath))
    {
    }

    public TempFile(string fileName)
    {
      _fileName = fileName;
    }

    ~TempFile()
    {
      this.Delete();
    }

    #endregion

    #region Properties

    public string FileName
    {
      get { return _fileName; }
    }

    public bool IsDisposed
    {
      get { return _isDisposed; }
    }

    #endregion

    #region Static Methods

    public static void SaveFile(string fileName, Action<string> action)
    {
      SaveFile(fileName, action, 0);
    }

    public static void SaveFile(string fileName, Action<string> action, bool createBackup)
    {
      SaveFile(fileName, action, createBackup ? File.DefaultMaximumBackups : 0);
    }

    /// <summary>
    /// Lets action write a temporary file beside fileName, then puts it in place of fileName
    /// (after rotating up to maximumBackups backups). If action throws, fileName is untouched.
    /// </summary>
    public static void SaveFile(string fileName, Action<string> action, int maximumBackups)
    {
      string folder;

      folder = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(fileName));

      using (TempFile temp = new TempFile(Path.GetRandomFileName(folder, ".tmp")))
      {
        action(temp.FileName);

        if (maximumBackups > 0)
        {
          File.BackupFile(fileName, maximumBackups);
        }

        temp.Move(fileName);
      }
    }

    #endregion

    #region Methods

    public void Delete()
    {
      if (!_isMoved && !string.IsNullOrEmpty(_fileName) && System.IO.File.Exists(_fileName))
      {
        try
        {
          System.IO.File.Delete(_fileName);
        }
        catch (Exception)
        {
          // left for the system to clear up
        }
      }
    }

    public void Dispose()
    {
      if (!_isDisposed)
      {
        this.Delete();
        _isDisposed = true;
        GC.SuppressFinalize(this);
      }
    }

    /// <summary>
    /// Moves the file to destination, replacing any file there; afterwards nothing is deleted.
    /// </summary>
    public void Move(string destination)
    {
      if (System.IO.File.Exists(destination))
      {
        System.IO.File.Delete(destination);
      }

      System.IO.File.Move(_fileName, destination);

      _isMoved = true;
    }

    #endregion
  }
}
