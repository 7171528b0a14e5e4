/*
 * Edits one CustomHeader's name, value and address through three text boxes, writing each change
 * straight into the assigned header object. Setting Header copies the header's fields into the
 * boxes while _updating is raised, so the TextChanged handlers do not write those same values
 * back. Setting Project raises ProjectChanged and enables the add-address button only while a
 * project is present. That button and the picker button both pass the address box to helper code.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Cyotek.Web.Crawler.Ui.Properties;
using Cyotek.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui
{
  public class CustomHeaderEditor : UserControl
  {
    #region Instance Fields

    private CustomHeader _customHeader;

    private WebCrawlerProject _project;

    private bool _updating;

    #endregion

    #region Constructors

    public CustomHeaderEditor()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Events

    [Category(@"Property Changed")]
    public event EventHandler ProjectChanged
    {
      add => this.Events.AddHandler(EventProjectChanged, value);
      remove => this.Events.RemoveHandler(EventProjectChanged, value);
    }

    #endregion

    #region Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public CustomHeader Header
    {
      get => _customHeader;
      // Runs on every assignment, even of the same object; OnHeaderChanged reads the header's
      // fields, so the value must not be null.
      set
      {
        _customHeader = value;

        this.OnHeaderChanged();
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public WebCrawlerProject Project
    {
      get => _project;
      set
      {
        // Assigning the project that is already set raises no event.
        if (_project != value)
        {
          _project = value;

          this.OnProjectChanged(EventArgs.Empty);
        }
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Tooltips are reapplied each time the parent changes, not only on the first change.
    /// </summary>
    protected override void OnParentChanged(EventArgs e)
    {
      base.OnParentChanged(e);

      _buttonHeaderUrlPicker.SetToolTipText(Properties.Resources.HINT_HEADER_VALUE);
      _buttonAddUrl.SetToolTipText(Properties.Resources.HINT_ADD_URI);
    }

    protected virtual void OnProjectChanged(EventArgs e)
    {
      // Adding an address needs a project to choose from, so the button's state follows whether
      // one is set.
      _buttonAddUrl.Enabled = _project != null;

      if (this.Events[EventProjectChanged] is EventHandler handler)
      {
        handler(this, e);
      }
    }

    private void ButtonAddUrl_Click(object sender, EventArgs e)
    {
      SelectUriDialog.SelectUri(_project, _textBoxUrl);
    }

    private void OnHeaderChanged()
    {
      // Must be cleared only after all three boxes are loaded; if any handler ran first, it would
      // overwrite the header's other fields with stale text.
      _updating = true;

      _textBoxUrl.Text = _customHeader.Uri;
      _textBoxName.Text = _customHeader.Name;
      _textBoxValue.Text = _customHeader.Value;

      _updating = false;
    }

    private void OnHeaderNameChanged(object sender, EventArgs e)
    {
      // Typing updates the header object at once, so there is no separate commit step.
      if (!_updating)
      {
        _customHeader.Name = _textBoxName.Text;
      }
    }

    private void OnHeaderUrlChanged(object sender, EventArgs e)
    {
      // Despite its name, this handles the picker button's Click event, and EditFunction receives
      // the address text box itself.
      WebCrawlerUiHelpers.EditFunction(_textBoxUrl);
    }

    private void OnHeaderUrlTextChanged(object sender, EventArgs e)
    {
      if (!_updating)
      {
        _customHeader.Uri = _textBoxUrl.Text;
      }
    }

    private void OnHeaderValueChanged(object sender, EventArgs e)
    {
      if (!_updating)
      {
        _customHeader.Value = _textBoxValue.Text;
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (_components != null))
      {
        _components.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Layout for the editor; _buttonAddUrl starts disabled until OnProjectChanged enables it.
    /// </summary>
    private void InitializeComponent()
    {
      Cyotek.Windows.Forms.GroupBox _groupBoxHeader;
      Cyotek.Windows.Forms.Line Line1;
      this._textBoxValue = new System.Windows.Forms.TextBox();
      this._textBoxName = new System.Windows.Forms.TextBox();
      this._labelName = new System.Windows.Forms.Label();
      this._labelValue = new System.Windows.Forms.Label();
      this._buttonAddUrl = new System.Windows.Forms.Button();
      _groupBoxHeader = new Cyotek.Windows.Forms.GroupBox();
      Line1 = new Cyotek.Windows.Forms.Line();
      this._buttonHeaderUrlPicker = new System.Windows.Forms.Button();
      this._labelUri = new System.Windows.Forms.Label();
      this._textBoxUrl = new System.Windows.Forms.TextBox();
      _groupBoxHeader.SuspendLayout();
      this.SuspendLayout();
      // 
      // _textBoxValue
      // 
      this._textBoxValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this._textBoxValue.Location = new System.Drawing.Point(103, 45);
      this._textBoxValue.Name = "_textBoxValue";
      this._textBoxValue.Size = new System.Drawing.Size(613, 20);
      this._textBoxValue.TabIndex = 3;
      this._textBoxValue.TextChanged += new System.EventHandler(this.OnHeaderValueChanged);
      // 
      // _textBoxName
      // 
      this._textBoxName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this._textBoxName.Location = new System.Drawing.Point(103, 19);
      this._textBoxName.Name = "_textBoxName";
      this._textBoxName.Size = new System.Drawing.Size(613, 20);
      this._textBoxName.TabIndex = 1;
      this._textBoxName.TextChanged += new System.EventHandler(this.OnHeaderNameChanged);
      // 
      // _labelName
      // 
      this._labelName.AutoSize = true;
      this._labelName.Location = new System.Drawing.Point(11, 22);
      this._labelName.Name = "_labelName";
      this._labelName.Size = new System.Drawing.Size(38, 13);
      this._labelName.TabIndex = 0;
      this._labelName.Text = "&Name:";
      // 
      // _labelValue
      // 
      this._labelValue.AutoSize = true;
      this._labelValue.Location = new System.Drawing.Point(11, 48);
      this._labelValue.Name = "_labelValue";
      this._labelValue.Size = new System.Drawing.Size(37, 13);
      this._labelValue.TabIndex = 2;
      this._labelValue.Text = "&Value:";
      // 
      // _buttonAddUrl
      // 
      this._buttonAddUrl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this._buttonAddUrl.Enabled = false;
      this._buttonAddUrl.Image = global::Cyotek.Web.Crawler.Ui.Properties.Resources.ResourceBitmap03;
      this._buttonAddUrl.Location = new System.Drawing.Point(690, 75);
      this._buttonAddUrl.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
      this._buttonAddUrl.Name = "_buttonAddUrl";
      this._buttonAddUrl.Size = new System.Drawing.Size(26, 26);
      this._buttonAddUrl.TabIndex = 7;
      this._buttonAddUrl.UseVisualStyleBackColor = true;
      this._buttonAddUrl.Click += new System.EventHandler(this.ButtonAddUrl_Click);
      // 
      // Line1
      // 
      Line1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      Line1.Location = new System.Drawing.Point(14, 71);
      Line1.Name = "Line1";
      Line1.Size = new System.Drawing.Size(702, 2);
      // 
      // _buttonHeaderUrlPicker
      // 
      this._buttonHeaderUrlPicker.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this._buttonHeaderUrlPicker.Image = global::Cyotek.Web.Crawler.Ui.Properties.Resources.ResourceBitmap13;
      this._buttonHeaderUrlPicker.Location = new System.Drawing.Point(664, 75);
      this._buttonHeaderUrlPicker.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
      this._buttonHeaderUrlPicker.Name = "_buttonHeaderUrlPicker";
      this._buttonHeaderUrlPicker.Size = new System.Drawing.Size(26, 26);
      this._buttonHeaderUrlPicker.TabIndex = 6;
      this._buttonHeaderUrlPicker.UseVisualStyleBackColor = true;
      this._buttonHeaderUrlPicker.Click += new System.EventHandler(this.OnHeaderUrlChanged);
      // 
      // _textBoxUrl
      // 
      this._textBoxUrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this._textBoxUrl.Location = new System.Drawing.Point(103, 79);
      this._textBoxUrl.Name = "_textBoxUrl";
      this._textBoxUrl.Size = new System.Drawing.Size(555, 20);
      this._textBoxUrl.TabIndex = 5;
      this._textBoxUrl.TextChanged += new System.EventHandler(this.OnHeaderUrlTextChanged);
      // 
      // _labelUri
      // 
      this._labelUri.AutoSize = true;
      this._labelUri.Location = new System.Drawing.Point(11, 82);
      this._labelUri.Name = "_labelUri";
      this._labelUri.Size = new System.Drawing.Size(86, 13);
      this._labelUri.TabIndex = 4;
      this._labelUri.Text = "Limit to address:";
      // 
      // _groupBoxHeader
      // 
      _groupBoxHeader.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      _groupBoxHeader.Controls.Add(this._textBoxName);
      _groupBoxHeader.Controls.Add(this._buttonAddUrl);
      _groupBoxHeader.Controls.Add(this._labelValue);
      _groupBoxHeader.Controls.Add(Line1);
      _groupBoxHeader.Controls.Add(this._labelName);
      _groupBoxHeader.Controls.Add(this._buttonHeaderUrlPicker);
      _groupBoxHeader.Controls.Add(this._textBoxValue);
      _groupBoxHeader.Controls.Add(this._textBoxUrl);
      _groupBoxHeader.Controls.Add(this._labelUri);
      _groupBoxHeader.Location = new System.Drawing.Point(0, 0);
      _groupBoxHeader.Name = "_groupBoxHeader";
      _groupBoxHeader.Size = new System.Drawing.Size(722, 108);
      _groupBoxHeader.TabIndex = 0;
      _groupBoxHeader.TabStop = false;
      _groupBoxHeader.Text = "Header";
      // 
      // CustomHeaderEditor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(_groupBoxHeader);
      this.Name = "CustomHeaderEditor";
      this.Size = new System.Drawing.Size(722, 117);
      _groupBoxHeader.ResumeLayout(false);
      _groupBoxHeader.PerformLayout();
      this.ResumeLayout(false);
    }

    #endregion Methods

    #region Fields

    /// <summary>
    /// Key object for this control's Events list; one static instance identifies ProjectChanged
    /// handlers on every editor.
    /// </summary>
    private static readonly object EventProjectChanged = new object();

    #endregion

    #region private Fields

    private System.Windows.Forms.Button _buttonAddUrl;

    private System.Windows.Forms.Button _buttonHeaderUrlPicker;

    private System.ComponentModel.IContainer _components;

    private System.Windows.Forms.Label _labelName;

    private System.Windows.Forms.Label _labelUri;

    private System.Windows.Forms.Label _labelValue;

    private System.Windows.Forms.TextBox _textBoxName;

    private System.Windows.Forms.TextBox _textBoxUrl;

    private System.Windows.Forms.TextBox _textBoxValue;

    #endregion
  }
}
