/*
 * Holds the two per-project sitemap options, whether to create one and its file name, and routes
 * each assignment through the base class's UpdateAssignment with the property's name.
 */
using Cyotek;

namespace Cyotek.WebCopy.Extensions.Sitemap
{
  public class SitemapSettings : PropertyNotificationObject
  {
    #region Instance Fields

    private bool _create;

    private string _fileName;

    #endregion
    #region Constructors

    public SitemapSettings()
    {
      // Only the file name gets a default, and Create stays false until set.
      _fileName = "sitemap.txt";
    }

    #endregion
    #region Properties

    public virtual bool Create
    {
      get
      {
        return _create;
      }
      set
      {
        this.UpdateAssignment(ref _create, value, "Create");
      }
    }

    public virtual string FileName
    {
      get
      {
        return _fileName;
      }
      set
      {
        this.UpdateAssignment(ref _fileName, value, "FileName");
      }
    }

    #endregion
  }
}
