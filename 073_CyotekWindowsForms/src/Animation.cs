using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using Cyotek.Windows.Forms.Design;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Shows a silent AVI clip (the common-controls animation). The clip is named by FileName; with
  /// no clip the control shows its background only.
  /// </summary>
  public class Animation : Control
  {
    #region Fields

    private string _fileName;

    #endregion Fields

    #region Properties

    [DefaultValue(null)]
    [Editor(typeof(AviFileNameEditor), typeof(UITypeEditor))]
    public string FileName
    {
      get { return _fileName; }
      set
      {
        if (_fileName != value)
        {
          _fileName = value;
          this.Invalidate();
        }
      }
    }

    #endregion Properties
  }
}
