/*
 * Appends timestamped, tab-separated entries to a UTF-8 text file and keeps a running Length. The
 * file is opened lazily on the first write. Changing FileName or calling Recycle closes the
 * writer, so the next WriteLine opens whichever file is named at that time. A private lock guards
 * the opening and closing of the stream.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Text;

namespace Cyotek.CopyTools.LogProviders
{
  public sealed class TextFileLog : ILog
  {
    #region Instance Fields

    private readonly object _instanceLock = new object();

    private string _fileName;

    private bool _isDisposed;

    /// <summary>
    /// Holds the bytes already in the file when it was opened, plus the characters of every line
    /// written since. It is reset to zero whenever the stream closes.
    /// </summary>
    private long _length;

    private Stream _stream;

    private StreamWriter _writer;

    #endregion Instance Fields

    #region Constructors

    public TextFileLog()
    {
    }

    #endregion Constructors

    #region Destructors

    ~TextFileLog()
    {
      // Runs from the finalizer, so the managed stream is left alone and only the disposed flag is
      // set.
      this.Dispose(false);
    }

    #endregion Destructors

    #region Properties

    public string FileName
    {
      get { return _fileName; }
      set
      {
        _fileName = value;
        // Closing here makes the next write open the new file instead of continuing the old one.
        this.CloseStream();
      }
    }

    [Browsable(false)]
    public bool IsDisposed
    {
      get { return _isDisposed; }
      private set { _isDisposed = value; }
    }

    public long Length
    {
      get { return _length; }
    }

    #endregion Properties

    #region Methods

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    private void CloseStream()
    {
      lock (_instanceLock)
      {
        if (_writer != null)
        {
          _writer.Close();
        }
        _writer = null;
        _stream = null;
        _length = 0;
      }
    }

    private void Dispose(bool disposing)
    {
      if (!this.IsDisposed)
      {
        if (disposing)
        {
          this.CloseStream();
        }

        this.IsDisposed = true;
      }
    }

    private void EnsureWriter()
    {
      this.CloseStream();

      if (!string.IsNullOrEmpty(_fileName))
      {
        if (File.Exists(_fileName))
        {
          _length = new FileInfo(_fileName).Length;
        }

        // Append mode keeps existing entries, and FileShare.Read lets other readers open the log
        // while it is being written.
        _stream = File.Open(_fileName, FileMode.Append, FileAccess.Write, FileShare.Read);

        // AutoFlush pushes every line to the file as soon as it is written, so no explicit flush
        // is needed.
        _writer = new StreamWriter(_stream, Encoding.UTF8)
          {
            AutoFlush = true
          };
      }
    }

    public void Recycle()
    {
      if (!string.IsNullOrEmpty(_fileName) && File.Exists(_fileName))
      {
        lock (_instanceLock)
        {
          this.CloseStream();

          if (File.Exists(_fileName))
          {
            Cyotek.IO.File.BackupFile(_fileName, 5, true);
          }

          // Deleting after the backup leaves no file, so the next write creates a fresh one and
          // Length counts from zero.
          File.Delete(_fileName);
        }
      }
    }

    /// <inheritdoc />
    public void WriteException(Exception exception)
    {
      this.WriteLine(LogType.Error, exception.GetBaseException()
        .Message);
      this.WriteLine(LogType.Info, exception.ToString());
    }

    /// <inheritdoc />
    public void WriteException(Exception exception, string exceptionText)
    {
      this.WriteLine(LogType.Error, exceptionText);
      this.WriteLine(LogType.Info, exception.ToString());
    }

    /// <inheritdoc />
    public void WriteLine(LogType type, string logText)
    {
      string text;

      lock (_instanceLock)
      {
        if (_writer == null)
        {
          this.EnsureWriter();
        }
      }

      text = string.Concat(SystemTime.UtcNow.ToString("ss.yy:hh:mm:d-M-yyyy"), '\t', type, '\t', logText);

      _length += text.Length;
      _writer.WriteLine(text);
    }

    #endregion Methods

    #region IDisposable Methods

    void IDisposable.Dispose()
    {
      this.Dispose();
    }

    #endregion IDisposable Methods
  }
}
