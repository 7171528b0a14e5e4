using System.ComponentModel;
using System.Windows.Forms;
using Cyotek.Drawing;

namespace Cyotek.GifAnimator.Windows.Forms
{
  /// <summary>
  /// Lists the frames of an animation, one checked item per frame, so a subset can be picked by
  /// index.
  /// </summary>
  public class FrameList : ListView
  {
    #region Fields

    private IAnimation _animation;

    #endregion

    #region Constructors

    public FrameList()
    {
      this.View = View.List;
    }

    #endregion

    #region Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IAnimation Animation
    {
      get { return _animation; }
      set
      {
        _animation = value;
        this.Fill();
      }
    }

    #endregion

    #region Methods

    private void Fill()
    {
      this.BeginUpdate();
      this.Items.Clear();

      if (_animation != null)
      {
        for (int i = 0; i < _animation.Frames.Count; i++)
        {
          this.Items.Add(new ListViewItem("Frame " + (i + 1)) { Checked = true });
        }
      }

      this.EndUpdate();
    }

    #endregion
  }
}
