/*
 * Modal dialog that puts an EffectConfigTokenEditorHost above a strip holding OK and Cancel.
 * Effect and PreviewImage pass straight through to the host, and setting Effect also titles the
 * window with the effect's display name. Closing with OK asks the host to validate its token and
 * applies it only when validation passes; otherwise the dialog stays open. Cancel closes without
 * applying anything.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.Drawing.Imaging.Effects.Hosting
{
  /// <summary>
  /// Dialog that configures an effect through an <see cref="EffectConfigTokenEditorHost"/>. OK
  /// validates and applies the editor's settings to <see cref="EffectToken"/>.
  /// </summary>
  public class EffectConfigurationDialog : Dialog
  {
    #region Fields

    private readonly EffectConfigTokenEditorHost _host;

    #endregion

    #region Constructors

    public EffectConfigurationDialog()
    {
      Button okButton;
      Button cancelButton;
      Panel buttonPanel;

      // The host is added before the button panel, so docking gives the panel the bottom 40 pixels
      // first and the host fills the rest.
      _host = new EffectConfigTokenEditorHost { Dock = DockStyle.Fill };
      // Both buttons are anchored top-right in the panel; x positions 456 and 537 place them side
      // by side near the right edge of the 624-pixel client area.
      okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Top | AnchorStyles.Right, Location = new Point(456, 8) };
      cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Top | AnchorStyles.Right, Location = new Point(537, 8) };
      buttonPanel = new Panel { Dock = DockStyle.Bottom, Height = 40 };
      buttonPanel.Controls.AddRange(new Control[] { okButton, cancelButton });

      this.ClientSize = new Size(624, 441);
      this.Controls.Add(_host);
      this.Controls.Add(buttonPanel);
      this.AcceptButton = okButton;
      this.CancelButton = cancelButton;
    }

    #endregion

    #region Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Effect Effect
    {
      get { return _host.Effect; }
      set
      {
        _host.Effect = value;
        // A null effect clears the window title.
        this.Text = value?.DisplayName;
      }
    }

    [Browsable(false)]
    public EffectConfigToken EffectToken
    {
      // Read-only here; the host's token only takes the editor's settings once Apply runs on OK.
      get { return _host.EffectToken; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Image PreviewImage
    {
      get { return _host.PreviewImage; }
      set { _host.PreviewImage = value; }
    }

    #endregion

    #region Methods

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
      // OK keeps the dialog open while the settings are invalid.
      if (this.DialogResult == DialogResult.OK)
      {
        // Apply runs only after the token validates, so an invalid setting never reaches
        // EffectToken.
        if (_host.ValidateToken())
        {
          _host.Apply();
        }
        else
        {
          // Cancelling the close leaves the dialog open for the user to correct the settings.
          e.Cancel = true;
        }
      }

      base.OnFormClosing(e);
    }

    #endregion
  }
}
