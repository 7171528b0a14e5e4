using System;
using System.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.CopyTools.EndPoint.Zip
{
  partial class ZipEndPointEditor
  {
    #region Instance Fields

    private System.ComponentModel.IContainer components;

    private Label label1;

    private Cyotek.CopyTools.Editors.ComboBoxEx comboBox1;

    private Button _browse;

    private Cyotek.CopyTools.Editors.ParametersMenuButton _parameters;

    private TogglePanel togglePanel1;

    private CheckBox checkBox1;

    private Label label2;

    private CheckBox checkBox2;

    private Line line1;

    private Cyotek.Windows.Forms.TrackBar trackBar1;

    private Label label4;

    private Label label3;

    private WrapLabel label6;

    private CheckBox _zip64Option;

    #endregion

    #region Methods

    /// <summary>
    /// Raises the <see cref="E:System.Windows.Forms.UserControl.Load" /> event.
    /// </summary>
    /// <param name="e">An <see cref="T:System.EventArgs" /> that contains the event data.</param>
    protected override void OnLoad(System.EventArgs e)
    {
      base.OnLoad(e);

      if (!this.IsDesignTime())
      {
        this.togglePanel1.Collapse();
      }
    }

    /// <summary>
    /// Raises the <see cref="E:System.Windows.Forms.Control.Resize" /> event.
    /// </summary>
    /// <param name="e">An <see cref="T:System.EventArgs" /> that contains the event data.</param>
    protected override void OnResize(System.EventArgs e)
    {
      base.OnResize(e);

      System.Drawing.Size size = this.ClientSize;

      this.togglePanel1.Width = size.Width;
      if (!this.togglePanel1.IsCollapsed)
      {
        this.togglePanel1.Height = size.Height - this.togglePanel1.Top;
      }
    }

    private void _browse_Click(object sender, System.EventArgs e)
    {
      using (SaveFileDialog dlg = new SaveFileDialog())
      {
        dlg.InitialDirectory = this.comboBox1.Text;
        dlg.Title = ZipConstants.ProvideZipFileLocation;
        dlg.Filter = ZipConstants.ZipFileFilter;
        dlg.DefaultExt = ZipConstants.ZipFileExtension;

        if (dlg.ShowDialog(this) == DialogResult.OK)
        {
          this.comboBox1.Text = dlg.FileName;
        }
      }
    }

    private void _parameters_MenuClick(object sender, MenuButtonEventArgs e)
    {
      if (e.Item.Tag != null && !String.IsNullOrEmpty(e.Item.Tag.ToString()))
      {
        if (this.comboBox1.SelectionLength != 0)
        {
          this.comboBox1.Text = this.comboBox1.Text.Substring(0, this.comboBox1.SelectionStart) +
              e.Item.Tag + this.comboBox1.Text.Substring(this.comboBox1.SelectionStart + this.comboBox1.SelectionLength);
        }
        else
        {
          int offset;

          offset = this.comboBox1.SelectionStart;
          this.comboBox1.Text = this.comboBox1.Text.Insert(offset, e.Item.Tag.ToString());
          this.comboBox1.SelectionStart = offset + e.Item.Tag.ToString().Length;
        }
      }
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ZipEndPointEditor));
      this.label1 = new System.Windows.Forms.Label();
      this._browse = new System.Windows.Forms.Button();
      this._parameters = new Cyotek.CopyTools.Editors.ParametersMenuButton();
      this.comboBox1 = new Cyotek.CopyTools.Editors.ComboBoxEx();
      this.togglePanel1 = new Cyotek.Windows.Forms.TogglePanel();
      this._zip64Option = new System.Windows.Forms.CheckBox();
      this.label4 = new System.Windows.Forms.Label();
      this.label3 = new System.Windows.Forms.Label();
      this.label6 = new Cyotek.Windows.Forms.WrapLabel();
      this.line1 = new Cyotek.Windows.Forms.Line();
      this.checkBox2 = new System.Windows.Forms.CheckBox();
      this.label2 = new System.Windows.Forms.Label();
      this.trackBar1 = new Cyotek.Windows.Forms.TrackBar();
      this.checkBox1 = new System.Windows.Forms.CheckBox();
      this.togglePanel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).BeginInit();
      this.SuspendLayout();
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(-3, 0);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(108, 13);
      this.label1.TabIndex = 0;
      this.label1.Text = "Zip file destination:";
      // 
      // _browse
      // 
      this._browse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this._browse.Location = new System.Drawing.Point(569, 16);
      this._browse.Name = "_browse";
      this._browse.Size = new System.Drawing.Size(75, 23);
      this._browse.TabIndex = 2;
      this._browse.Text = "&Browse...";
      this._browse.UseVisualStyleBackColor = true;
      this._browse.Click += new System.EventHandler(this._browse_Click);
      // 
      // _parameters
      // 
      this._parameters.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this._parameters.Location = new System.Drawing.Point(650, 16);
      this._parameters.Name = "_parameters";
      this._parameters.Size = new System.Drawing.Size(75, 23);
      this._parameters.TabIndex = 3;
      this._parameters.Text = "&Insert";
      this._parameters.UseVisualStyleBackColor = true;
      this._parameters.MenuClick += new System.EventHandler<Cyotek.Windows.Forms.MenuButtonEventArgs>(this._parameters_MenuClick);
      // 
      // comboBox1
      // 
      this.comboBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.comboBox1.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
      this.comboBox1.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystemDirectories;
      this.comboBox1.FormattingEnabled = true;
      this.comboBox1.ItemHeight = 17;
      this.comboBox1.Location = new System.Drawing.Point(0, 16);
      this.comboBox1.Name = "comboBox1";
      this.comboBox1.Size = new System.Drawing.Size(563, 23);
      this.comboBox1.TabIndex = 1;
      // 
      // togglePanel1
      // 
      this.togglePanel1.Controls.Add(this._zip64Option);
      this.togglePanel1.Controls.Add(this.label4);
      this.togglePanel1.Controls.Add(this.label3);
      this.togglePanel1.Controls.Add(this.label6);
      this.togglePanel1.Controls.Add(this.line1);
      this.togglePanel1.Controls.Add(this.checkBox2);
      this.togglePanel1.Controls.Add(this.label2);
      this.togglePanel1.Controls.Add(this.trackBar1);
      this.togglePanel1.Controls.Add(this.checkBox1);
      this.togglePanel1.Location = new System.Drawing.Point(0, 54);
      this.togglePanel1.Margin = new System.Windows.Forms.Padding(3, 12, 3, 3);
      this.togglePanel1.Name = "togglePanel1";
      this.togglePanel1.Size = new System.Drawing.Size(725, 285);
      this.togglePanel1.TabIndex = 4;
      this.togglePanel1.Text = "Advanced settings";
      // 
      // _zip64Option
      // 
      this._zip64Option.AutoSize = true;
      this._zip64Option.Location = new System.Drawing.Point(3, 71);
      this._zip64Option.Name = "_zip64Option";
      this._zip64Option.Size = new System.Drawing.Size(177, 17);
      this._zip64Option.TabIndex = 2;
      this._zip64Option.Text = "Use ZIP64 extensions (recommended)";
      this._zip64Option.UseVisualStyleBackColor = true;
      // 
      // label4
      // 
      this.label4.AutoSize = true;
      this.label4.Location = new System.Drawing.Point(162, 195);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(27, 13);
      this.label4.TabIndex = 7;
      this.label4.Text = "Max";
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(0, 195);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(24, 13);
      this.label3.TabIndex = 6;
      this.label3.Text = "Min";
      // 
      // label6
      // 
      this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.label6.Location = new System.Drawing.Point(0, 112);
      this.label6.Margin = new System.Windows.Forms.Padding(3, 9, 3, 0);
      this.label6.Name = "label6";
      this.label6.Size = new System.Drawing.Size(722, 26);
      this.label6.TabIndex = 3;
      this.label6.Text = resources.GetString("label6.Text");
      // 
      // line1
      // 
      this.line1.Location = new System.Drawing.Point(3, 98);
      this.line1.Name = "line1";
      this.line1.Size = new System.Drawing.Size(262, 2);
      this.line1.Text = "line1";
      // 
      // checkBox2
      // 
      this.checkBox2.AutoSize = true;
      this.checkBox2.Location = new System.Drawing.Point(3, 48);
      this.checkBox2.Name = "checkBox2";
      this.checkBox2.Size = new System.Drawing.Size(215, 17);
      this.checkBox2.TabIndex = 1;
      this.checkBox2.Text = "Do not use destination for temporary files";
      this.checkBox2.UseVisualStyleBackColor = true;
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(0, 147);
      this.label2.Margin = new System.Windows.Forms.Padding(3, 9, 3, 0);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(95, 13);
      this.label2.TabIndex = 4;
      this.label2.Text = "Compression level:";
      // 
      // trackBar1
      // 
      this.trackBar1.LargeChange = 2;
      this.trackBar1.Location = new System.Drawing.Point(3, 163);
      this.trackBar1.Maximum = 9;
      this.trackBar1.Name = "trackBar1";
      this.trackBar1.Size = new System.Drawing.Size(186, 45);
      this.trackBar1.TabIndex = 5;
      // 
      // checkBox1
      // 
      this.checkBox1.AutoSize = true;
      this.checkBox1.Location = new System.Drawing.Point(3, 25);
      this.checkBox1.Name = "checkBox1";
      this.checkBox1.Size = new System.Drawing.Size(142, 17);
      this.checkBox1.TabIndex = 0;
      this.checkBox1.Text = "Start new file on each run";
      this.checkBox1.UseVisualStyleBackColor = true;
      // 
      // ZipEndPointEditor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.togglePanel1);
      this.Controls.Add(this._parameters);
      this.Controls.Add(this._browse);
      this.Controls.Add(this.comboBox1);
      this.Controls.Add(this.label1);
      this.Name = "ZipEndPointEditor";
      this.Size = new System.Drawing.Size(725, 339);
      this.togglePanel1.ResumeLayout(false);
      this.togglePanel1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    #endregion
  }
}
