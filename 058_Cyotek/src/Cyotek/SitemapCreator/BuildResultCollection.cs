/*
 * An observable collection of BuildResult items that adds no members of its own.
 */
using Cyotek.Collections;

namespace Cyotek.SitemapCreator
{
  public class BuildResultCollection : ObservableCollection<BuildResult>
  {
  }
}
