/*
 * Base for viewers whose WinForms control is built by the derived class. The control comes from
 * CreateControl on the first read of Interface and is then reused. New viewers start as
 * ViewerType.View with OrderIndex -1.
 */
namespace Cyotek.ApplicationServices
{
  public abstract class ViewerBase :
    ActionBase,
    IViewer
  {
    #region Instance Fields

    private System.Windows.Forms.Control _interface;

    private int _orderIndex;

    private ViewerType _type;

    #endregion

    #region Constructors

    protected ViewerBase(string name) : base(name)
    {
      this.Type = ViewerType.View;
      this.OrderIndex = -1;
    }

    #endregion

    #region Public Properties

    public System.Windows.Forms.Control Interface
    {
      get
      {
        if (_interface == null)
        {
          _interface = this.CreateControl();
        }

        return _interface;
      }
    }

    public int OrderIndex
    {
      get { return _orderIndex; }
      set { _orderIndex = value; }
    }

    public ViewerType Type
    {
      get { return _type; }
      set { _type = value; }
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// Called on a read of Interface while no control is cached, so a null result means the next
    /// read calls it again.
    /// </summary>
    protected abstract System.Windows.Forms.Control CreateControl();

    #endregion
  }
}
