/*
 * Registers an automatically loaded document viewer captioned "CSS Generator" that hosts a
 * CssDocumentView. The base gets the viewer's identifier, and the constructor sets its caption,
 * image name, order index and viewer type.
 */
using Cyotek.ApplicationServices;

namespace Cyotek.Spriter.Ui.Views
{
  [AutoLoad]
  public class CssDocument : ViewerBase
  {
    #region Constructors

    public CssDocument()
      : base("Cyotek.Spriter.ViewFile.CSS")
    {
      this.Text = "CSS Generator";
      this.SmallImageName = "CssDocumentImage";
      this.OrderIndex = 20;
      this.Type = ViewerType.Document;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Each call builds a new CssDocumentView rather than reusing one.
    /// </summary>
    protected override System.Windows.Forms.Control CreateControl()
    {
      return new CssDocumentView();
    }

    #endregion
  }
}
