/*
 * Common base for remote file and directory entries. It holds name, full path, link and timestamp
 * as independent settable values, with no validation or derivation between them.
 */
using System;

namespace Cyotek.Net
{
  public abstract class FtpFileSystemInfo
  {
    #region Fields

    private string _fullPath;

    private string _link;

    private string _name;

    /// <summary>
    /// Stays DateTime.MinValue until a value is assigned.
    /// </summary>
    private DateTime _timestamp;

    #endregion

    #region Properties

    public string FullPath
    {
      get
      {
        return _fullPath;
      }
      set
      {
        _fullPath = value;
      }
    }

    public string Link
    {
      get
      {
        return _link;
      }
      set
      {
        _link = value;
      }
    }

    public string Name
    {
      get
      {
        return _name;
      }
      set
      {
        _name = value;
      }
    }

    public DateTime Timestamp
    {
      get
      {
        return _timestamp;
      }
      set
      {
        _timestamp = value;
      }
    }

    #endregion
  }
}
