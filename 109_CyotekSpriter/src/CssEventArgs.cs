/*
 * Event data carrying a CSS string, set by the public constructor or the Css property; the
 * protected constructor lets derived classes start without one.
 */
#region Using Directives


#endregion

namespace Cyotek.Spriter
{
  public class CssEventArgs: SpriterEventArgs
  {
    #region Instance Fields

    private string _css;

    #endregion

    #region Constructors

    public CssEventArgs(string css)
      : this()
    {
      this.Css = css;
    }

    protected CssEventArgs()
    {
    }

    #endregion

    #region Properties

    public string Css
    {
      get
      {
        return _css;
      }
      set
      {
        _css = value;
      }
    }
    #endregion
  }
}
