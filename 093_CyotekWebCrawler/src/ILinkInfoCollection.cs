/*
 * Collection of LinkInfo entries that can be looked up by Uri or by Sid, and that can create
 * entries and hand out the next Sid; Settings holds a WebCrawlerProject.
 */
using System;
using System.Collections.Generic;

namespace Cyotek.Web.Crawler
{
  public interface ILinkInfoCollection : ICollection<LinkInfo>
  {
    #region Properties

    WebCrawlerProject Settings { get; set; }

    LinkInfo this[Uri uri] { get; }

    LinkInfo this[Sid id] { get; }

    #endregion

    #region Methods

    LinkInfo Add(Uri uri);

    Sid GetNextId();

    LinkInfo NewLinkInfo();

    bool TryGetValue(Uri uri, out LinkInfo value);

    bool TryGetValue(Sid id, out LinkInfo value);

    #endregion
  }
}
