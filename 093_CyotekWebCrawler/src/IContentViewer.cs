/*
 * Contract for disposable viewers that create a viewer object and display downloaded content of
 * the listed MIME types.
 */
using System;

namespace Cyotek.Web.Crawler
{
  public interface IContentViewer : IDisposable
  {
    Type InstanceType { get; }

    string[] SupportedMimeTypes { get; }

    object CreateViewer();

    void View(object instance, LinkInfo content, string fileName);
  }
}
