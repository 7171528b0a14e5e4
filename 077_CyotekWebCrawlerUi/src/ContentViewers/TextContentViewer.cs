using System;
using System.IO;
using System.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui.ContentViewers
{
  public class TextContentViewer : IContentViewer
  {
    #region  Interface Implementations

    public object CreateViewer()
    {
      FixedBorderTextEditor textBox;

      textBox = new FixedBorderTextEditor
      {
        IsReadOnly = true
      };

      return textBox;
    }

    public void Dispose()
    {
      // NOP
    }

    public void View(object instance, LinkInfo content, string fileName)
    {
      FixedBorderTextEditor textBox;

      textBox = (FixedBorderTextEditor)instance;

      // When the file is missing, the editor keeps whatever text it was already showing.
      if (File.Exists(fileName))
      {
        textBox.Text = File.ReadAllText(fileName);
      }
    }

    public Type InstanceType
    {
      get { return typeof(FixedBorderTextEditor); }
    }

    public string[] SupportedMimeTypes
    {
      get { return new[] { "text/*" }; }
    }

    #endregion
  }
}
