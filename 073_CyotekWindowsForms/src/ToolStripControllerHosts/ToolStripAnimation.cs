using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Cyotek.Windows.Forms.ToolStripControllerHosts
{
  /// <summary>Represents a <see cref="Animation" /> control that can be hosted on a ToolStrip control.</summary>
  /// <remarks>
  /// <para>Although you can add a standard <see cref="Animation" /> control to a <see cref="ToolStrip" /> control, the hosting process is complex and can lead to unexpected behavior. Your application can use the <see cref="ToolStripAnimation" /> class to host a <see cref="Animation" /> on a <see cref="ToolStrip" />.</para>
  /// <para>You can add a <see cref="ToolStripAnimation" /> to a <see cref="ToolStrip" /> using either the Visual Studio designer or by dynamically adding a <see cref="Animation" /> control to the <see cref="ToolStrip" />.</para>
  /// <para>You must set the the <see cref="FileName" /> property.</para>
  /// </remarks>
  [DefaultProperty("FileName")]
  [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip | ToolStripItemDesignerAvailability.StatusStrip)]
  public class ToolStripAnimation : ToolStripControlHost
  {
    #region Public Constructors

    /// <summary>Initializes a new instance of the <see cref="ToolStripAnimation" /> class.</summary>
    public ToolStripAnimation()
      : base(CreateAnimation())
    {
    }

    #endregion Public Constructors

    #region Public Properties

    /// <summary>Gets the underlying <see cref="Animation" /> instance.</summary>
    /// <value>The <see cref="Animation" /> instance.</value>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Animation Animation
    {
      // The constructor always supplies an Animation, so this cast does not yield null for the
      // hosted control.
      get { return this.Control as Animation; }
    }

    /// <summary>The value assigned to the control.</summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string FileName
    {
      // Hidden from the property grid and never serialized, so FileName has to be set in code at
      // run time.
      get { return this.Animation.FileName; }
      set { this.Animation.FileName = value; }
    }

    #endregion Public Properties

    #region Private Methods

    /// <summary>
    /// This is static because it runs as the base constructor argument. AutoSize is turned off and
    /// the height is fixed at 16 pixels for a toolbar row.
    /// </summary>
    private static Control CreateAnimation()
    {
      return new Animation
      {
        AutoSize = false,
        Height = 16,
      };
    }

    #endregion Private Methods
  }
}
