namespace Cyotek.ApplicationServices.ResourceManager
{
  public abstract partial class ResourceManager<T>
  {
    #region Properties

    /// <summary>
    /// Extension of the item files; the palette editor's template list (024) saves and lists templates as
    /// &lt;name&gt;.xml.
    /// </summary>
    protected virtual string Extension => ".xml";

    #endregion
  }
}
