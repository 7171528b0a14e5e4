/*
 * A plain holder that pairs a slice with an output file name, a written flag and output options;
 * no logic here ties the four values together.
 */
namespace Cyotek.Slicr
{
  public class SliceResult
  {
    #region Fields

    private string _fileName;

    private bool _fileWritten;

    private OutputOptions _options;

    private Slice _slice;

    #endregion

    #region Properties

    public string FileName
    {
      get { return _fileName; }
      set { _fileName = value; }
    }

    public bool FileWritten
    {
      get { return _fileWritten; }
      set { _fileWritten = value; }
    }

    public OutputOptions Options
    {
      get { return _options; }
      set { _options = value; }
    }

    public Slice Slice
    {
      get { return _slice; }
      set { _slice = value; }
    }

    #endregion
  }
}
