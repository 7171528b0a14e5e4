/*
 * Edits an OutputOptions object through the designer-built controls: image format, output file
 * name with a parameter menu, and a leading-zero style that is shown only for
 * ProjectOutputOptions. Assigning a non-null OutputOptions calls ReloadSettings, which copies the
 * values into the controls, and Apply copies the control values back. While AutoApply is true,
 * each control's change handler calls Apply at once. Project must be set before OutputOptions,
 * because loading the file name calls Project.GetRelativeFileName.
 */
namespace Cyotek.Slicr.Ui
{
  using System;
  using System.ComponentModel;
  using System.Windows.Forms;
  using Cyotek.Slicr.Resources;
  using Cyotek.Windows.Forms;

  public partial class OutputOptionsEditor : UserControl
  {
    #region Instance Fields

    private bool _allowDefaultFormat;

    private bool _autoApply;

    private OutputOptions _outputOptions;

    /// <summary>
    /// Created on the first reload with a non-null OutputOptions and bound to txtFileName.
    /// </summary>
    private ComboBoxMru _mruHelper;

    private SlicrProject _project;

    #endregion

    #region Constructors

    public OutputOptionsEditor()
    {
      this.InitializeComponent();

      // Matches the DefaultValue(true) attribute on AllowDefaultFormat.
      _allowDefaultFormat = true;

      pbFileName.Populate(ValueMenuDefinitions.GetFileNameItems());
    }

    #endregion

    #region Properties

    [Category("Behavior")]
    [DefaultValue(true)]
    public bool AllowDefaultFormat
    {
      get { return _allowDefaultFormat; }
      set { _allowDefaultFormat = value; }
    }

    [Category("Behavior")]
    [DefaultValue(false)]
    public bool AutoApply
    {
      get { return _autoApply; }
      set { _autoApply = value; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual OutputOptions OutputOptions
    {
      get { return _outputOptions; }
      set
      {
        _outputOptions = value;

        // Assigning null leaves the controls showing the previous values.
        if (this.OutputOptions != null)
        {
          this.ReloadSettings();
        }
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public SlicrProject Project
    {
      get { return _project; }
      set { _project = value; }
    }

    #endregion

    #region Methods

    public void Apply()
    {
      if (this.OutputOptions != null)
      {
        // SelectedIndex -1 means nothing is chosen, so the stored ImageFormat is kept.
        if (cmbFormat.SelectedIndex != -1)
        {
          this.OutputOptions.ImageFormat = cmbFormat.Value;
        }

        this.OutputOptions.FileName = txtFileName.Text;

        // Only ProjectOutputOptions carry a leading-zero style; for other options the combo is
        // hidden by LoadLeadingZeros and ignored here.
        if (_outputOptions is ProjectOutputOptions options)
        {
          options.LeadingZeroStyle = cmbLeadingZeros.GetValue(LeadingZeroStyle.Off);
        }
      }
    }

    public void ReloadSettings()
    {
      if (this.OutputOptions != null)
      {
        if (_mruHelper == null)
        {
          _mruHelper = new ComboBoxMru(SR.MruSubKey, txtFileName);
        }

        bool autoApply = this.AutoApply;

        // Setting the controls raises their change events; turning AutoApply off stops those
        // handlers from calling Apply and writing half-loaded values back. The finally block
        // restores the caller's setting even if a load step throws.
        this.AutoApply = false;
        try
        {
          this.LoadFileName();
          this.LoadFormat();
          this.LoadLeadingZeros();
        }
        finally
        {
          this.AutoApply = autoApply;
        }
      }
    }

    private void cmbFileName_TextChanged(object sender, EventArgs e)
    {
      if (this.AutoApply)
      {
        this.Apply();
      }
    }

    private void cmbFormat_SelectedIndexChanged(object sender, EventArgs e)
    {
      // The settings link is enabled only for JPEG, the one format with an options dialog here.
      linkFormatSettings.Enabled = cmbFormat.Value == SliceImageFormat.Jpeg;

      if (this.AutoApply)
      {
        this.Apply();
      }
    }

    private void linkFormatSettings_Click(object sender, EventArgs e)
    {
      if (cmbFormat.Value == SliceImageFormat.Jpeg)
      {
        // The dialog is given the edited OutputOptions itself.
        using (JpegImageFormatOptionsDialog dialog = new JpegImageFormatOptionsDialog(this.OutputOptions))
        {
          dialog.Run();
        }
      }
      else
      {
        MessageWindow.Show(SR.NoDialogForFileFormat, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
      }
    }

    private void LeadingZeroStyleComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (this.AutoApply)
      {
        this.Apply();
      }
    }

    private void LoadFileName()
    {
      // Shown relative to the project; Apply stores the text as typed.
      txtFileName.Text = this.Project.GetRelativeFileName(this.OutputOptions.FileName);
    }

    private void LoadFormat()
    {
      cmbFormat.Value = this.OutputOptions.ImageFormat;
    }

    private void LoadLeadingZeros()
    {
      bool visible = _outputOptions is ProjectOutputOptions;

      lblLeadingZeros.Visible = visible;
      cmbLeadingZeros.Visible = visible;

      if (visible)
      {
        cmbLeadingZeros.SetValue(((ProjectOutputOptions)_outputOptions).LeadingZeroStyle);
      }
    }

    #endregion
  }
}
