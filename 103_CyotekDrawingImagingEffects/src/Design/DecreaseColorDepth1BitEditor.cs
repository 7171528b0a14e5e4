/*
 * Declares the editor's child controls and builds three fixed-size group boxes for palette
 * component, reduction method and threshold. It wires every radio button, the threshold spinner
 * and the dither editor's name change to the one handler that refreshes the token. The designer
 * defaults are grey values, error diffusion and a threshold of 127.
 */
namespace Cyotek.Drawing.Imaging.Effects.Design
{
    public sealed partial class DecreaseColorDepth1BitEditor
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private Cyotek.Windows.Forms.GroupBox reductionMethodGroupBox;

        private Cyotek.Windows.Forms.RadioButton nearestColorRadioButton;

        private Cyotek.Windows.Forms.RadioButton errorDiffusionRadioButton;

        private Cyotek.Windows.Forms.RadioButton orderedDitherRadioButton;

        private Cyotek.Windows.Forms.GroupBox paletteComponentGroupBox;

        private Cyotek.Windows.Forms.RadioButton blueComponentRadioButton;

        private Cyotek.Windows.Forms.RadioButton greenComponentRadioButton;

        private Cyotek.Windows.Forms.RadioButton redComponentRadioButton;

        private Cyotek.Windows.Forms.RadioButton grayComponentRadioButton;

        private Cyotek.Windows.Forms.GroupBox miscellaneousGroupBox;

        /// <summary>
        /// Its Maximum of 255 keeps the value inside the byte that Apply casts it to.
        /// </summary>
        private Cyotek.Windows.Forms.IntegerUpDown thresholdNumericUpDown;

        private System.Windows.Forms.Label label1;

        /// <summary>
        /// Placed inside reductionMethodGroupBox; OnResize stretches it to fill that box.
        /// </summary>
        private DitherEditor ditherEditor;

        /// <summary>
        ///     Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        ///     <see langword="true" /> if managed resources should be disposed; otherwise, <see langword="false" />.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so it stays null and this check keeps
            // Dispose from throwing.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.reductionMethodGroupBox = new Cyotek.Windows.Forms.GroupBox();
            this.ditherEditor = new Cyotek.Drawing.Imaging.Effects.Design.DitherEditor();
            this.errorDiffusionRadioButton = new Cyotek.Windows.Forms.RadioButton();
            this.orderedDitherRadioButton = new Cyotek.Windows.Forms.RadioButton();
            this.nearestColorRadioButton = new Cyotek.Windows.Forms.RadioButton();
            this.paletteComponentGroupBox = new Cyotek.Windows.Forms.GroupBox();
            this.blueComponentRadioButton = new Cyotek.Windows.Forms.RadioButton();
            this.greenComponentRadioButton = new Cyotek.Windows.Forms.RadioButton();
            this.redComponentRadioButton = new Cyotek.Windows.Forms.RadioButton();
            this.grayComponentRadioButton = new Cyotek.Windows.Forms.RadioButton();
            this.miscellaneousGroupBox = new Cyotek.Windows.Forms.GroupBox();
            this.thresholdNumericUpDown = new Cyotek.Windows.Forms.IntegerUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.reductionMethodGroupBox.SuspendLayout();
            this.paletteComponentGroupBox.SuspendLayout();
            this.miscellaneousGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.thresholdNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // reductionMethodGroupBox
            // 
            this.reductionMethodGroupBox.Borders = System.Windows.Forms.Border3DSide.All;
            this.reductionMethodGroupBox.Controls.Add(this.ditherEditor);
            this.reductionMethodGroupBox.Controls.Add(this.errorDiffusionRadioButton);
            this.reductionMethodGroupBox.Controls.Add(this.orderedDitherRadioButton);
            this.reductionMethodGroupBox.Controls.Add(this.nearestColorRadioButton);
            this.reductionMethodGroupBox.Location = new System.Drawing.Point(215, 0);
            this.reductionMethodGroupBox.Name = "reductionMethodGroupBox";
            this.reductionMethodGroupBox.Size = new System.Drawing.Size(209, 190);
            this.reductionMethodGroupBox.TabIndex = 1;
            this.reductionMethodGroupBox.TabStop = false;
            this.reductionMethodGroupBox.Text = "Reduction Method";
            // 
            // ditherEditor
            // 
            this.ditherEditor.Location = new System.Drawing.Point(30, 70);
            this.ditherEditor.Margin = new System.Windows.Forms.Padding(0);
            this.ditherEditor.Name = "ditherEditor";
            this.ditherEditor.Size = new System.Drawing.Size(173, 114);
            this.ditherEditor.TabIndex = 3;
            this.ditherEditor.DitherTypeNameChanged += new System.EventHandler(this.errorDiffusionRadioButton_CheckedChanged);
            // 
            // errorDiffusionRadioButton
            // 
            this.errorDiffusionRadioButton.AutoSize = true;
            this.errorDiffusionRadioButton.Checked = true;
            this.errorDiffusionRadioButton.Location = new System.Drawing.Point(11, 52);
            this.errorDiffusionRadioButton.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.errorDiffusionRadioButton.Name = "errorDiffusionRadioButton";
            this.errorDiffusionRadioButton.Size = new System.Drawing.Size(89, 17);
            this.errorDiffusionRadioButton.TabIndex = 2;
            this.errorDiffusionRadioButton.TabStop = true;
            this.errorDiffusionRadioButton.Text = "&Error diffusion";
            this.errorDiffusionRadioButton.UseVisualStyleBackColor = true;
            this.errorDiffusionRadioButton.CheckedChanged += new System.EventHandler(this.errorDiffusionRadioButton_CheckedChanged);
            // 
            // orderedDitherRadioButton
            // 
            this.orderedDitherRadioButton.AutoSize = true;
            this.orderedDitherRadioButton.Location = new System.Drawing.Point(11, 34);
            this.orderedDitherRadioButton.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.orderedDitherRadioButton.Name = "orderedDitherRadioButton";
            this.orderedDitherRadioButton.Size = new System.Drawing.Size(92, 17);
            this.orderedDitherRadioButton.TabIndex = 1;
            this.orderedDitherRadioButton.Text = "Ordered &dither";
            this.orderedDitherRadioButton.UseVisualStyleBackColor = true;
            this.orderedDitherRadioButton.CheckedChanged += new System.EventHandler(this.errorDiffusionRadioButton_CheckedChanged);
            // 
            // nearestColorRadioButton
            // 
            this.nearestColorRadioButton.AutoSize = true;
            this.nearestColorRadioButton.Location = new System.Drawing.Point(11, 16);
            this.nearestColorRadioButton.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.nearestColorRadioButton.Name = "nearestColorRadioButton";
            this.nearestColorRadioButton.Size = new System.Drawing.Size(94, 17);
            this.nearestColorRadioButton.TabIndex = 0;
            this.nearestColorRadioButton.Text = "&Nearest colour";
            this.nearestColorRadioButton.UseVisualStyleBackColor = true;
            this.nearestColorRadioButton.CheckedChanged += new System.EventHandler(this.errorDiffusionRadioButton_CheckedChanged);
            // 
            // paletteComponentGroupBox
            // 
            this.paletteComponentGroupBox.Borders = System.Windows.Forms.Border3DSide.All;
            this.paletteComponentGroupBox.Controls.Add(this.blueComponentRadioButton);
            this.paletteComponentGroupBox.Controls.Add(this.greenComponentRadioButton);
            this.paletteComponentGroupBox.Controls.Add(this.redComponentRadioButton);
            this.paletteComponentGroupBox.Controls.Add(this.grayComponentRadioButton);
            this.paletteComponentGroupBox.Location = new System.Drawing.Point(0, 0);
            this.paletteComponentGroupBox.Name = "paletteComponentGroupBox";
            this.paletteComponentGroupBox.Size = new System.Drawing.Size(209, 190);
            this.paletteComponentGroupBox.TabIndex = 0;
            this.paletteComponentGroupBox.TabStop = false;
            this.paletteComponentGroupBox.Text = "Palette Component";
            // 
            // blueComponentRadioButton
            // 
            this.blueComponentRadioButton.AutoSize = true;
            this.blueComponentRadioButton.Location = new System.Drawing.Point(11, 70);
            this.blueComponentRadioButton.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.blueComponentRadioButton.Name = "blueComponentRadioButton";
            this.blueComponentRadioButton.Size = new System.Drawing.Size(87, 17);
            this.blueComponentRadioButton.TabIndex = 3;
            this.blueComponentRadioButton.Text = "&Blue channel";
            this.blueComponentRadioButton.UseVisualStyleBackColor = true;
            this.blueComponentRadioButton.CheckedChanged += new System.EventHandler(this.errorDiffusionRadioButton_CheckedChanged);
            // 
            // greenComponentRadioButton
            // 
            this.greenComponentRadioButton.AutoSize = true;
            this.greenComponentRadioButton.Location = new System.Drawing.Point(11, 52);
            this.greenComponentRadioButton.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.greenComponentRadioButton.Name = "greenComponentRadioButton";
            this.greenComponentRadioButton.Size = new System.Drawing.Size(95, 17);
            this.greenComponentRadioButton.TabIndex = 2;
            this.greenComponentRadioButton.Text = "&Green channel";
            this.greenComponentRadioButton.UseVisualStyleBackColor = true;
            this.greenComponentRadioButton.CheckedChanged += new System.EventHandler(this.errorDiffusionRadioButton_CheckedChanged);
            // 
            // redComponentRadioButton
            // 
            this.redComponentRadioButton.AutoSize = true;
            this.redComponentRadioButton.Location = new System.Drawing.Point(11, 34);
            this.redComponentRadioButton.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.redComponentRadioButton.Name = "redComponentRadioButton";
            this.redComponentRadioButton.Size = new System.Drawing.Size(86, 17);
            this.redComponentRadioButton.TabIndex = 1;
            this.redComponentRadioButton.Text = "&Red channel";
            this.redComponentRadioButton.UseVisualStyleBackColor = true;
            this.redComponentRadioButton.CheckedChanged += new System.EventHandler(this.errorDiffusionRadioButton_CheckedChanged);
            // 
            // grayComponentRadioButton
            // 
            this.grayComponentRadioButton.AutoSize = true;
            this.grayComponentRadioButton.Checked = true;
            this.grayComponentRadioButton.Location = new System.Drawing.Point(11, 16);
            this.grayComponentRadioButton.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.grayComponentRadioButton.Name = "grayComponentRadioButton";
            this.grayComponentRadioButton.Size = new System.Drawing.Size(81, 17);
            this.grayComponentRadioButton.TabIndex = 0;
            this.grayComponentRadioButton.TabStop = true;
            this.grayComponentRadioButton.Text = "Grey &values";
            this.grayComponentRadioButton.UseVisualStyleBackColor = true;
            this.grayComponentRadioButton.CheckedChanged += new System.EventHandler(this.errorDiffusionRadioButton_CheckedChanged);
            // 
            // miscellaneousGroupBox
            // 
            this.miscellaneousGroupBox.Borders = System.Windows.Forms.Border3DSide.All;
            this.miscellaneousGroupBox.Controls.Add(this.thresholdNumericUpDown);
            this.miscellaneousGroupBox.Controls.Add(this.label1);
            this.miscellaneousGroupBox.Location = new System.Drawing.Point(430, 3);
            this.miscellaneousGroupBox.Name = "miscellaneousGroupBox";
            this.miscellaneousGroupBox.Size = new System.Drawing.Size(209, 190);
            this.miscellaneousGroupBox.TabIndex = 3;
            this.miscellaneousGroupBox.TabStop = false;
            this.miscellaneousGroupBox.Text = "Miscelleneous";
            // 
            // thresholdNumericUpDown
            // 
            this.thresholdNumericUpDown.Location = new System.Drawing.Point(14, 32);
            this.thresholdNumericUpDown.Maximum = 255;
            this.thresholdNumericUpDown.Name = "thresholdNumericUpDown";
            this.thresholdNumericUpDown.Size = new System.Drawing.Size(58, 20);
            this.thresholdNumericUpDown.TabIndex = 1;
            this.thresholdNumericUpDown.Value = 127;
            this.thresholdNumericUpDown.ValueChanged += new System.EventHandler(this.errorDiffusionRadioButton_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(11, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(132, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Black and white &threshold:";
            // 
            // DecreaseColorDepth1BitEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.paletteComponentGroupBox);
            this.Controls.Add(this.reductionMethodGroupBox);
            this.Controls.Add(this.miscellaneousGroupBox);
            this.Name = "DecreaseColorDepth1BitEditor";
            this.Size = new System.Drawing.Size(848, 288);
            this.reductionMethodGroupBox.ResumeLayout(false);
            this.reductionMethodGroupBox.PerformLayout();
            this.paletteComponentGroupBox.ResumeLayout(false);
            this.paletteComponentGroupBox.PerformLayout();
            this.miscellaneousGroupBox.ResumeLayout(false);
            this.miscellaneousGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.thresholdNumericUpDown)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
