using System;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.Drawing;
using Cyotek.Windows.Forms;
using ComboBox = System.Windows.Forms.ComboBox;

namespace Cyotek.GifAnimator.Windows.Forms
{
  /// <summary>
  /// Base of the dialogs that ask for a new size: width, height and aspect ratio, plus the
  /// resampling mode, the canvas anchor or a per-frame percentage where the dialog offers them.
  /// The answer is in <see cref="Options"/> once the dialog is confirmed.
  /// </summary>
  public abstract class ResizeOptionsDialog : Dialog
  {
    #region Fields

    private readonly ComboBox _anchorComboBox;

    private readonly IntegerUpDown _heightUpDown;

    private readonly CheckBox _keepAspectRatioCheckBox;

    private readonly CheckBox _percentageCheckBox;

    private readonly IntegerUpDown _percentageUpDown;

    private readonly ComboBox _resampleComboBox;

    private readonly IntegerUpDown _widthUpDown;

    private int _top;

    private bool _updating;

    #endregion

    #region Constructors

    protected ResizeOptionsDialog(string title, Size originalSize, bool showAnchor, bool showPercentage)
    {
      Button okButton;
      Button cancelButton;

      this.Options = new ResizeOptions { OriginalSize = originalSize };
      this.Text = title;
      _top = 12;

      _widthUpDown = this.AddUpDown("&Width:", originalSize.Width);
      _heightUpDown = this.AddUpDown("&Height:", originalSize.Height);
      _keepAspectRatioCheckBox = new CheckBox { Text = "&Keep aspect ratio", Checked = !showAnchor, Bounds = new Rectangle(12, _top, 250, 20) };
      this.Controls.Add(_keepAspectRatioCheckBox);
      _top += 28;

      if (showAnchor)
      {
        _anchorComboBox = this.AddComboBox("&Anchor:", Enum.GetNames(typeof(AnchorEdge)), AnchorEdge.TopLeft.ToString());
      }
      else
      {
        _resampleComboBox = this.AddComboBox("&Resample:", Enum.GetNames(typeof(ResampleMode)), ResampleMode.NearestNeighbor.ToString());
      }

      if (showPercentage)
      {
        _percentageCheckBox = new CheckBox { Text = "Resize each frame by &percentage", Bounds = new Rectangle(12, _top, 250, 20) };
        this.Controls.Add(_percentageCheckBox);
        _top += 26;
        _percentageUpDown = this.AddUpDown("Percenta&ge:", 100);
      }

      okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Bounds = new Rectangle(112, _top + 8, 75, 23) };
      cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(193, _top + 8, 75, 23) };
      this.Controls.Add(okButton);
      this.Controls.Add(cancelButton);
      this.AcceptButton = okButton;
      this.CancelButton = cancelButton;
      this.ClientSize = new Size(280, _top + 43);

      _widthUpDown.ValueChanged += (sender, e) => this.KeepAspectRatio(true);
      _heightUpDown.ValueChanged += (sender, e) => this.KeepAspectRatio(false);
    }

    #endregion

    #region Properties

    public ResizeOptions Options { get; }

    #endregion

    #region Methods

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
      base.OnFormClosing(e);

      if (this.DialogResult == DialogResult.OK)
      {
        this.Options.KeepAspectRatio = false;
        this.Options.Size = new Size(_widthUpDown.Value, _heightUpDown.Value);

        if (_resampleComboBox != null)
        {
          this.Options.ResampleMode = (ResampleMode)Enum.Parse(typeof(ResampleMode), (string)_resampleComboBox.SelectedItem);
        }

        if (_anchorComboBox != null)
        {
          this.Options.Anchor = (AnchorEdge)Enum.Parse(typeof(AnchorEdge), (string)_anchorComboBox.SelectedItem);
        }

        if (_percentageCheckBox != null && _percentageCheckBox.Checked)
        {
          this.Options.SizeMode = SizeMode.Percentage;
          this.Options.Percentage = _percentageUpDown.Value;
        }
      }
    }

    private ComboBox AddComboBox(string label, string[] items, string selected)
    {
      ComboBox comboBox;

      comboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Bounds = new Rectangle(100, _top, 168, 21) };
      comboBox.Items.AddRange(items);
      comboBox.SelectedItem = selected;
      this.Controls.Add(new Label { Text = label, Bounds = new Rectangle(12, _top + 3, 85, 20) });
      this.Controls.Add(comboBox);
      _top += 28;

      return comboBox;
    }

    private IntegerUpDown AddUpDown(string label, int value)
    {
      IntegerUpDown upDown;

      upDown = new IntegerUpDown { Minimum = 1, Maximum = short.MaxValue, Bounds = new Rectangle(100, _top, 80, 20) };
      upDown.Value = value;
      this.Controls.Add(new Label { Text = label, Bounds = new Rectangle(12, _top + 3, 85, 20) });
      this.Controls.Add(upDown);
      _top += 26;

      return upDown;
    }

    private void KeepAspectRatio(bool widthChanged)
    {
      Size original;

      original = this.Options.OriginalSize;

      if (!_updating && _keepAspectRatioCheckBox.Checked && original.Width > 0 && original.Height > 0)
      {
        _updating = true;

        if (widthChanged)
        {
          _heightUpDown.Value = Math.Max(1, (int)Math.Round(_widthUpDown.Value * (double)original.Height / original.Width));
        }
        else
        {
          _widthUpDown.Value = Math.Max(1, (int)Math.Round(_heightUpDown.Value * (double)original.Width / original.Height));
        }

        _updating = false;
      }
    }

    #endregion
  }

  /// <summary>
  /// Asks for the new size of a whole animation.
  /// </summary>
  public class ResizeAnimationDialog : ResizeOptionsDialog
  {
    #region Constructors

    public ResizeAnimationDialog(IAnimation animation, IGifAnimatorSettings settings)
      : base("Resize Animation", animation.Size, false, false)
    {
    }

    #endregion
  }

  /// <summary>
  /// Asks for the new size of the selected frames, fixed or as a percentage of each frame.
  /// </summary>
  public class ResizeFrameDialog : ResizeOptionsDialog
  {
    #region Constructors

    public ResizeFrameDialog(IAnimation animation, IAnimationFrame[] frames, IGifAnimatorSettings settings)
      : base("Resize Frame", frames.Length != 0 ? frames[0].Size : animation.Size, false, true)
    {
    }

    #endregion
  }

  /// <summary>
  /// Asks for the new canvas size of an animation and where the frames are anchored on it.
  /// </summary>
  public class CanvasSizeDialog : ResizeOptionsDialog
  {
    #region Constructors

    public CanvasSizeDialog(IAnimation animation, IGifAnimatorSettings settings)
      : base("Canvas Size", animation.Size, true, false)
    {
    }

    #endregion
  }
}
