/*
 * Tool strip combo box that lists the entries of an assigned MostRecentlyUsed collection and
 * refills itself each time that property is set.
 */
namespace Cyotek.WebCopy.LinkCheckerClient
{
  using System.ComponentModel;
  using System.Windows.Forms;

  public class MruToolStripComboBox : ToolStripComboBox
  {
    #region Fields

    private MostRecentlyUsed _mru;

    #endregion Fields

    #region Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public MostRecentlyUsed MostRecentlyUsed
    {
      get { return this._mru; }
      set
      {
        this._mru = value;

        this.FillMenu();
      }
    }

    #endregion Properties

    #region Methods

    protected virtual void FillMenu()
    {
      // Items are cleared first, so a null collection leaves the box empty, and the first entry is
      // selected only when at least one was added.
      this.Items.Clear();

      if (this.MostRecentlyUsed != null)
      {
        foreach (string item in this.MostRecentlyUsed)
        {
          this.Items.Add(item);
        }

        if (this.Items.Count > 0)
        {
          this.SelectedIndex = 0;
        }
      }
    }

    #endregion Methods
  }
}
