/*
 * A viewer marked for automatic loading. It titles itself with the preview string, sits at the
 * bottom with order index 1000, and creates a SitemapPreviewViewControl as its content.
 */
using System.ComponentModel.Design;
using Cyotek.ApplicationServices;

namespace Cyotek.SitemapCreator.Addins.Preview
{
  [AutoLoad]
  public class SitemapPreviewView : ViewerBase
  {
    #region Constructors

    public SitemapPreviewView()
      : base(nameof(SitemapPreviewView))
    {
      this.Text = Strings.PreviewTitle;
      this.Type = ViewerType.Bottom;
      this.OrderIndex = 1000;
    }

    #endregion Constructors

    #region Methods

    protected override System.Windows.Forms.Control CreateControl()
    {
      return new SitemapPreviewViewControl();
    }

    #endregion Methods
  }
}
