/*
 * Contains three modal dialogs that act on an animation when they close with OK. One builds and
 * applies a global palette, one saves every frame as a numbered image file, and one makes a
 * reduced copy of the animation that GIF can store. Each dialog builds its controls in code, and a
 * shared helper adds the OK and Cancel buttons and sets the client size. All of the work happens
 * in OnFormClosing after the base call, and only when DialogResult is OK. The export dialog
 * cancels closing when saving fails, so the user can correct the folder and try again.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Cyotek.Drawing;
using Cyotek.Windows.Forms;
using ComboBox = System.Windows.Forms.ComboBox;
using TextBox = System.Windows.Forms.TextBox;

namespace Cyotek.GifAnimator.Windows.Forms
{
  /// <summary>
  /// Builds one global palette from the colours of every frame and applies it to all frames.
  /// </summary>
  public class CreateGlobalPaletteDialog : Dialog
  {
    #region Fields

    private readonly IAnimation _animation;

    private readonly IntegerUpDown _colorsUpDown;

    #endregion

    #region Constructors

    public CreateGlobalPaletteDialog(IAnimation animation, IGifAnimatorSettings settings)
    {
      _animation = animation;
      // The colour count is limited to 2 through 256 and starts at the maximum of 256.
      _colorsUpDown = new IntegerUpDown { Minimum = 2, Maximum = 256, Bounds = new Rectangle(130, 12, 70, 20) };
      _colorsUpDown.Value = 256;

      this.Text = "Create Global Palette";
      this.Controls.Add(new Label { Text = "&Maximum colors:", Bounds = new Rectangle(12, 15, 115, 20) });
      this.Controls.Add(_colorsUpDown);
      AnimationDialogs.AddButtons(this, "OK", 212, 50);
    }

    #endregion

    #region Methods

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
      base.OnFormClosing(e);

      if (this.DialogResult == DialogResult.OK)
      {
        // The palette is built from the animation's own frames with the chosen maximum, then
        // applied back to them. Cancelling the dialog leaves the animation unchanged.
        _animation.ApplyPalette(_animation.CreatePalette(_colorsUpDown.Value));
      }
    }

    #endregion
  }

  /// <summary>
  /// Saves every frame of an animation as an image file (frame01.png ...) in a chosen folder.
  /// </summary>
  public class ExportFramesDialog : Dialog
  {
    #region Fields

    private readonly IAnimation _animation;

    private readonly TextBox _folderTextBox;

    private readonly ComboBox _formatComboBox;

    #endregion

    #region Constructors

    public ExportFramesDialog(IAnimation animation)
    {
      Button browseButton;

      _animation = animation;
      // With no file name, the Personal folder is used. Otherwise the folder of the animation's
      // file is used.
      _folderTextBox = new TextBox { Bounds = new Rectangle(80, 12, 210, 20), Text = string.IsNullOrEmpty(animation.FileName) ? Environment.GetFolderPath(Environment.SpecialFolder.Personal) : Path.GetDirectoryName(animation.FileName) };
      browseButton = new Button { Text = "...", Bounds = new Rectangle(296, 11, 32, 22) };
      browseButton.Click += this.BrowseButtonClick;
      _formatComboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Bounds = new Rectangle(80, 40, 100, 21) };
      _formatComboBox.Items.AddRange(new object[] { "png", "gif", "bmp" });
      _formatComboBox.SelectedIndex = 0;

      this.Text = "Export Frames";
      this.Controls.Add(new Label { Text = "&Folder:", Bounds = new Rectangle(12, 15, 65, 20) });
      this.Controls.Add(_folderTextBox);
      this.Controls.Add(browseButton);
      this.Controls.Add(new Label { Text = "F&ormat:", Bounds = new Rectangle(12, 43, 65, 20) });
      this.Controls.Add(_formatComboBox);
      AnimationDialogs.AddButtons(this, "Export", 340, 78);
    }

    #endregion

    #region Methods

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
      base.OnFormClosing(e);

      if (this.DialogResult == DialogResult.OK)
      {
        string format;

        // Pads to at least two digits, or to the number of digits in the frame count. For example,
        // 9 frames give "frame{0:00}.png", which produces frame01.png, and 120 frames give
        // frame001.png.
        format = "frame{0:" + new string('0', Math.Max(2, _animation.Frames.Count.ToString().Length)) + "}." + _formatComboBox.SelectedItem;

        try
        {
          // CreateDirectory does nothing if the folder already exists.
          Directory.CreateDirectory(_folderTextBox.Text);

          for (int i = 0; i < _animation.Frames.Count; i++)
          {
            using (Bitmap image = _animation.Frames[i].GetImage(AnimationFrameImageType.Base, AnimationFrameImageFlags.Transparent))
            {
              // Numbering starts at 1, so frame index 0 is saved as frame01.
              image.SaveAs(Path.Combine(_folderTextBox.Text, string.Format(format, i + 1)));
            }
          }
        }
        catch (Exception ex)
        {
          MessageWindow.Show(ex, "Failed to export the frames: {0}");
          // Cancelling the close keeps the dialog open after a failure. Files already written stay
          // on disk.
          e.Cancel = true;
        }
      }
    }

    private void BrowseButtonClick(object sender, EventArgs e)
    {
      // The browser opens at the folder currently typed in the text box.
      using (FolderBrowserDialog dialog = new FolderBrowserDialog { SelectedPath = _folderTextBox.Text })
      {
        if (dialog.ShowDialog(this) == DialogResult.OK)
        {
          _folderTextBox.Text = dialog.SelectedPath;
        }
      }
    }

    #endregion
  }

  /// <summary>
  /// Makes a copy of an animation that GIF can store as it is: frames of more than 256 colours are
  /// reduced, optionally to one global palette. The copy is <see cref="OptimizedAnimation"/>.
  /// </summary>
  public class OptimizeAnimationWizard : Dialog
  {
    #region Fields

    private readonly IAnimation _animation;

    private readonly CheckBox _globalPaletteCheckBox;

    private readonly ComboBox _methodComboBox;

    #endregion

    #region Constructors

    public OptimizeAnimationWizard(IAnimation animation)
    {
      _animation = animation;
      _methodComboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Bounds = new Rectangle(130, 40, 150, 21) };
      // The list shows the enum names, and OnFormClosing parses the selected name back with
      // Enum.Parse.
      _methodComboBox.Items.AddRange(Enum.GetNames(typeof(ReductionMethod)));
      _methodComboBox.SelectedItem = ReductionMethod.ErrorDiffusion.ToString();
      _globalPaletteCheckBox = new CheckBox { Text = "Use one &global palette", Bounds = new Rectangle(12, 68, 268, 20) };

      this.Text = "Optimize Animation";
      this.Controls.Add(new Label { Text = "Frames with more than 256 colors are reduced so the animation can be saved as a GIF.", Bounds = new Rectangle(12, 8, 280, 30) });
      this.Controls.Add(new Label { Text = "&Reduction:", Bounds = new Rectangle(12, 43, 115, 20) });
      this.Controls.Add(_methodComboBox);
      this.Controls.Add(_globalPaletteCheckBox);
      AnimationDialogs.AddButtons(this, "OK", 292, 100);
    }

    #endregion

    #region Properties

    public IAnimation OptimizedAnimation { get; private set; }

    #endregion

    #region Methods

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
      base.OnFormClosing(e);

      if (this.DialogResult == DialogResult.OK)
      {
        IAnimation result;
        ReductionMethod method;

        // All changes are made to a clone, so the source animation stays untouched.
        result = _animation.Clone();
        method = (ReductionMethod)Enum.Parse(typeof(ReductionMethod), (string)_methodComboBox.SelectedItem);

        // Only frames with more than 8-bit colour depth are reduced. Other frames keep their
        // colours.
        foreach (IAnimationFrame frame in result.Frames.Where(frame => frame.ColorDepth > Drawing.ColorDepth.Depth8Bit))
        {
          frame.Reduce(method);
        }

        if (_globalPaletteCheckBox.Checked)
        {
          result.ApplyPalette(result.CreatePalette());
        }

        // The property stays null unless the dialog closed with OK.
        this.OptimizedAnimation = result;
      }
    }

    #endregion
  }

  internal static class AnimationDialogs
  {
    #region Static Methods

    /// <summary>
    /// Adds the OK (with the given text) and Cancel buttons at the bottom right and sizes the dialog.
    /// </summary>
    public static void AddButtons(Form dialog, string okText, int width, int top)
    {
      Button okButton;
      Button cancelButton;

      // The buttons are placed from the right edge. For example, width 212 puts OK at 38 and
      // Cancel at 125, so with a width of 75 Cancel ends at 200, leaving a 12-pixel margin.
      okButton = new Button { Text = okText, DialogResult = DialogResult.OK, Bounds = new Rectangle(width - 174, top, 75, 23) };
      cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(width - 87, top, 75, 23) };
      dialog.Controls.Add(okButton);
      dialog.Controls.Add(cancelButton);
      // These settings make Enter press OK and Escape press Cancel.
      dialog.AcceptButton = okButton;
      dialog.CancelButton = cancelButton;
      // The height leaves 35 pixels below the button top. For example, top 50 gives a height of
      // 85.
      dialog.ClientSize = new Size(width, top + 35);
    }

    #endregion
  }
}
