/*
 * Edits a DecreaseColorDepth8BitConfigToken through radio buttons, a dither editor, a palette file
 * box and a color count. Initialize copies the token into the controls and caches its palette, and
 * Apply writes the control state and cached palette back. Every option control is wired to one
 * handler, which enables or disables the dither editor and file box and then calls UpdateToken.
 * Choosing a file loads a palette into the cache. Validation requires that cache when the custom
 * palette is selected, and OnResize lays the groups out as equal columns.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Cyotek.Drawing.Color;
using Cyotek.Drawing.Imaging.Effects.Hosting;
using Cyotek.Windows.Forms;

namespace Cyotek.Drawing.Imaging.Effects.Design
{
  public partial class DecreaseColorDepth8BitEditorBase : EffectConfigTokenEditor
  {
    #region Private Fields

    /// <summary>
    /// Holds the palette taken from the token or from the last file that loaded; Apply hands this
    /// same array to the token.
    /// </summary>
    private ArgbColor[] _palette;

    #endregion Private Fields

    #region Public Constructors

    public DecreaseColorDepth8BitEditorBase()
    {
      this.InitializeComponent();
    }

    /// <summary>
    /// The Options group holding the color count starts hidden in the designer; passing true shows
    /// it.
    /// </summary>
    public DecreaseColorDepth8BitEditorBase(bool enableOptions)
      : this()
    {
      this.miscellaneousGroupBox.Visible = enableOptions;
    }

    #endregion Public Constructors

    #region Protected Methods

    /// <summary>
    /// The cast throws if the token is another type; error diffusion and the octree palette are the
    /// fallbacks when neither of the other buttons in their group is checked.
    /// </summary>
    protected override void Apply(EffectConfigToken token)
    {
      DecreaseColorDepth8BitConfigToken typedToken;

      typedToken = (DecreaseColorDepth8BitConfigToken)token;

      if (this.nearestColorRadioButton.Checked)
      {
        typedToken.ReductionMethod = ReductionMethod.NearestColor;
      }
      else if (this.orderedDitherRadioButton.Checked)
      {
        typedToken.ReductionMethod = ReductionMethod.OrderedDither;
      }
      else
      {
        typedToken.ReductionMethod = ReductionMethod.ErrorDiffusion;
      }

      if (this.customRadioButton.Checked)
      {
        typedToken.PaletteMode = PaletteMode.Custom;
      }
      else
      {
        typedToken.PaletteMode = PaletteMode.OptimizedOctree;
      }

      typedToken.DitheringTypeName = this.ditherEditor.DitherTypeName;

      typedToken.Palette = _palette;
      typedToken.MaxColors = this.colorCountNumericUpDown.Value;
    }

    /// <summary>
    /// Any ReductionMethod other than the two named cases selects error diffusion, and any palette
    /// mode other than Custom selects the octree.
    /// </summary>
    protected override void Initialize(EffectConfigToken token)
    {
      DecreaseColorDepth8BitConfigToken typedToken;

      typedToken = (DecreaseColorDepth8BitConfigToken)token;

      // Reduction Method
      switch (typedToken.ReductionMethod)
      {
        case ReductionMethod.NearestColor:
          this.nearestColorRadioButton.Checked = true;
          break;

        case ReductionMethod.OrderedDither:
          this.orderedDitherRadioButton.Checked = true;
          break;

        default:
          this.errorDiffusionRadioButton.Checked = true;
          break;
      }

      // Custom Palette
      if (typedToken.PaletteMode == PaletteMode.Custom)
      {
        this.customRadioButton.Checked = true;
      }
      else
      {
        this.octreeRadioButton.Checked = true;
      }

      this.ditherEditor.DitherTypeName = typedToken.DitheringTypeName;

      // Caching the token's palette lets validation and Apply succeed with a custom palette even
      // when no file is picked in this session.
      _palette = typedToken.Palette;

      this.colorCountNumericUpDown.Value = typedToken.MaxColors;
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
      if (this.IsRunTime())
      {
        this.customPaletteFileNameEditBox.Filter = ColorContainerPersistenceSupport.DefaultOpenFilter;
        this.customPaletteFileNameEditBox.DefaultExt = "pal";
        this.customPaletteFileNameEditBox.DialogTitle = "Open Palette File";
      }
    }

    protected override void OnResize(EventArgs e)
    {
      int controlCount;

      base.OnResize(e);

      // For example, three groups in a client width of 848 give itemWidth 282 (integer division
      // drops 2), placed at x 0, 282 and 564. The hidden Options group still counts and keeps its
      // column.
      controlCount = this.Controls.Count;

      if (controlCount > 0)
      {
        int itemWidth;
        int x;
        Size clientSize;

        clientSize = this.ClientSize;
        itemWidth = clientSize.Width / controlCount;
        x = 0;

        foreach (Control control in this.Controls)
        {
          control.SetBounds(x, 0, itemWidth - control.Margin.Horizontal, clientSize.Height);
          x += itemWidth;
        }

        // Stretches the dither editor from its current top-left corner to the group's display
        // rectangle, so it fills the rest of the group.
        this.ditherEditor.Width = this.reductionMethodGroupBox.DisplayRectangle.Right - this.ditherEditor.Left;
        this.ditherEditor.Height = this.reductionMethodGroupBox.DisplayRectangle.Bottom - this.ditherEditor.Top;

        this.customPaletteFileNameEditBox.Width = this.paletteComponentGroupBox.DisplayRectangle.Right - this.customPaletteFileNameEditBox.Left;
      }
    }

    /// <summary>
    /// The custom palette check runs only if base validation passed, and it fails on a null or
    /// empty cached palette.
    /// </summary>
    protected override bool ValidateToken(bool silent)
    {
      bool result;

      result = base.ValidateToken(silent);

      if (result && this.customRadioButton.Checked)
      {
        // Validate custom palette
        if (_palette == null || (_palette.Length == 0))
        {
          base.Host.ModalValidationError(silent, this.customRadioButton, "Custom palette is either not specified, or is invalid.");
          result = false;
        }
      }

      return result;
    }

    /// <summary>
    /// Each text change tries a load, and a failed load leaves the cached palette unchanged.
    /// </summary>
    private void customPaletteFileNameEditBox_TextChanged(object sender, EventArgs e)
    {
      this.LoadPalette(this.customPaletteFileNameEditBox.Text);
    }

    /// <summary>
    /// Shared by all radio buttons, the color count and the dither type: the dither editor is
    /// enabled only for error diffusion, and the file box only for a custom palette.
    /// </summary>
    private void errorDiffusionRadioButton_CheckedChanged(object sender, EventArgs e)
    {
      this.ditherEditor.Enabled = this.errorDiffusionRadioButton.Checked;
      this.customPaletteFileNameEditBox.Enabled = this.customRadioButton.Checked;
      this.UpdateToken();
    }

    #endregion Protected Methods

    #region Private Methods

    /// <summary>
    /// The serializer is chosen from the file name. Unreadable streams, deserialize errors and IO
    /// errors all end in the error box with the innermost message, before the cache is touched.
    /// </summary>
    private void LoadPalette(string fileName)
    {
      try
      {
        ColorContainerSerializer serializer;

        serializer = ColorContainerPersistenceSupport.GetSerializer(fileName);

        if (serializer != null)
        {
          ColorCollection container;

          using (FileStream stream = File.OpenRead(fileName))
          {
            if (!serializer.CanDeserializeFrom(stream))
            {
              throw new InvalidOperationException("Serializer does not support reading palettes.");
            }

            container = serializer.Deserialize(stream).Flatten();
          }

          if (container != null)
          {
            // Each color passes through its ARGB integer into an ArgbColor, and UpdateToken then
            // pushes the new palette to the token.
            _palette = container.Select(color => new ArgbColor(System.Drawing.Color.FromArgb(color.ToArgb()))).ToArray();
            this.UpdateToken();
          }
        }
        else
        {
          MessageBox.Show("Sorry, unable to open palette, the file format is not supported or is not recognized.", "Load Palette", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show(string.Format("Sorry, unable to open palette. {0}", ex.GetBaseException().Message), "Load Palette", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    #endregion Private Methods
  }
}
