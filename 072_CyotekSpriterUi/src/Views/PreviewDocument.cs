/*
 * Describes the preview document viewer. The constructor sets its identifier, caption, small image
 * name, order index and document type, and CreateControl supplies a new PreviewDocumentView as its
 * content.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.Spriter.Ui.Properties;

namespace Cyotek.Spriter.Ui.Views
{
  [AutoLoad]
  public class PreviewDocument : ViewerBase
  {
    #region Constructors

    [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "Cyotek.Spriter.Ui.ResourceManager.GetString(System.String)", Justification = "Part of base shared component")]
    public PreviewDocument()
      : base(Resources.PreviewDocumentGuid)
    {
      this.Text = Resources.PreviewDocumentCaption;
      this.SmallImageName = "preview";
      this.OrderIndex = 20;
      this.Type = ViewerType.Document;
    }

    #endregion Constructors

    #region Protected Methods

    /// <summary>
    /// Each call builds a fresh view instance.
    /// </summary>
    protected override Control CreateControl()
    {
      return new PreviewDocumentView();
    }

    #endregion Protected Methods
  }
}
