/*
 * Concrete resource item type adding no members to ResourceItem.
 */
using Cyotek.Collections.Generic;
using Cyotek.Text;

namespace Cyotek.ApplicationServices.ResourceManager
{
  public class Preset : ResourceItem
  {
    #region Constructors

    public Preset()
    {
    }

    #endregion
  }
}
