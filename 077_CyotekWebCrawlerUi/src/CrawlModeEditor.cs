/*
 * A WinForms user control lets the user pick a crawl mode (four radio buttons plus a same-host
 * checkbox) and two optional numeric limits, and exposes them as the CrawlMode, ScanDepth and
 * MaximumDistance properties. Setting a property whose value changes calls its On...Changed
 * method, which first runs UpdateDisplay to push all property values into the child controls and
 * then raises the public event. Control event handlers work the other way: they read the controls
 * into a value and assign it to the property. While UpdateDisplay runs, _suspendSync is true, so
 * control events fired by that push are not read back into the properties. OnLayout stacks the
 * children vertically in a fixed order and sets the control's height to the bottom of the last
 * visible child.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.Windows.Forms;
using RadioButton = System.Windows.Forms.RadioButton;

namespace Cyotek.Web.Crawler.Ui
{
  [DefaultProperty("CrawlMode")]
  [DefaultEvent("CrawlModeChanged")]
  public class CrawlModeEditor : UserControl
  {
    #region Events

    [Category("Property Changed")]
    public event EventHandler CrawlModeChanged
    {
      // Handlers live in the component's Events list, keyed by the static objects below, rather
      // than in a delegate field.
      add => this.Events.AddHandler(EventCrawlModeChanged, value);
      remove => this.Events.RemoveHandler(EventCrawlModeChanged, value);
    }

    [Category("Property Changed")]
    public event EventHandler MaximumDistanceChanged
    {
      add => this.Events.AddHandler(EventMaximumDistanceChanged, value);
      remove => this.Events.RemoveHandler(EventMaximumDistanceChanged, value);
    }

    [Category("Property Changed")]
    public event EventHandler ScanDepthChanged
    {
      add => this.Events.AddHandler(EventScanDepthChanged, value);
      remove => this.Events.RemoveHandler(EventScanDepthChanged, value);
    }

    #endregion

    #region Instance Fields

    /// <summary>
    /// Each key is a distinct object instance, so the three events never share a handler list.
    /// </summary>
    private static readonly object EventCrawlModeChanged = new object();
    private static readonly object EventMaximumDistanceChanged = new object();
    private static readonly object EventScanDepthChanged = new object();
    private CrawlMode _crawlMode;
    private LimitInfo _maximumDistance;
    private LimitInfo _scanDepth;
    private bool _showHelpLink;
    /// <summary>
    /// True only while UpdateDisplay writes property values into the child controls; every handler
    /// checks it and does nothing while it is set.
    /// </summary>
    private bool _suspendSync;

    private IContainer components = null;
    private CheckBox _refCheckSameHostOnly;
    private RadioButton _refRadioMediaMode;
    private RadioButton _refRadioPageOnlyMode;
    private RadioButton _refRadioImageOnlyMode;
    private RadioButton _radioStandardMode;
    private Line _line;
    private WrapLabel _refLabelPageOnlyDescription;
    private WrapLabel _labelSameHostOnlyDescription;
    private WrapLabel _labelMediaModeDescription;
    private WrapLabel _labelImageOnlyModeDescription;
    private WrapLabel _labelStandardModeDescription;
    private HelpLinkLabel _refHelpLink;
    private CheckBox _checkScanDepth;
    private IntegerUpDown _numericScanDepth;
    private WrapLabel _refLabelScanDepth;
    private CheckBox _refCheckMaximumDistance;
    private IntegerUpDown _numericMaximumDistance;
    private WrapLabel _refLabelMaximumDistance;

    #endregion

    #region Constructors

    public CrawlModeEditor()
    {
      this.InitializeComponent();
      // Assigned to the field rather than the property, so this line does not request a layout
      // pass.
      _showHelpLink = true;
    }

    #endregion

    #region Properties

    [Category("Data")]
    [DefaultValue(CrawlMode.None)]
    public CrawlMode CrawlMode
    {
      get => _crawlMode;
      set
      {
        CrawlMode oldValue = _crawlMode;
        CrawlMode newValue = value;

        // Equal values are ignored, so assigning the current mode neither refreshes the controls
        // nor raises the event.
        if (oldValue != newValue)
        {
          _crawlMode = value;
          this.OnCrawlModeChanged(EventArgs.Empty);
        }
      }
    }

    [Category("")]
    [DefaultValue("")]
    public LimitInfo MaximumDistance
    {
      get => _maximumDistance;
      set
      {
        // Uses LimitInfo's != operator; GetSelectedMaximumDistance returns a new instance on each
        // call, so whether an unchanged pair raises the event depends on how that operator
        // compares.
        if (_maximumDistance != value)
        {
          _maximumDistance = value;
          this.OnMaximumDistanceChanged(EventArgs.Empty);
        }
      }
    }

    [Category("Data")]
    [DefaultValue(null)]
    public LimitInfo ScanDepth
    {
      get => _scanDepth;
      set
      {
        if (_scanDepth != value)
        {
          _scanDepth = value;
          this.OnScanDepthChanged(EventArgs.Empty);
        }
      }
    }

    [Category("Appearance")]
    [DefaultValue(true)]
    public bool ShowHelpLink
    {
      get => _showHelpLink;
      set
      {
        bool oldValue = _showHelpLink;
        bool newValue = value;

        if (oldValue != newValue)
        {
          _showHelpLink = value;
          // The flag only affects layout: the layout pass shows or hides the help link and sets
          // the height.
          this.PerformLayout();
        }
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// The controls are refreshed before handlers run, so listeners already see the editor matching
    /// the new value.
    /// </summary>
    protected virtual void OnCrawlModeChanged(EventArgs e)
    {
      this.UpdateDisplay();

      if (this.Events[EventCrawlModeChanged] is EventHandler handler)
      {
        handler(this, e);
      }
    }

    protected override void OnLayout(LayoutEventArgs e)
    {
      base.OnLayout(e);

      Control[] controls;

      // The array order is the on-screen top-to-bottom order; each entry is placed relative to the
      // one before it.
      controls = new Control[]
      {
        _radioStandardMode,
        _labelStandardModeDescription,
        _refRadioImageOnlyMode,
        _labelImageOnlyModeDescription,
        _refRadioMediaMode,
        _labelMediaModeDescription,
        _refRadioPageOnlyMode,
        _refLabelPageOnlyDescription,
        _line,
        _refCheckSameHostOnly,
        _labelSameHostOnlyDescription,
        _checkScanDepth,
        _numericScanDepth,
        _refLabelScanDepth,
        _refCheckMaximumDistance,
        _numericMaximumDistance,
        _refLabelMaximumDistance,
        _refHelpLink
      };

      // The loop stops one entry short because each pass moves controls[i + 1] to sit under
      // controls[i], with spacing picked from the type of controls[i]. The first control is never
      // moved.
      for (int i = 0;i < controls.Length-1; i++)
      {
        Control control = controls[i];
        Step step;

        if (control is RadioButton || control is CheckBox)
        {
          step = Step.Option;
        }
        else if (control is IntegerUpDown)
        {
          step = Step.Field;
        }
        else
        {
          step = Step.Default;
        }

        ControlLayoutExtensions.AlignToWithMode(controls[i + 1], control, step);
      }

      Control finalControl;

      // With the help link hidden, the height ends at the maximum-distance label instead. For
      // example, if that label's Bottom is 320, Height becomes 320.
      finalControl = this.ShowHelpLink ? controls[controls.Length - 1] : controls[controls.Length - 2];

      if (finalControl != null)
      {
        _refHelpLink.Visible = this.ShowHelpLink;

        int height;

        height = finalControl.Bottom;

        this.Height = height;
      }
    }

    protected virtual void OnMaximumDistanceChanged(EventArgs e)
    {
      this.UpdateDisplay();

      if (this.Events[EventMaximumDistanceChanged] is EventHandler handler)
      {
        handler(this, e);
      }
    }

    protected virtual void OnScanDepthChanged(EventArgs e)
    {
      this.UpdateDisplay();

      if (this.Events[EventScanDepthChanged] is EventHandler handler)
      {
        handler(this, e);
      }
    }

    private void _labelSameHostOnlyDescription_Click(object sender, EventArgs e)
    {
      _refCheckSameHostOnly.Checked = true;
    }

    private void _refLabelPageOnlyClicked_Click(object sender, EventArgs e)
    {
      _refRadioPageOnlyMode.Checked = true;
    }

    /// <summary>
    /// The checked radio gives the base mode, and None is used when no radio is checked.
    /// SameHostOnly is then OR-ed in for any mode except PageOnly. For example, Media checked with
    /// the box ticked gives MediaOnly | SameHostOnly.
    /// </summary>
    private CrawlMode GetSelectedCrawlMode()
    {
      CrawlMode result;

      if (_radioStandardMode.Checked)
      {
        result = CrawlMode.None;
      }
      else if (_refRadioImageOnlyMode.Checked)
      {
        result = CrawlMode.ImagesOnly;
      }
      else if (_refRadioMediaMode.Checked)
      {
        result = CrawlMode.MediaOnly;
      }
      else if (_refRadioPageOnlyMode.Checked)
      {
        result = CrawlMode.PageOnly;
      }
      else
      {
        result = CrawlMode.None;
      }

      if (result != CrawlMode.PageOnly)
      {
        // CheckState is tested instead of Checked because Checked is also true for Indeterminate,
        // the state UpdateDisplay gives the box in page-only mode.
        if (_refCheckSameHostOnly.CheckState == CheckState.Checked)
        {
          result |= CrawlMode.SameHostOnly;
        }
      }

      return result;
    }

    /// <summary>
    /// A new LimitInfo is built on each call; the designer limits the numeric value to 1–99.
    /// </summary>
    private LimitInfo GetSelectedMaximumDistance()
    {
      return new LimitInfo
      {
        Enabled = _refCheckMaximumDistance.Checked,
        Value = _numericMaximumDistance.Value
      };
    }

    private LimitInfo GetSelectedScanDepth()
    {
      return new LimitInfo
      {
        Enabled = _checkScanDepth.Checked,
        Value = _numericScanDepth.Value
      };
    }

    /// <summary>
    /// Wired to both the scan-depth checkbox and its numeric field, so a change to either one
    /// rebuilds the whole ScanDepth value.
    /// </summary>
    private void OnScanDepthCheckedChanged(object sender, EventArgs e)
    {
      if (!_suspendSync)
      {
        this.ScanDepth = this.GetSelectedScanDepth();
        // Repeated here because the ScanDepth setter skips UpdateDisplay when it sees no change.
        _numericScanDepth.Enabled = _checkScanDepth.Checked;
      }
    }

    /// <summary>
    /// The finally block clears _suspendSync even if a control throws, so later user changes are
    /// still read back.
    /// </summary>
    private void UpdateDisplay()
    {
      try
      {
        _suspendSync = true;
        CrawlMode crawlMode;

        crawlMode = _crawlMode;

        if (crawlMode == CrawlMode.PageOnly)
        {
          // PageOnly; a psuedo-value
          _refRadioPageOnlyMode.Checked = true;
          // Disabled and indeterminate so the box reads as not applicable; GetSelectedCrawlMode
          // ignores it for PageOnly.
          _refCheckSameHostOnly.Enabled = false;
          _refCheckSameHostOnly.CheckState = CheckState.Indeterminate;
        }
        else
        {
          // MediaOnly is tested first, so a value with both the media and image flags selects the
          // media radio.
          if ((crawlMode & CrawlMode.MediaOnly) == CrawlMode.MediaOnly)
          {
            _refRadioMediaMode.Checked = true;
          }
          else if ((crawlMode & CrawlMode.ImagesOnly) == CrawlMode.ImagesOnly)
          {
            _refRadioImageOnlyMode.Checked = true;
          }
          else
          {
            _radioStandardMode.Checked = true;
          }

          _refCheckSameHostOnly.Enabled = true;
          // For example, ImagesOnly | SameHostOnly checks the image radio and ticks the box.
          _refCheckSameHostOnly.Checked = (crawlMode & CrawlMode.SameHostOnly) == CrawlMode.SameHostOnly;
        }

        // A null limit leaves its checkbox and numeric field as they were.
        if (_scanDepth != null)
        {
          _checkScanDepth.Checked = _scanDepth.Enabled;
          _numericScanDepth.SetValue(_scanDepth.Value);
        }

        if (_maximumDistance != null)
        {
          _refCheckMaximumDistance.Checked = _maximumDistance.Enabled;
          _numericMaximumDistance.SetValue(_maximumDistance.Value);
        }

        // The Enabled states come from the checkboxes, so they are correct even when a limit is
        // null.
        _numericScanDepth.Enabled = _checkScanDepth.Checked;
        _numericMaximumDistance.Enabled = _refCheckMaximumDistance.Checked;
      }
      finally
      {
        _suspendSync = false;
      }
    }

    private void _labelMediaModeDescription_Click(object sender, EventArgs e)
    {
      _refRadioMediaMode.Checked = true;
    }

    private void _labelStandardModeDescription_Click(object sender, EventArgs e)
    {
      _radioStandardMode.Checked = true;
    }

    /// <summary>
    /// Wired to all four mode radios and to the same-host checkbox.
    /// </summary>
    private void OnModeRadioButtonCheckedChanged(object sender, EventArgs e)
    {
      if (!_suspendSync)
      {
        this.CrawlMode = this.GetSelectedCrawlMode();
        // Runs again so the controls are normalized even when the mode did not change and the
        // setter skipped its own refresh.
        this.UpdateDisplay();
      }
    }

    private void _labelImageOnlyModeDescription_Click(object sender, EventArgs e)
    {
      _refRadioImageOnlyMode.Checked = true;
    }

    /// <summary>
    /// Wired to both the maximum-distance checkbox and its numeric field.
    /// </summary>
    private void OnTrackMaximumDistanceChanged(object sender, EventArgs e)
    {
      if (!_suspendSync)
      {
        this.MaximumDistance = this.GetSelectedMaximumDistance();
        _numericMaximumDistance.Enabled = _refCheckMaximumDistance.Checked;
      }
    }

    #endregion

    #region Overridden Methods

    protected override void Dispose(bool disposing)
    {
      // The container is only disposed if one was assigned; the base call disposes the child
      // controls.
      if (disposing && components != null)
      {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    #endregion

    #region Component Designer generated code

    /// <summary>
    /// The designer Locations set here are overwritten by OnLayout stacking, except the first
    /// control's. Both numeric fields start at 1 within a range of 1–99, and all Name and Text
    /// values come from EmbeddedStringTable lookups.
    /// </summary>
    private void InitializeComponent()
    {
      this._labelMediaModeDescription = new Cyotek.Windows.Forms.WrapLabel();
      this._labelImageOnlyModeDescription = new Cyotek.Windows.Forms.WrapLabel();
      this._labelStandardModeDescription = new Cyotek.Windows.Forms.WrapLabel();
      this._labelSameHostOnlyDescription = new Cyotek.Windows.Forms.WrapLabel();
      this._line = new Cyotek.Windows.Forms.Line();
      this._refLabelPageOnlyDescription = new Cyotek.Windows.Forms.WrapLabel();
      this._refCheckSameHostOnly = new System.Windows.Forms.CheckBox();
      this._refRadioMediaMode = new System.Windows.Forms.RadioButton();
      this._refRadioPageOnlyMode = new System.Windows.Forms.RadioButton();
      this._refRadioImageOnlyMode = new System.Windows.Forms.RadioButton();
      this._radioStandardMode = new System.Windows.Forms.RadioButton();
      this._refHelpLink = new Cyotek.Windows.Forms.HelpLinkLabel();
      this._checkScanDepth = new System.Windows.Forms.CheckBox();
      this._numericScanDepth = new Cyotek.Windows.Forms.IntegerUpDown();
      this._refLabelScanDepth = new Cyotek.Windows.Forms.WrapLabel();
      this._refCheckMaximumDistance = new System.Windows.Forms.CheckBox();
      this._numericMaximumDistance = new Cyotek.Windows.Forms.IntegerUpDown();
      this._refLabelMaximumDistance = new Cyotek.Windows.Forms.WrapLabel();
      ((System.ComponentModel.ISupportInitialize)(this._numericScanDepth)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._numericMaximumDistance)).BeginInit();
      this.SuspendLayout();
      //
      // _labelMediaModeDescription
      //
      this._labelMediaModeDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this._labelMediaModeDescription.ForeColor = System.Drawing.SystemColors.GrayText;
      this._labelMediaModeDescription.Location = new System.Drawing.Point(17, 92);
      this._labelMediaModeDescription.Margin = new System.Windows.Forms.Padding(0);
      this._labelMediaModeDescription.Name = EmbeddedStringTable.LookupString(15381);
      this._labelMediaModeDescription.Size = new System.Drawing.Size(641, 13);
      this._labelMediaModeDescription.TabIndex = 5;
      this._labelMediaModeDescription.Text = EmbeddedStringTable.LookupString(15753);
      this._labelMediaModeDescription.Click += new System.EventHandler(this._labelMediaModeDescription_Click);
      //
      // _labelImageOnlyModeDescription
      //
      this._labelImageOnlyModeDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this._labelImageOnlyModeDescription.ForeColor = System.Drawing.SystemColors.GrayText;
      this._labelImageOnlyModeDescription.Location = new System.Drawing.Point(17, 56);
      this._labelImageOnlyModeDescription.Margin = new System.Windows.Forms.Padding(0);
      this._labelImageOnlyModeDescription.Name = EmbeddedStringTable.LookupString(15823);
      this._labelImageOnlyModeDescription.Size = new System.Drawing.Size(641, 13);
      this._labelImageOnlyModeDescription.TabIndex = 3;
      this._labelImageOnlyModeDescription.Text = EmbeddedStringTable.LookupString(15826);
      this._labelImageOnlyModeDescription.Click += new System.EventHandler(this._labelImageOnlyModeDescription_Click);
      //
      // _labelStandardModeDescription
      //
      this._labelStandardModeDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this._labelStandardModeDescription.ForeColor = System.Drawing.SystemColors.GrayText;
      this._labelStandardModeDescription.Location = new System.Drawing.Point(17, 20);
      this._labelStandardModeDescription.Margin = new System.Windows.Forms.Padding(0);
      this._labelStandardModeDescription.Name = EmbeddedStringTable.LookupString(15621);
      this._labelStandardModeDescription.Size = new System.Drawing.Size(641, 13);
      this._labelStandardModeDescription.TabIndex = 1;
      this._labelStandardModeDescription.Text = EmbeddedStringTable.LookupString(15634);
      this._labelStandardModeDescription.Click += new System.EventHandler(this._labelStandardModeDescription_Click);
      //
      // _labelSameHostOnlyDescription
      //
      this._labelSameHostOnlyDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this._labelSameHostOnlyDescription.ForeColor = System.Drawing.SystemColors.GrayText;
      this._labelSameHostOnlyDescription.Location = new System.Drawing.Point(17, 178);
      this._labelSameHostOnlyDescription.Margin = new System.Windows.Forms.Padding(0);
      this._labelSameHostOnlyDescription.Name = EmbeddedStringTable.LookupString(15684);
      this._labelSameHostOnlyDescription.Size = new System.Drawing.Size(641, 13);
      this._labelSameHostOnlyDescription.TabIndex = 9;
      this._labelSameHostOnlyDescription.Text = EmbeddedStringTable.LookupString(15713);
      this._labelSameHostOnlyDescription.Click += new System.EventHandler(this._labelSameHostOnlyDescription_Click);
      //
      // _line
      //
      this._line.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this._line.Location = new System.Drawing.Point(0, 150);
      this._line.Margin = new System.Windows.Forms.Padding(3, 9, 3, 3);
      this._line.Name = EmbeddedStringTable.LookupString(16103);
      this._line.Size = new System.Drawing.Size(658, 2);
      this._line.Text = EmbeddedStringTable.LookupString(16121);
      //
      // _refLabelPageOnlyDescription
      //
      this._refLabelPageOnlyDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this._refLabelPageOnlyDescription.ForeColor = System.Drawing.SystemColors.GrayText;
      this._refLabelPageOnlyDescription.Location = new System.Drawing.Point(17, 128);
      this._refLabelPageOnlyDescription.Margin = new System.Windows.Forms.Padding(0);
      this._refLabelPageOnlyDescription.Name = EmbeddedStringTable.LookupString(16119);
      this._refLabelPageOnlyDescription.Size = new System.Drawing.Size(641, 13);
      this._refLabelPageOnlyDescription.TabIndex = 7;
      this._refLabelPageOnlyDescription.Text = EmbeddedStringTable.LookupString(15898);
      this._refLabelPageOnlyDescription.Click += new System.EventHandler(this._refLabelPageOnlyClicked_Click);
      //
      // _refCheckSameHostOnly
      //
      this._refCheckSameHostOnly.AutoSize = true;
      this._refCheckSameHostOnly.Location = new System.Drawing.Point(0, 158);
      this._refCheckSameHostOnly.Name = EmbeddedStringTable.LookupString(16267);
      this._refCheckSameHostOnly.Size = new System.Drawing.Size(136, 17);
      this._refCheckSameHostOnly.TabIndex = 8;
      this._refCheckSameHostOnly.Text = EmbeddedStringTable.LookupString(16301);
      this._refCheckSameHostOnly.UseVisualStyleBackColor = true;
      this._refCheckSameHostOnly.CheckedChanged += new System.EventHandler(this.OnModeRadioButtonCheckedChanged);
      //
      // _refRadioMediaMode
      //
      this._refRadioMediaMode.AutoSize = true;
      this._refRadioMediaMode.Location = new System.Drawing.Point(0, 72);
      this._refRadioMediaMode.Name = EmbeddedStringTable.LookupString(16309);
      this._refRadioMediaMode.Size = new System.Drawing.Size(98, 17);
      this._refRadioMediaMode.TabIndex = 4;
      this._refRadioMediaMode.Text = EmbeddedStringTable.LookupString(16351);
      this._refRadioMediaMode.UseVisualStyleBackColor = true;
      this._refRadioMediaMode.CheckedChanged += new System.EventHandler(this.OnModeRadioButtonCheckedChanged);
      //
      // _refRadioPageOnlyMode
      //
      this._refRadioPageOnlyMode.AutoSize = true;
      this._refRadioPageOnlyMode.Location = new System.Drawing.Point(0, 108);
      this._refRadioPageOnlyMode.Name = EmbeddedStringTable.LookupString(16360);
      this._refRadioPageOnlyMode.Size = new System.Drawing.Size(176, 17);
      this._refRadioPageOnlyMode.TabIndex = 6;
      this._refRadioPageOnlyMode.Text = EmbeddedStringTable.LookupString(16374);
      this._refRadioPageOnlyMode.UseVisualStyleBackColor = true;
      this._refRadioPageOnlyMode.CheckedChanged += new System.EventHandler(this.OnModeRadioButtonCheckedChanged);
      //
      // _refRadioImageOnlyMode
      //
      this._refRadioImageOnlyMode.AutoSize = true;
      this._refRadioImageOnlyMode.Location = new System.Drawing.Point(0, 36);
      this._refRadioImageOnlyMode.Name = EmbeddedStringTable.LookupString(16148);
      this._refRadioImageOnlyMode.Size = new System.Drawing.Size(86, 17);
      this._refRadioImageOnlyMode.TabIndex = 2;
      this._refRadioImageOnlyMode.Text = EmbeddedStringTable.LookupString(16162);
      this._refRadioImageOnlyMode.UseVisualStyleBackColor = true;
      this._refRadioImageOnlyMode.CheckedChanged += new System.EventHandler(this.OnModeRadioButtonCheckedChanged);
      //
      // _radioStandardMode
      //
      this._radioStandardMode.AutoSize = true;
      this._radioStandardMode.Location = new System.Drawing.Point(0, 0);
      this._radioStandardMode.Name = EmbeddedStringTable.LookupString(16183);
      this._radioStandardMode.Size = new System.Drawing.Size(67, 17);
      this._radioStandardMode.TabIndex = 0;
      this._radioStandardMode.Text = EmbeddedStringTable.LookupString(16195);
      this._radioStandardMode.UseVisualStyleBackColor = true;
      this._radioStandardMode.CheckedChanged += new System.EventHandler(this.OnModeRadioButtonCheckedChanged);
      //
      // _refHelpLink
      //
      this._refHelpLink.HelpTopic = EmbeddedStringTable.LookupString(16214);
      this._refHelpLink.Location = new System.Drawing.Point(3, 366);
      this._refHelpLink.Margin = new System.Windows.Forms.Padding(3, 16, 3, 0);
      this._refHelpLink.Name = EmbeddedStringTable.LookupString(16252);
      this._refHelpLink.Size = new System.Drawing.Size(216, 14);
      this._refHelpLink.TabIndex = 13;
      this._refHelpLink.Text = EmbeddedStringTable.LookupString(16242);
      //
      // _checkScanDepth
      //
      this._checkScanDepth.AutoSize = true;
      this._checkScanDepth.Location = new System.Drawing.Point(0, 204);
      this._checkScanDepth.Name = EmbeddedStringTable.LookupString(14502);
      this._checkScanDepth.Size = new System.Drawing.Size(105, 17);
      this._checkScanDepth.TabIndex = 10;
      this._checkScanDepth.Text = EmbeddedStringTable.LookupString(14518);
      this._checkScanDepth.UseVisualStyleBackColor = true;
      this._checkScanDepth.CheckedChanged += new System.EventHandler(this.OnScanDepthCheckedChanged);
      //
      // _numericScanDepth
      //
      this._numericScanDepth.Location = new System.Drawing.Point(3, 227);
      this._numericScanDepth.Maximum = 99;
      this._numericScanDepth.Minimum = 1;
      this._numericScanDepth.Name = EmbeddedStringTable.LookupString(14529);
      this._numericScanDepth.Size = new System.Drawing.Size(55, 20);
      this._numericScanDepth.TabIndex = 11;
      this._numericScanDepth.Value = 1;
      this._numericScanDepth.ValueChanged += new System.EventHandler(this.OnScanDepthCheckedChanged);
      //
      // _refLabelScanDepth
      //
      this._refLabelScanDepth.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this._refLabelScanDepth.ForeColor = System.Drawing.SystemColors.GrayText;
      this._refLabelScanDepth.Location = new System.Drawing.Point(3, 250);
      this._refLabelScanDepth.Margin = new System.Windows.Forms.Padding(0);
      this._refLabelScanDepth.Name = EmbeddedStringTable.LookupString(14568);
      this._refLabelScanDepth.Size = new System.Drawing.Size(641, 13);
      this._refLabelScanDepth.TabIndex = 12;
      this._refLabelScanDepth.Text = EmbeddedStringTable.LookupString(14563);
      //
      // _refCheckMaximumDistance
      //
      this._refCheckMaximumDistance.AutoSize = true;
      this._refCheckMaximumDistance.Location = new System.Drawing.Point(0, 266);
      this._refCheckMaximumDistance.Name = EmbeddedStringTable.LookupString(14394);
      this._refCheckMaximumDistance.Size = new System.Drawing.Size(159, 17);
      this._refCheckMaximumDistance.TabIndex = 14;
      this._refCheckMaximumDistance.Text = EmbeddedStringTable.LookupString(14406);
      this._refCheckMaximumDistance.UseVisualStyleBackColor = true;
      this._refCheckMaximumDistance.CheckedChanged += new System.EventHandler(this.OnTrackMaximumDistanceChanged);
      //
      // _numericMaximumDistance
      //
      this._numericMaximumDistance.Location = new System.Drawing.Point(3, 284);
      this._numericMaximumDistance.Maximum = 99;
      this._numericMaximumDistance.Minimum = 1;
      this._numericMaximumDistance.Name = EmbeddedStringTable.LookupString(14436);
      this._numericMaximumDistance.Size = new System.Drawing.Size(55, 20);
      this._numericMaximumDistance.TabIndex = 15;
      this._numericMaximumDistance.Value = 1;
      this._numericMaximumDistance.ValueChanged += new System.EventHandler(this.OnTrackMaximumDistanceChanged);
      //
      // _refLabelMaximumDistance
      //
      this._refLabelMaximumDistance.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this._refLabelMaximumDistance.ForeColor = System.Drawing.SystemColors.GrayText;
      this._refLabelMaximumDistance.Location = new System.Drawing.Point(3, 307);
      this._refLabelMaximumDistance.Margin = new System.Windows.Forms.Padding(0);
      this._refLabelMaximumDistance.Name = EmbeddedStringTable.LookupString(14459);
      this._refLabelMaximumDistance.Size = new System.Drawing.Size(641, 13);
      this._refLabelMaximumDistance.TabIndex = 16;
      this._refLabelMaximumDistance.Text = EmbeddedStringTable.LookupString(14725);
      //
      // CrawlModeEditor
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this._refLabelMaximumDistance);
      this.Controls.Add(this._numericMaximumDistance);
      this.Controls.Add(this._refCheckMaximumDistance);
      this.Controls.Add(this._refLabelScanDepth);
      this.Controls.Add(this._numericScanDepth);
      this.Controls.Add(this._checkScanDepth);
      this.Controls.Add(this._refHelpLink);
      this.Controls.Add(this._labelSameHostOnlyDescription);
      this.Controls.Add(this._refCheckSameHostOnly);
      this.Controls.Add(this._line);
      this.Controls.Add(this._labelMediaModeDescription);
      this.Controls.Add(this._refRadioMediaMode);
      this.Controls.Add(this._refLabelPageOnlyDescription);
      this.Controls.Add(this._labelImageOnlyModeDescription);
      this.Controls.Add(this._labelStandardModeDescription);
      this.Controls.Add(this._refRadioPageOnlyMode);
      this.Controls.Add(this._refRadioImageOnlyMode);
      this.Controls.Add(this._radioStandardMode);
      this.Name = EmbeddedStringTable.LookupString(14815);
      this.Size = new System.Drawing.Size(658, 380);
      ((System.ComponentModel.ISupportInitialize)(this._numericScanDepth)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._numericMaximumDistance)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
