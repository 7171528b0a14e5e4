/*
 * Raised before an export file is written. Handlers can set Cancel, inherited from
 * CancelEventArgs, and the file name is fixed at construction.
 */
using System.ComponentModel;

namespace Cyotek.Spriter
{
  public class ExportingFileEventArgs : CancelEventArgs
  {
    private string _fileName;

    public ExportingFileEventArgs(string fileName)
      : this()
    {
      this.FileName = fileName;
    }

    protected ExportingFileEventArgs()
    {
    }

    public string FileName
    {
      get { return this._fileName; }
      protected set { this._fileName = value; }
    }
  }
}
