/*
 * Abstract base for crawler configuration entries that hold an enable flag, a Guid identifier and
 * a URI, each stored through UpdateAssignment.
 */
using System;
using System.ComponentModel;

namespace Cyotek.Web.Crawler
{
  public abstract class ConfigurationItem : Cyotek.PropertyNotificationObject, IWebCrawlerItem
  {
    #region Instance Fields

    private Boolean _enabled;

    private Guid _id;

    private String _uri;

    #endregion

    #region Constructors

    protected ConfigurationItem()
    {
      _id = Guid.NewGuid();
      _enabled = true;
    }

    #endregion

    #region Properties

    [Category("Behavior")]
    [DefaultValue(true)]
    public Boolean Enabled
    {
      get { return _enabled; }
      set { UpdateAssignment(ref _enabled, value); }
    }

    public Guid Id
    {
      get
      {
        // An Id that has been assigned Guid.Empty is not kept: the next read replaces it with a
        // new Guid, so callers never see an empty identifier.
        if (_id == Guid.Empty)
        {
          _id = Guid.NewGuid();
        }

        return _id;
      }
      set { UpdateAssignment(ref _id, value); }
    }

    public String Uri
    {
      get { return _uri; }
      set { UpdateAssignment(ref _uri, value); }
    }

    #endregion
  }
}
