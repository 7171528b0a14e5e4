using System.ComponentModel;
using System.Windows.Forms;
using Cyotek.Drawing;
using Cyotek.Windows.Forms;

namespace Cyotek.ColorPaletteEditor.Windows.Forms
{
  /// <summary>
  /// Color editor that supports drag and drop operations with <see cref="ColorEntry"/> objects.
  /// </summary>
  public class PeColorEditor : ColorEditor
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="PeColorEditor"/> class.
    /// </summary>
    public PeColorEditor()
    {
      // This setting matches the DefaultValue(true) on AllowDrop. The designer then does not write
      // the property out unless it has been turned off.
      this.AllowDrop = true;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets a value indicating whether the <see cref="PeColorEditor"/> allows dropping.
    /// </summary>
    /// <value><c>true</c> if allowed to drop; otherwise, <c>false</c>. The default value is true.</value>
    [DefaultValue(true)]
    public override bool AllowDrop
    {
      get { return base.AllowDrop; }
      set { base.AllowDrop = value; }
    }

    #endregion

    #region Overridden members

    /// <inheritdoc />
    protected override void OnDragDrop(DragEventArgs drgevent)
    {
      // Only ColorEntry data is used. Other dropped formats are passed to the base class without
      // changing Color.
      if (drgevent.Data.GetDataPresent<ColorEntry>())
      {
        this.Color = drgevent.Data.GetData<ColorEntry>().ToColor();
      }

      // The base call comes after the colour is set, so DragDrop handlers already see the new
      // Color.
      base.OnDragDrop(drgevent);
    }

    /// <inheritdoc />
    protected override void OnDragOver(DragEventArgs drgevent)
    {
      // Without the Copy effect, Windows Forms treats the target as refusing the drop, and
      // OnDragDrop is not raised for a ColorEntry. Other data leaves Effect as it was.
      if (drgevent.Data.GetDataPresent<ColorEntry>())
      {
        drgevent.Effect = DragDropEffects.Copy;
      }

      base.OnDragOver(drgevent);
    }

    #endregion
  }
}
