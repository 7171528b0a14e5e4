/*
 * An observable list of strings that adds nothing to its base collection.
 */
using Cyotek.Collections;

namespace Cyotek.Spriter
{
  public class FolderCollection : ObservableCollection<string>
  {
    public FolderCollection()
    {
    }
  }
}
