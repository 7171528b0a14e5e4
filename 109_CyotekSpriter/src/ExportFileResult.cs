/*
 * Records the outcome of writing one export file: its type, whether it succeeded, and its file
 * name. ExpandableObjectConverter lets a property grid expand it into these three values.
 */
using System.ComponentModel;
using System.Linq;
using System.Text;

namespace Cyotek.Spriter
{
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public class ExportFileResult
  {
    #region Private Members

    private string _fileName;

    private FileType _fileType;

    private bool _success;

    #endregion

    #region Constructors

    /// <summary>
    /// Success starts false and FileName null until they are set.
    /// </summary>
    public ExportFileResult(FileType fileType)
    {
      this.FileType = fileType;
    }

    public ExportFileResult(FileType fileType, bool success, string fileName)
      : this(fileType)
    {
      this.Success = success;
      this.FileName = fileName;
    }

    #endregion

    #region Public Properties

    [Category("Export")]
    public string FileName
    {
      get { return this._fileName; }
      set { this._fileName = value; }
    }

    [Category("Export")]
    public FileType FileType
    {
      get { return this._fileType; }
      set { this._fileType = value; }
    }

    [Category("Export")]
    public bool Success
    {
      get { return this._success; }
      set { this._success = value; }
    }

    #endregion

    #region Overrides

    /// <summary>
    /// A file name is appended only when one is present. For example, a success writing "sheet.png"
    /// gives "Success: True, File Name: sheet.png.", while a failure with no name gives "Success:
    /// False.".
    /// </summary>
    public override string ToString()
    {
      StringBuilder result;

      result = new StringBuilder();

      result.Append("Success: ");
      result.AppendFormat("{0}", this.Success);

      if (!string.IsNullOrEmpty(this.FileName))
      {
        result.AppendFormat(", File Name: {0}", this.FileName);
      }

      result.Append(".");

      return result.ToString();
    }

    #endregion Overrides
  }
}
