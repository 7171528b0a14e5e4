/*
 * An observable list of Profile objects that adds no behaviour of its own.
 */
namespace Cyotek.CopyTools
{
  public class SelectedProfileCollection : Cyotek.Collections.ObservableCollection<Profile>
  {
    public SelectedProfileCollection()
    {
    }
  }
}
