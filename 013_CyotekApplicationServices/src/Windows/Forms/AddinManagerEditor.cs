/*
 * Sets the inherited PluginGroup to a fixed string when constructed, adding nothing else.
 */
namespace Cyotek.ApplicationServices.Windows.Forms
{
  public sealed class AddinManagerEditor : BaseAddinManagerEditor
  {
    #region Constructors

    public AddinManagerEditor() => this.PluginGroup = "PLUGIN_GROUP";

    #endregion
  }
}
