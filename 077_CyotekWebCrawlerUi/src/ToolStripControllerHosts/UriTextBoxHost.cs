/*
 * Wraps a UriTextBox so it can sit on a ToolStrip or StatusStrip. The constructor builds the box
 * with patterns off and a fixed height, and turns auto-sizing off so the item's own bounds set the
 * size. OnBoundsChanged then copies those bounds to the box. The box's key and text events are
 * re-raised on the host item, hooked and unhooked as ToolStripControlHost attaches or detaches the
 * control. The two URI properties pass straight through to the hosted box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Cyotek.Web.Crawler.Ui.ToolStripControllerHosts
{
  [DefaultProperty("Text")]
  [DefaultEvent("TextChanged")]
  [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip | ToolStripItemDesignerAvailability.StatusStrip)]
  internal class UriTextBoxHost : ToolStripControlHost
  {
    public UriTextBoxHost()
      : base(CreateControlInstance())
    {
      // Turned off so the item's size comes from its bounds (DefaultSize 200 by 16 unless the
      // strip changes it), which OnBoundsChanged pushes down to the box.
      this.ControlAutoSize = false;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool ControlAutoSize
    {
      get => this.AutoSize;
      set => this.AutoSize = value;
    }

    [DefaultValue(true)]
    public bool ControlAutoToolTip
    {
      get => this.AutoToolTip;
      set => this.AutoToolTip = value;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Uri TargetUri
    {
      get => this.HostedTextBox.BaseUri;
      set => this.HostedTextBox.BaseUri = value;
    }

    [Browsable(false)]
    public override string Text
    {
      get => base.Text;
      set => base.Text = value;
    }

    [Browsable(false)]
    public UriTextBox HostedTextBox => this.Control as UriTextBox;

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Uri BaseUri
    {
      // The mapping crosses: this property reads and writes the box's ResolvedUri, while TargetUri
      // above reads and writes the box's BaseUri.
      get => this.HostedTextBox.ResolvedUri;
      set => this.HostedTextBox.ResolvedUri = value;
    }

    protected override bool DefaultAutoToolTip => true;

    protected override Size DefaultSize => new Size(200, 16);

    protected override void OnBoundsChanged()
    {
      base.OnBoundsChanged();

      // With ControlAutoSize off, this is what keeps the hosted box exactly the size of the item.
      this.HostedTextBox.Size = this.Bounds.Size;
    }

    protected override void OnSubscribeControlEvents(Control c)
    {
      UriTextBox textBox;

      // A hard cast, since only a UriTextBox is hosted; this handler list must match the one
      // removed in OnUnsubscribeControlEvents so no subscription outlives the control.
      textBox = (UriTextBox)c;
      textBox.TextChanged += this.TextBox_TextChanged;
      textBox.KeyDown += this.TextBox_KeyDown;
      textBox.KeyPress += this.TextBox_KeyPress;
      textBox.KeyUp += this.TextBox_KeyUp;

      base.OnSubscribeControlEvents(c);
    }

    protected override void OnUnsubscribeControlEvents(Control c)
    {
      UriTextBox textBox;

      textBox = (UriTextBox)c;
      textBox.TextChanged -= this.TextBox_TextChanged;
      textBox.KeyDown -= this.TextBox_KeyDown;
      textBox.KeyPress -= this.TextBox_KeyPress;
      textBox.KeyUp -= this.TextBox_KeyUp;

      base.OnUnsubscribeControlEvents(c);
    }

    private static Control CreateControlInstance()
    {
      return new UriTextBox
      {
        AllowPatterns = false,
        FixedHeight = true
      };
    }

    private void TextBox_KeyDown(object sender, KeyEventArgs e)
    {
      this.OnKeyDown(e);
    }

    private void TextBox_KeyPress(object sender, KeyPressEventArgs e)
    {
      this.OnKeyPress(e);
    }

    private void TextBox_KeyUp(object sender, KeyEventArgs e)
    {
      this.OnKeyUp(e);
    }

    private void TextBox_TextChanged(object sender, EventArgs e)
    {
      // Copies the box's text into the item's Text, so the host's own Text follows what the user
      // types into the box.
      this.Text = this.HostedTextBox.Text;
    }
  }
}
