using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.Spriter.ApplicationServices;
using Cyotek.Windows.Forms;

namespace Cyotek.Spriter.Ui
{
  /// <summary>
  /// Edits the project's export options (which files to write and where) before an export. Names left
  /// empty start as the project's own name beside the project file; an output without a name is refused.
  /// </summary>
  public class ExportDialog : PropertyGridDialog
  {
    #region Fields

    private readonly ExportOptions _options;

    #endregion

    #region Constructors

    public ExportDialog(ExportOptions options)
      : base("Export", options, "&Export")
    {
      string fileName;

      _options = options;
      fileName = ((ISpriterApplication)ServiceManager.Current.Application).Project.FileName;

      if (!string.IsNullOrEmpty(fileName))
      {
        if (string.IsNullOrEmpty(options.ImageFileName))
        {
          options.ImageFileName = System.IO.Path.ChangeExtension(fileName, FileFormat.GetExtension(options.ImageFormat));
        }

        if (string.IsNullOrEmpty(options.CssFileName))
        {
          options.CssFileName = System.IO.Path.ChangeExtension(fileName, "css");
        }

        if (string.IsNullOrEmpty(options.HtmlFileName))
        {
          options.HtmlFileName = System.IO.Path.ChangeExtension(fileName, "html");
        }
      }
    }

    #endregion

    #region Methods

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
      if (this.DialogResult == DialogResult.OK && (_options.ExportSpriteSheet && string.IsNullOrEmpty(_options.ImageFileName) || _options.ExportCss && string.IsNullOrEmpty(_options.CssFileName) || _options.ExportHtml && string.IsNullOrEmpty(_options.HtmlFileName)))
      {
        MessageWindow.Show("Enter a file name for each output to export.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        e.Cancel = true;
      }

      base.OnFormClosing(e);
    }

    #endregion
  }
}
