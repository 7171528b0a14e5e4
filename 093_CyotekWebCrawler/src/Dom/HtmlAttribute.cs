/*
 * A name/value pair attached to an HtmlNode, with a separately stored original spelling of the
 * name and an owner node.
 */
namespace Cyotek.Web.Crawler.Dom
{
  public class HtmlAttribute
  {
    #region Fields

    private string _name;

    private string _originalName;

    private HtmlNode _parentNode;

    private string _value;

    #endregion

    #region Constructors

    public HtmlAttribute()
    {
    }

    public HtmlAttribute(HtmlNode parent)
      : this()
    {
      _parentNode = parent;
    }

    /// <summary>
    /// Both Name and OriginalName get the given name, so a later rename still keeps the spelling it
    /// started with.
    /// </summary>
    public HtmlAttribute(string name, string value)
      : this()
    {
      _name = name;
      _originalName = name;
      _value = value;
    }

    #endregion

    #region Properties

    public string Name
    {
      get => _name;
      set => _name = value;
    }

    public string OriginalName
    {
      get => _originalName;
      set => _originalName = value;
    }

    public HtmlNode Owner
    {
      get => _parentNode;
      internal set => _parentNode = value;
    }

    public string Value
    {
      get => _value;
      set => _value = value;
    }

    #endregion
  }
}
