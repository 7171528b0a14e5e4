/*
 * Hosts a Windows Forms TrackBar on a tool strip. Each property reads or writes the hosted control
 * directly, so this item keeps no state of its own.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms.Controls
{
  /// <summary>
  /// A track bar hosted on a tool strip.
  /// </summary>
  [DesignerCategory("code")]
  public class ToolStripTrackBar : ToolStripControlHost
  {
    #region Constructors

    public ToolStripTrackBar()
      : base(new TrackBar { AutoSize = false, TickStyle = System.Windows.Forms.TickStyle.None })
    {
    }

    #endregion

    #region Properties

    public int Maximum
    {
      get { return this.TrackBar.Maximum; }
      set { this.TrackBar.Maximum = value; }
    }

    public int Minimum
    {
      get { return this.TrackBar.Minimum; }
      set { this.TrackBar.Minimum = value; }
    }

    public int TickFrequency
    {
      get { return this.TrackBar.TickFrequency; }
      set { this.TrackBar.TickFrequency = value; }
    }

    public TickStyle TickStyle
    {
      get { return this.TrackBar.TickStyle; }
      set { this.TrackBar.TickStyle = value; }
    }

    [Browsable(false)]
    public TrackBar TrackBar => (TrackBar)this.Control;

    public int Value
    {
      get { return this.TrackBar.Value; }
      // TrackBar throws ArgumentOutOfRangeException for a value outside Minimum..Maximum, so set
      // the range first.
      set { this.TrackBar.Value = value; }
    }

    #endregion
  }
}
