/*
 * Exposes a ToolStrip as an ICommandBar by hiding the base Items collection behind a command-bar
 * wrapper. The wrapper is built on first read from the Application set at that moment and is
 * reused afterwards, so Application should be assigned first. Enabled, Name and Visible pass
 * straight through to the control, while replacing the items or calling Show through the interface
 * throws NotSupportedException.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  [ToolboxItem(false)]
  public class CommandToolStrip : ToolStrip, ICommandBar
  {
    #region Fields

    private ICommandBarItems _items;

    private IApplication _application;

    private DockAlignment _dockAlignment;

    #endregion

    #region Public Properties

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

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new ICommandBarItems Items
    {
      get
      {
        if (_items == null)
        {
          // base.Items is required because this.Items now names this wrapper property, and reading
          // it here would recurse.
          _items = new CommandToolStripToolbarItems(this.Application, base.Items);
        }

        return _items;
      }
    }

    #endregion

    #region ICommandBar interface

    /// <summary>
    /// Returns the same lazily built wrapper as the public Items.
    /// </summary>
    ICommandBarItems ICommandBarItemsHost.Items
    {
      get { return this.Items; }
      set
      {
        throw new NotSupportedException();
      }
    }

    void ICommandBar.Show(Point point)
    {
      throw new NotSupportedException();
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

    #endregion
  }
}
