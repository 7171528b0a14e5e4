/*
 * Edits a WebCrawlerProject's throttling: one of three limit modes, per-second and per-minute
 * request limits, a flag to enforce the limits, and a request timeout. ReadSettings copies the
 * project values into the controls and checks the radio button that matches LimitMode.
 * WriteSettings maps the checked button back to a LimitMode and copies the values back, converting
 * the timeout between milliseconds and seconds.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui.Design
{
  public class LimitsEditor : BaseSettingsEditor
  {
    #region Instance Fields

    private System.ComponentModel.IContainer _components;

    private Cyotek.Windows.Forms.GroupBox _groupBox1;

    private RadioButton _radioButton1;

    private RadioButton _radioButton2;

    private Cyotek.Windows.Forms.IntegerUpDown _requestsPerSecondLimitUpDown;

    private System.Windows.Forms.Label _label1;

    private Cyotek.Windows.Forms.IntegerUpDown _requestsPerMinuteLimitUpDown;

    private System.Windows.Forms.Label _label2;

    private RadioButton _radioButton4;

    private CheckBox _checkBox1;

    private Cyotek.Windows.Forms.Line _line1;

    private Cyotek.Windows.Forms.IntegerUpDown _requestTimeoutUpDown;

    private System.Windows.Forms.Label _label3;

    private Cyotek.Windows.Forms.Line _line2;

    private System.Windows.Forms.Label _label4;

    #endregion

    #region  Constructors 

    public LimitsEditor()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Methods

    public override void ReadSettings()
    {
      WebCrawlerProject project;

      this.IsUpdating = true;

      project = this.Settings;

      _requestsPerSecondLimitUpDown.Value = project.RequestsPerSecondLimit;
      _requestsPerMinuteLimitUpDown.Value = project.RequestsPerMinuteLimit;
      // Setting the spinner values above can raise their ValueChanged handlers, which check radio
      // buttons, so all three are cleared here. That leaves the switch below as the only thing
      // that picks the selection.
      _radioButton4.Checked = false;
      _checkBox1.Checked = project.EnforceLimitChecks;
      _radioButton1.Checked = false;
      _radioButton2.Checked = false;
      // The project holds the timeout in milliseconds and the spinner shows whole seconds. For
      // example, 30000 shows as 30, 1500 is truncated to 1, and zero or a negative value shows as
      // 0.
      _requestTimeoutUpDown.Value = project.RequestTimeout > 0 ? project.RequestTimeout / 1000 : 0;

      // A LimitMode outside these three cases leaves every button clear, and WriteSettings then
      // saves it as SecondsBetweenRequests.
      switch (project.LimitMode)
      {
        case LimitMode.SecondsBetweenRequests:
          _radioButton1.Checked = true;
          break;
        case LimitMode.SecondsBetweenPageRequests:
          _radioButton2.Checked = true;
          break;
        case LimitMode.RequestsPerSecond:
          _radioButton4.Checked = true;
          break;
      }

      base.ReadSettings();
    }

    public override void WriteSettings()
    {
      WebCrawlerProject targetObject;

      targetObject = this.Settings;

      // Buttons are tested in this order, and any other state, including none checked, falls back
      // to SecondsBetweenRequests.
      if (_radioButton2.Checked)
      {
        targetObject.LimitMode = LimitMode.SecondsBetweenPageRequests;
      }
      else if (_radioButton4.Checked)
      {
        targetObject.LimitMode = LimitMode.RequestsPerSecond;
      }
      else
      {
        targetObject.LimitMode = LimitMode.SecondsBetweenRequests;
      }

      targetObject.RequestsPerSecondLimit = _requestsPerSecondLimitUpDown.Value;
      targetObject.RequestsPerMinuteLimit = _requestsPerMinuteLimitUpDown.Value;
      targetObject.EnforceLimitChecks= _checkBox1.Checked;
      // Converts seconds back to milliseconds, so a loaded 1500 comes back as 1000. The spinner
      // maximum of 3600 caps this at 3,600,000.
      targetObject.RequestTimeout = _requestTimeoutUpDown.Value * 1000;

      base.WriteSettings();
    }

    /// <summary>
    /// Editing this spinner checks _radioButton2, and WinForms then unchecks the other radio
    /// buttons in the group box.
    /// </summary>
    private void RequestsPerSecondLimitUpDown_ValueChanged(object sender, EventArgs e)
    {
      _radioButton2.Checked = true;
    }

    private void RequestsPerMinuteLimitUpDown_ValueChanged(object sender, EventArgs e)
    {
      _radioButton4.Checked = true;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (_components != null))
      {
        _components.Dispose();
      }

      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      _groupBox1 = new Cyotek.Windows.Forms.GroupBox();
      _checkBox1 = new System.Windows.Forms.CheckBox();
      _line1 = new Cyotek.Windows.Forms.Line();
      _requestsPerMinuteLimitUpDown = new Cyotek.Windows.Forms.IntegerUpDown();
      _label1 = new System.Windows.Forms.Label();
      _radioButton4 = new System.Windows.Forms.RadioButton();
      _requestsPerSecondLimitUpDown = new Cyotek.Windows.Forms.IntegerUpDown();
      _label2 = new System.Windows.Forms.Label();
      _radioButton1 = new System.Windows.Forms.RadioButton();
      _radioButton2 = new System.Windows.Forms.RadioButton();
      _line2 = new Cyotek.Windows.Forms.Line();
      _requestTimeoutUpDown = new Cyotek.Windows.Forms.IntegerUpDown();
      _label3 = new System.Windows.Forms.Label();
      _label4 = new System.Windows.Forms.Label();

      _groupBox1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)_requestsPerMinuteLimitUpDown).BeginInit();
      ((System.ComponentModel.ISupportInitialize)_requestsPerSecondLimitUpDown).BeginInit();
      ((System.ComponentModel.ISupportInitialize)_requestTimeoutUpDown).BeginInit();

      this.SuspendLayout();
      // 
      // groupBox1
      // 
      _groupBox1.Controls.Add(_label4);
      _groupBox1.Controls.Add(_requestTimeoutUpDown);
      _groupBox1.Controls.Add(_label3);
      _groupBox1.Controls.Add(_line2);
      _groupBox1.Controls.Add(_checkBox1);
      _groupBox1.Controls.Add(_line1);
      _groupBox1.Controls.Add(_requestsPerMinuteLimitUpDown);
      _groupBox1.Controls.Add(_label1);
      _groupBox1.Controls.Add(_radioButton4);
      _groupBox1.Controls.Add(_requestsPerSecondLimitUpDown);
      _groupBox1.Controls.Add(_label2);
      _groupBox1.Controls.Add(_radioButton1);
      _groupBox1.Controls.Add(_radioButton2);
      _groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
      _groupBox1.Location = new System.Drawing.Point(0, 0);
      _groupBox1.Name = "_groupBox1";
      _groupBox1.Size = new System.Drawing.Size(433, 265);
      _groupBox1.TabIndex = 0;
      _groupBox1.TabStop = false;
      _groupBox1.Text = "Throttling Options";
      // 
      // _checkBox1
      // 
      _checkBox1.AutoSize = true;
      _checkBox1.Location = new System.Drawing.Point(11, 148);
      _checkBox1.Name = "_checkBox1";
      _checkBox1.Size = new System.Drawing.Size(121, 17);
      _checkBox1.TabIndex = 8;
      _checkBox1.Text = "Enforce throttle limits";
      _checkBox1.UseVisualStyleBackColor = true;
      // 
      // _line1
      // 
      _line1.Location = new System.Drawing.Point(11, 140);
      _line1.Name = "_line1";
      _line1.Size = new System.Drawing.Size(250, 2);
      _line1.Text = "_line1";
      // 
      // _requestsPerMinuteLimitUpDown
      // 
      _requestsPerMinuteLimitUpDown.Location = new System.Drawing.Point(194, 114);
      _requestsPerMinuteLimitUpDown.Name = "_requestsPerMinuteLimitUpDown";
      _requestsPerMinuteLimitUpDown.Size = new System.Drawing.Size(67, 20);
      _requestsPerMinuteLimitUpDown.TabIndex = 6;
      _requestsPerMinuteLimitUpDown.ValueChanged += new System.EventHandler(this.RequestsPerMinuteLimitUpDown_ValueChanged);
      // 
      // _label1
      // 
      _label1.AutoSize = true;
      _label1.Location = new System.Drawing.Point(35, 116);
      _label1.Name = "_label1";
      _label1.Size = new System.Drawing.Size(149, 13);
      _label1.TabIndex = 5;
      _label1.Text = "Maximum Requests Per Minute:";
      // 
      // _radioButton4
      // 
      _radioButton4.AutoSize = true;
      _radioButton4.Location = new System.Drawing.Point(11, 91);
      _radioButton4.Name = "_radioButton4";
      _radioButton4.Size = new System.Drawing.Size(153, 17);
      _radioButton4.TabIndex = 4;
      _radioButton4.TabStop = true;
      _radioButton4.Text = "Maximum Requests per Second:";
      _radioButton4.UseVisualStyleBackColor = true;
      // 
      // _requestsPerSecondLimitUpDown
      // 
      _requestsPerSecondLimitUpDown.Location = new System.Drawing.Point(194, 65);
      _requestsPerSecondLimitUpDown.Name = "_requestsPerSecondLimitUpDown";
      _requestsPerSecondLimitUpDown.Size = new System.Drawing.Size(67, 20);
      _requestsPerSecondLimitUpDown.TabIndex = 3;
      _requestsPerSecondLimitUpDown.ValueChanged += new System.EventHandler(this.RequestsPerSecondLimitUpDown_ValueChanged);
      // 
      // _label2
      // 
      _label2.AutoSize = true;
      _label2.Location = new System.Drawing.Point(35, 67);
      _label2.Name = "_label2";
      _label2.Size = new System.Drawing.Size(153, 13);
      _label2.TabIndex = 2;
      _label2.Text = "Maximum Requests Per Second:";
      // 
      // _radioButton1
      // 
      _radioButton1.AutoSize = true;
      _radioButton1.Location = new System.Drawing.Point(11, 19);
      _radioButton1.Name = "_radioButton1";
      _radioButton1.Size = new System.Drawing.Size(102, 17);
      _radioButton1.TabIndex = 0;
      _radioButton1.TabStop = true;
      _radioButton1.Text = "All Requests Delay:";
      _radioButton1.UseVisualStyleBackColor = true;
      // 
      // _radioButton2
      // 
      _radioButton2.AutoSize = true;
      _radioButton2.Location = new System.Drawing.Point(11, 42);
      _radioButton2.Name = "_radioButton2";
      _radioButton2.Size = new System.Drawing.Size(157, 17);
      _radioButton2.TabIndex = 1;
      _radioButton2.TabStop = true;
      _radioButton2.Text = "Page Request Only Delay:";
      _radioButton2.UseVisualStyleBackColor = true;
      // 
      // _line2
      // 
      _line2.Location = new System.Drawing.Point(11, 171);
      _line2.Name = "_line2";
      _line2.Size = new System.Drawing.Size(250, 2);
      _line2.Text = "_line2";
      // 
      // _requestTimeoutUpDown
      // 
      _requestTimeoutUpDown.Location = new System.Drawing.Point(101, 179);
      _requestTimeoutUpDown.Maximum = 3600;
      _requestTimeoutUpDown.Name = "_requestTimeoutUpDown";
      _requestTimeoutUpDown.Size = new System.Drawing.Size(67, 20);
      _requestTimeoutUpDown.TabIndex = 11;
      // 
      // _label3
      // 
      _label3.AutoSize = true;
      _label3.Location = new System.Drawing.Point(8, 181);
      _label3.Name = "_label3";
      _label3.Size = new System.Drawing.Size(87, 13);
      _label3.TabIndex = 10;
      _label3.Text = "Request Timeout:";
      // 
      // _label4
      // 
      _label4.AutoSize = true;
      _label4.Location = new System.Drawing.Point(174, 181);
      _label4.Name = "_label4";
      _label4.Size = new System.Drawing.Size(53, 13);
      _label4.TabIndex = 12;
      _label4.Text = "Seconds";
      // 
      // LimitsEditor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(_groupBox1);
      this.Name = "LimitsEditor";
      this.Size = new System.Drawing.Size(433, 265);

      _groupBox1.ResumeLayout(false);
      _groupBox1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)_requestsPerMinuteLimitUpDown).EndInit();
      ((System.ComponentModel.ISupportInitialize)_requestsPerSecondLimitUpDown).EndInit();
      ((System.ComponentModel.ISupportInitialize)_requestTimeoutUpDown).EndInit();
      this.ResumeLayout(false);
    }

    #endregion
  }
}
