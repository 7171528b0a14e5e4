/*
 * Event data naming a file involved in an export. The name is set at construction and only derived
 * classes can change it.
 */
using System;

namespace Cyotek.Spriter
{
  public class ExportFileEventArgs : EventArgs
  {
    private string _fileName;

    public ExportFileEventArgs(string fileName)
      : this()
    {
      this.FileName = fileName;
    }

    protected ExportFileEventArgs()
    {
    }

    public string FileName
    {
      get { return this._fileName; }
      protected set { this._fileName = value; }
    }
  }
}
