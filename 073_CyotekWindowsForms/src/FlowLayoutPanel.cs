using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Layout;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// A panel laid out by FlowLayoutEngine: controls flow left to right, labels can share one
  /// width, and each control can break the row after it or stretch to the right edge.
  /// </summary>
  public class FlowLayoutPanel : Panel
  {
    #region Fields

    private readonly Dictionary<Control, FlowBreak> _flowBreaks = new Dictionary<Control, FlowBreak>();

    private readonly HashSet<Control> _springs = new HashSet<Control>();

    private bool _alignLabels;

    private Size _spacing;

    #endregion Fields

    #region Properties

    [DefaultValue(false)]
    public bool AlignLabels
    {
      get { return _alignLabels; }
      set
      {
        _alignLabels = value;
        this.PerformLayout();
      }
    }

    public override LayoutEngine LayoutEngine
    {
      get { return FlowLayoutEngine.Instance; }
    }

    public Size Spacing
    {
      get { return _spacing; }
      set
      {
        _spacing = value;
        this.PerformLayout();
      }
    }

    #endregion Properties

    #region Methods

    public FlowBreak GetFlowBreak(Control control)
    {
      return _flowBreaks.TryGetValue(control, out FlowBreak value) ? value : FlowBreak.Never;
    }

    public bool GetSpring(Control control)
    {
      return _springs.Contains(control);
    }

    public void SetFlowBreak(Control control, FlowBreak value)
    {
      _flowBreaks[control] = value;
      this.PerformLayout();
    }

    public void SetSpring(Control control, bool value)
    {
      if (value)
      {
        _springs.Add(control);
      }
      else
      {
        _springs.Remove(control);
      }

      this.PerformLayout();
    }

    protected override void OnControlRemoved(ControlEventArgs e)
    {
      _flowBreaks.Remove(e.Control);
      _springs.Remove(e.Control);

      base.OnControlRemoved(e);
    }

    #endregion Methods
  }
}
