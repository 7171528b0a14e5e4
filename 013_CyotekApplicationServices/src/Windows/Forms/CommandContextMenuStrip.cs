/*
 * Makes a context menu usable as an ICommandBar, so command-bar code can drive it like any other
 * bar. Its command items come from a wrapper built lazily around the strip's own
 * ToolStripItemCollection on first read of ICommandBarItemsHost.Items. Each time the menu opens,
 * ApplicationActions.ShowCommandBarItems runs against that wrapper before the base Opening event
 * fires.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  [ToolboxItem(false)]
  internal class CommandContextMenuStrip : ContextMenuStrip, ICommandBar
  {
    #region Fields

    private ICommandBarItems _items;

    private IApplication _application;

    private DockAlignment _dockAlignment;

    #endregion

    #region Protected Methods

    protected override void OnOpening(CancelEventArgs e)
    {
      // _items stays null until ICommandBarItemsHost.Items has been read once, so nothing is
      // refreshed before then.
      ApplicationActions.ShowCommandBarItems(this, _items);

      base.OnOpening(e);
    }

    #endregion

    #region ICommandBar interface

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IApplication Application
    {
      get { return _application; }
      set { _application = value; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public DockAlignment DockAlignment
    {
      get { return _dockAlignment; }
      set { _dockAlignment = value; }
    }

    ICommandBarItems ICommandBarItemsHost.Items
    {
      get
      {
        if (_items == null)
        {
          // Assign Application before the first read; the wrapper receives the value current at
          // creation.
          _items = new CommandContextMenuStripMenuItems(this.Application, this.Items);
        }

        return _items;
      }
      set
      {
        throw new System.NotSupportedException();
      }
    }

    bool ICommandBar.Enabled
    {
      get { return this.Enabled; }
      set { this.Enabled = value; }
    }

    string ICommandBar.Name
    {
      get { return this.Name; }
      set { this.Name = value; }
    }

    bool ICommandBar.Visible
    {
      get { return this.Visible; }
      set { this.Visible = value; }
    }

    void ICommandBar.Show(Point point)
    {
      this.Show(point);
    }

    #endregion
  }
}
