/*
 * Two settable values for saving or loading data: a file name and a Version; neither is checked.
 */
using System;

namespace Cyotek.CopyTools
{
  public class SerializationOptions
  {
    private string _fileName;

    private Version _version;

    public string FileName
    {
      get
      {
        return _fileName;
      }

      set
      {
        _fileName = value;
      }
    }

    public Version Version
    {
      get
      {
        return _version;
      }

      set
      {
        _version = value;
      }
    }
  }
}
