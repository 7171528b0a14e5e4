/*
 * Asks for a palette position as a 1-based number and returns it 0-based in GoToIndex when OK is
 * pressed, so the caller should read GoToIndex only after ShowDialog returns OK.
 */
using System;
using System.Windows.Forms;
using Cyotek.Windows.Forms;
using Label = System.Windows.Forms.Label;

namespace Cyotek.ColorPaletteEditor.Windows.Forms
{
  public class GoToDialog : Dialog
  {
    #region Fields

    /// <summary>
    /// Left at 0 unless the OK handler or a caller sets it, so a cancelled dialog also leaves it at
    /// 0.
    /// </summary>
    private int _goToIndex;

    private System.ComponentModel.IContainer components;

    private IntegerUpDown numericUpDownIndex;

    private Button buttonOK;

    private Button buttonCancel;

    private Label labelIndexDescription;

    #endregion

    #region Constructors

    public GoToDialog()
    {
      this.InitializeComponent();
    }

    /// <summary>
    /// The spinner counts from 1, so a stored index of 0 shows as 1 and the largest allowed value
    /// equals the palette's colour count.
    /// </summary>
    public GoToDialog(ColorPalette palette, int index)
      : this()
    {
      this.Palette = palette;
      this.numericUpDownIndex.Maximum = this.Palette.Count;
      this.numericUpDownIndex.Value = index + 1;
    }

    #endregion

    #region Properties

    public int GoToIndex
    {
      get { return _goToIndex; }
      set { _goToIndex = value; }
    }

    #endregion

    #region Methods

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
      // The range label is built here from Palette.Count, replacing the designer text, so it
      // matches the palette given to the constructor.
      labelIndexDescription.Text = string.Format(TranslationProvider.Translate("Index between {0:i} and {1:i}:", 'i'), 1, this.Palette.Count);

      TranslationServices.T(buttonCancel, "Cancel");
      TranslationServices.T(buttonOK, "&OK");
      TranslationServices.T(this, "Go To");
    }

    private void DialogCancelButtonClick(object sender, EventArgs eventArgs)
    {
      this.DialogResult = DialogResult.Cancel;
      this.Close();
    }

    private void DialogOkButtonClick(object sender, EventArgs eventArgs)
    {
      // Converts back to 0-based: entering 5 gives GoToIndex 4.
      this.GoToIndex = this.numericUpDownIndex.Value - 1;
      this.DialogResult = DialogResult.OK;
      this.Close();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.numericUpDownIndex = new IntegerUpDown();
      this.buttonOK = new Button();
      this.buttonCancel = new Button();
      this.labelIndexDescription = new Label();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownIndex)).BeginInit();
      this.SuspendLayout();
      // 
      // numericUpDownIndex
      // 
      this.numericUpDownIndex.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.numericUpDownIndex.Location = new System.Drawing.Point(12, 25);
      this.numericUpDownIndex.Minimum = 1;
      this.numericUpDownIndex.Name = "numericUpDownIndex";
      this.numericUpDownIndex.Size = new System.Drawing.Size(215, 20);
      this.numericUpDownIndex.TabIndex = 1;
      this.numericUpDownIndex.Value = 1;
      // 
      // buttonOK
      // 
      this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonOK.Location = new System.Drawing.Point(71, 52);
      this.buttonOK.Name = "buttonOK";
      this.buttonOK.Size = new System.Drawing.Size(75, 23);
      this.buttonOK.TabIndex = 2;
      this.buttonOK.Text = "&OK";
      this.buttonOK.UseVisualStyleBackColor = true;
      this.buttonOK.Click += new System.EventHandler(this.DialogOkButtonClick);
      // 
      // buttonCancel
      // 
      this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonCancel.DialogResult = DialogResult.Cancel;
      this.buttonCancel.Location = new System.Drawing.Point(152, 52);
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.Size = new System.Drawing.Size(75, 23);
      this.buttonCancel.TabIndex = 3;
      this.buttonCancel.Text = "Cancel";
      this.buttonCancel.UseVisualStyleBackColor = true;
      this.buttonCancel.Click += new System.EventHandler(this.DialogCancelButtonClick);
      // 
      // labelIndexDescription
      // 
      this.labelIndexDescription.AutoSize = true;
      this.labelIndexDescription.Location = new System.Drawing.Point(9, 9);
      this.labelIndexDescription.Name = "labelIndexDescription";
      this.labelIndexDescription.Size = new System.Drawing.Size(108, 13);
      this.labelIndexDescription.TabIndex = 0;
      this.labelIndexDescription.Text = "Index between {0} and {1}:";
      // 
      // GoToDialog
      // 
      this.AcceptButton = this.buttonOK;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.buttonCancel;
      this.ClientSize = new System.Drawing.Size(239, 87);
      this.Controls.Add(this.labelIndexDescription);
      this.Controls.Add(this.buttonCancel);
      this.Controls.Add(this.buttonOK);
      this.Controls.Add(this.numericUpDownIndex);
      this.HelpButton = true;
      this.HelpTopic = "goto";
      this.Name = "GoToDialog";
      this.Text = "Go To";
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownIndex)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion
  }
}
