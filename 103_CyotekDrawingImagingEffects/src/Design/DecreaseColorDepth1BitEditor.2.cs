/*
 * Lets the user edit a DecreaseColorDepth1BitConfigToken through radio buttons, a threshold
 * spinner and an embedded dither editor. Initialize copies a token's values into the controls, and
 * Apply copies the controls back into a token. Both cast the token and throw InvalidCastException
 * for any other token type. Every control change runs one handler, which enables the dither editor
 * only for error diffusion and then calls UpdateToken. OnResize lays the group boxes out as equal
 * columns.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.Drawing.Imaging.Effects.Hosting;

namespace Cyotek.Drawing.Imaging.Effects.Design
{
    /// <summary>
    /// Provides a visual interface to allow customization of a <see cref="DecreaseColorDepth1BitConfigToken"/>.
    /// </summary>
    [ToolboxItem(false)]
    public sealed partial class DecreaseColorDepth1BitEditor : EffectConfigTokenEditor
    {
        #region Constructors

        public DecreaseColorDepth1BitEditor()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Methods

        protected override void Apply(EffectConfigToken token)
        {
            DecreaseColorDepth1BitConfigToken config;

            config = (DecreaseColorDepth1BitConfigToken)token;

            // Error diffusion is the fallback when neither other button is checked, matching the
            // default case in Initialize.
            if (this.nearestColorRadioButton.Checked)
            {
                config.ReductionMethod = ReductionMethod.NearestColor;
            }
            else if (this.orderedDitherRadioButton.Checked)
            {
                config.ReductionMethod = ReductionMethod.OrderedDither;
            }
            else
            {
                config.ReductionMethod = ReductionMethod.ErrorDiffusion;
            }

            // Grey values is the fallback, so a palette component is always written even if no
            // button is checked.
            if (this.redComponentRadioButton.Checked)
            {
                config.PaletteComponent = PaletteComponent.RedChannel;
            }
            else if (this.greenComponentRadioButton.Checked)
            {
                config.PaletteComponent = PaletteComponent.GreenChannel;
            }
            else if (this.blueComponentRadioButton.Checked)
            {
                config.PaletteComponent = PaletteComponent.BlueChannel;
            }
            else
            {
                config.PaletteComponent = PaletteComponent.GrayValues;
            }

            // The spinner's Maximum is 255, so the cast does not wrap the largest value.
            config.Threshold = (byte)thresholdNumericUpDown.Value;
            config.DitheringTypeName = this.ditherEditor.DitherTypeName;
        }

        protected override void Initialize(EffectConfigToken token)
        {
            DecreaseColorDepth1BitConfigToken config;

            config = (DecreaseColorDepth1BitConfigToken)token;

            // Unknown methods fall to error diffusion. Each Checked assignment can raise
            // CheckedChanged, whose handler calls UpdateToken.
            switch (config.ReductionMethod)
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

            switch (config.PaletteComponent)
            {
                case PaletteComponent.RedChannel:
                    this.redComponentRadioButton.Checked = true;
                    break;
                case PaletteComponent.GreenChannel:
                    this.greenComponentRadioButton.Checked = true;
                    break;
                case PaletteComponent.BlueChannel:
                    this.blueComponentRadioButton.Checked = true;
                    break;
                default:
                    this.grayComponentRadioButton.Checked = true;
                    break;
            }

            this.thresholdNumericUpDown.Value = config.Threshold;

            this.ditherEditor.DitherTypeName = config.DitheringTypeName;
        }

        #endregion

        #region Overridden methods

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            Int32 count;

            // Columns are split evenly among all direct children. For example, a client width of
            // 848 with three group boxes gives a width of 282 at x 0, 282 and 564, and integer
            // division leaves 2 pixels unused.
            count = this.Controls.Count;
            if (count > 0)
            {
                Int32 width;
                Int32 x;
                Size size;

                size = this.ClientSize;
                width = size.Width / count;
                x = 0;

                foreach (Control control in this.Controls)
                {
                    // Subtracting the horizontal margin leaves a gap after each column, and each
                    // column spans the full client height.
                    control.SetBounds(x, 0, width - control.Margin.Horizontal, size.Height);
                    x += width;
                }

                // This runs after the group boxes are resized, so the dither editor fills the
                // reduction group's display area from its fixed top-left corner.
                this.ditherEditor.Width = this.reductionMethodGroupBox.DisplayRectangle.Right - this.ditherEditor.Left;
                this.ditherEditor.Height = this.reductionMethodGroupBox.DisplayRectangle.Bottom - this.ditherEditor.Top;
            }
        }

        private void errorDiffusionRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // The reduction radio buttons, the palette radio buttons, the threshold spinner and
            // the dither editor's name change all share this handler, so any edit refreshes the
            // token.
            this.ditherEditor.Enabled = this.errorDiffusionRadioButton.Checked;
            this.UpdateToken();
        }

        #endregion
    }
}
