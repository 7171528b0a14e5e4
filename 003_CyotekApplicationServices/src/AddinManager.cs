/*
 * Concrete addin manager that loads IAddin plugins under the "Addin" plugin group.
 */
namespace Cyotek.ApplicationServices
{
  public sealed class AddinManager : AddinManagerBase<IAddin>
  {
    public AddinManager()
      : base("Addin")
    {
    }
  }
}
