/*
 * A user control that edits one StringTransform in place. Setting Transform fills the pattern,
 * replacement and condition text boxes, and each later text change writes straight back to that
 * same object. The _updateTransform flag is raised while the setter fills the boxes, so the
 * TextChanged handlers do not write the values back during loading. Setting Project raises
 * ProjectChanged and enables the condition URI browse button only while a project is set. The
 * other buttons open a function editor on a text box.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Cyotek.Windows.Forms;
using TextBox = System.Windows.Forms.TextBox;

namespace Cyotek.Web.Crawler.Ui
{
  public class StringTransformEditor : UserControl
  {
    #region Fields

    /// <summary>
    /// Key for the ProjectChanged handlers in the control's Events list. It is static, so every
    /// instance uses the same key.
    /// </summary>
    private static readonly object _projectChangedKey = new object();

    private WebCrawlerProject _project;

    private StringTransform _transform;

    /// <summary>
    /// True only while the Transform setter is copying values into the text boxes.
    /// </summary>
    private bool _updateTransform;

    private IContainer components;
    private Button checksButton;
    private Button patternBrowseButton;
    private TextBox patternTextBox;
    private TextBox replacementTextBox;

    private Label patternL;

    private Label replacementLabel;

    private TextBox condition;

    private Label label1;

    private Button replacementBrowseButton;

    private Button conditionUriBrowseButton;

    #endregion

    #region Constructors

    public StringTransformEditor()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Events

    [Category("Property Changed")]
    public event EventHandler ProjectChanged
    {
      add { this.Events.AddHandler(StringTransformEditor._projectChangedKey, value); }
      remove { this.Events.RemoveHandler(StringTransformEditor._projectChangedKey, value); }
    }

    #endregion

    #region Protected Methods

    protected override void OnParentChanged(EventArgs e)
    {
      base.OnParentChanged(e);

      // Runs on every parent change, setting tool tip text on the four buttons each time.
      Extensions.SetToolTipText(this.conditionUriBrowseButton, Strings.StringTransformEditor_Conditions);
      Extensions.SetToolTipText(this.patternBrowseButton, Strings.Generic_EditFunction);
      Extensions.SetToolTipText(this.checksButton, Strings.Generic_EditFunction);
      Extensions.SetToolTipText(this.replacementBrowseButton, Strings.Generic_EditFunction);
    }

    #endregion

    #region  Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public WebCrawlerProject Project
    {
      get { return this._project; }
      set
      {
        // Assigning the project that is already set raises no event.
        if (this._project != value)
        {
          this._project = value;

          this.OnProjectChanged(EventArgs.Empty);
        }
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override string Text
    {
      get { return base.Text; }
      set { base.Text = value; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public StringTransform Transform
    {
      get { return this._transform; }
      set
      {
        // Must be set before the Text assignments below, because each of them fires TextChanged
        // straight away.
        this._updateTransform = true;
        // Null is replaced by a new empty transform, so after any assignment the text handlers
        // have an object to write to.
        this._transform = value ?? new StringTransform();

        this.patternTextBox.Text = this._transform.Pattern;
        this.replacementTextBox.Text = this._transform.Replacement;
        this.condition.Text = this._transform.Uri;
        this._updateTransform = false;
      }
    }

    #endregion

    #region  Event Handlers

    protected virtual void OnProjectChanged(EventArgs e)
    {
      // The button state is updated before any handler runs, so handlers already see the new
      // enabled state.
      this.conditionUriBrowseButton.Enabled = this._project != null;

      if (this.Events[_projectChangedKey] is EventHandler handler)
      {
        handler.Invoke(this, e);
      }
    }

    private void OnConditionUriBrowseClick(object sender, EventArgs e)
    {
      // If SelectUri changes the condition box's text, the new value reaches Transform.Uri through
      // OnConditionTextBoxTextChanged.
      SelectUriDialog.SelectUri(this._project, this.condition);
    }

    private void OnPatternBrowseButtonClick(object sender, EventArgs e)
    {
      WebCrawlerUiHelpers.EditFunction(this.patternTextBox);
    }

    private void OnPatternTextBoxTextChanged(object sender, EventArgs e)
    {
      if (!this._updateTransform)
      {
        this._transform.Pattern = this.patternTextBox.Text;
      }
    }

    private void OnReplacementBrowseButtonClick(object sender, EventArgs e)
    {
      WebCrawlerUiHelpers.EditFunction(this.replacementTextBox);
    }

    private void OnReplacementTextBoxTextChanged(object sender, EventArgs e)
    {
      if (!this._updateTransform)
      {
        this._transform.Replacement = this.replacementTextBox.Text;
      }
    }

    private void OnConditionTextBoxTextChanged(object sender, EventArgs e)
    {
      if (!this._updateTransform)
      {
        this._transform.Uri = this.condition.Text;
      }
    }

    /// <summary>
    /// This handler is attached to checksButton's Click, and it opens the function editor on the
    /// condition box.
    /// </summary>
    private void OnReplacementUriBrowse(object sender, EventArgs e)
    {
      WebCrawlerUiHelpers.EditFunction(this.condition);
    }

    #endregion

    #region  Overridden methods

    /// <summary>
    /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control"/> and its child controls and optionally releases the managed resources.
    /// </summary>
    /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
      // components holds designer-created components and is released only on the disposing path;
      // the base call always runs afterwards.
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    #endregion

    #region Component Designer generated code

    /// <summary>
    /// This method is required for Windows Forms designer support.
    /// Do not change the method contents inside the source code editor. The Forms designer might
    /// not be able to load this method if it was changed manually.
    /// </summary>
    private void InitializeComponent()
    {
      Line memberListLine1;
      Cyotek.Windows.Forms.GroupBox groupBox1;

      this.checksButton = new Button();
      this.replacementBrowseButton = new Button();
      this.conditionUriBrowseButton = new Button();

      memberListLine1 = new Line();
      groupBox1 = new Cyotek.Windows.Forms.GroupBox();
      this.patternTextBox = new TextBox();
      this.patternBrowseButton = new Button();
      this.patternL = new Label();
      this.replacementLabel = new Label();
      this.replacementTextBox = new TextBox();
      this.condition = new TextBox();
      this.label1 = new Label();
      groupBox1.SuspendLayout();
      this.SuspendLayout();

      memberListLine1.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
      memberListLine1.Location = new System.Drawing.Point(6, 71);
      memberListLine1.Name = "Line1";
      memberListLine1.Size = new System.Drawing.Size(274, 2);
      groupBox1.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
      groupBox1.Controls.Add(this.patternTextBox);
      groupBox1.Controls.Add(this.conditionUriBrowseButton);
      groupBox1.Controls.Add(this.replacementLabel);
      groupBox1.Controls.Add(memberListLine1);
      groupBox1.Controls.Add(this.patternL);
      groupBox1.Controls.Add(this.checksButton);
      groupBox1.Controls.Add(this.replacementTextBox);
      groupBox1.Controls.Add(this.condition);
      groupBox1.Controls.Add(this.patternBrowseButton);
      groupBox1.Controls.Add(this.label1);
      groupBox1.Controls.Add(this.replacementBrowseButton);
      groupBox1.Location = new System.Drawing.Point(0, 0);
      groupBox1.Name = "groupBox1";
      groupBox1.Size = new System.Drawing.Size(288, 109);
      groupBox1.TabIndex = 10;
      groupBox1.TabStop = false;
      groupBox1.Text = Strings.StringTransformEditor_Title;

      this.patternTextBox.Anchor = (((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
      this.patternTextBox.Location = new System.Drawing.Point(82, 19);
      this.patternTextBox.Name = "patternTextBox";
      this.patternTextBox.Size = new System.Drawing.Size(168, 20);
      this.patternTextBox.TabIndex = 1;
      this.patternTextBox.TextChanged += new EventHandler(this.OnPatternTextBoxTextChanged);
      this.conditionUriBrowseButton.Anchor = (((AnchorStyles.Top | AnchorStyles.Right)));
      this.conditionUriBrowseButton.Enabled = false;
      this.conditionUriBrowseButton.Image = global::Cyotek.Web.Crawler.Ui.Properties.Resources.ResourceBitmap03;
      this.conditionUriBrowseButton.Location = new System.Drawing.Point(256, 75);
      this.conditionUriBrowseButton.Margin = new Padding(0, 3, 3, 3);
      this.conditionUriBrowseButton.Name = "uriBrowseButton";
      this.conditionUriBrowseButton.Size = new System.Drawing.Size(26, 26);
      this.conditionUriBrowseButton.TabIndex = 9;
      this.conditionUriBrowseButton.UseVisualStyleBackColor = true;
      this.conditionUriBrowseButton.Click += new EventHandler(this.OnConditionUriBrowseClick);
      this.replacementLabel.AutoSize = true;
      this.replacementLabel.Location = new System.Drawing.Point(3, 48);
      this.replacementLabel.Name = "replacementLabel";
      this.replacementLabel.Size = new System.Drawing.Size(73, 13);
      this.replacementLabel.TabIndex = 3;
      this.replacementLabel.Text = Strings.StringTransformEditor_Replacement;
      this.patternL.AutoSize = true;
      this.patternL.Location = new System.Drawing.Point(3, 22);
      this.patternL.Name = "patternLabel";
      this.patternL.Size = new System.Drawing.Size(61, 13);
      this.patternL.TabIndex = 0;
      this.patternL.Text = Strings.StringTransformEditor_Pattern;

      this.checksButton.Anchor = (((AnchorStyles.Top | AnchorStyles.Right)));
      this.checksButton.Image = global::Cyotek.Web.Crawler.Ui.Properties.Resources.ResourceBitmap13;
      this.checksButton.Location = new System.Drawing.Point(230, 75);
      this.checksButton.Margin = new Padding(3, 3, 0, 3);
      this.checksButton.Name = "checksButton";
      this.checksButton.Size = new System.Drawing.Size(26, 26);
      this.checksButton.TabIndex = 8;
      this.checksButton.UseVisualStyleBackColor = true;
      this.checksButton.Click += new EventHandler(this.OnReplacementUriBrowse);
      this.replacementTextBox.Anchor = (((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
      this.replacementTextBox.Location = new System.Drawing.Point(82, 45);
      this.replacementTextBox.Name = "replacementTextBox";
      this.replacementTextBox.Size = new System.Drawing.Size(168, 20);
      this.replacementTextBox.TabIndex = 4;
      this.replacementTextBox.TextChanged += new EventHandler(this.OnReplacementTextBoxTextChanged);
      this.condition.Anchor = (((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
      this.condition.Location = new System.Drawing.Point(95, 79);
      this.condition.Name = "uriTextBox";
      this.condition.Size = new System.Drawing.Size(129, 20);
      this.condition.TabIndex = 7;
      this.condition.TextChanged += new EventHandler(this.OnConditionTextBoxTextChanged);
      this.patternBrowseButton.Anchor = (((AnchorStyles.Top | AnchorStyles.Right)));
      this.patternBrowseButton.Image = global::Cyotek.Web.Crawler.Ui.Properties.Resources.ResourceBitmap13;
      this.patternBrowseButton.Location = new System.Drawing.Point(256, 15);
      this.patternBrowseButton.Name = "patternBrowseButton";
      this.patternBrowseButton.Size = new System.Drawing.Size(26, 26);
      this.patternBrowseButton.TabIndex = 2;
      this.patternBrowseButton.UseVisualStyleBackColor = true;
      this.patternBrowseButton.Click += new EventHandler(this.OnPatternBrowseButtonClick);
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(3, 82);
      this.label1.Name = "conditionLabel";
      this.label1.Size = new System.Drawing.Size(86, 13);
      this.label1.TabIndex = 6;
      this.label1.Text = Strings.StringTransformEditor_Condition;
      this.replacementBrowseButton.Anchor = (((AnchorStyles.Top | AnchorStyles.Right)));
      this.replacementBrowseButton.Image = global::Cyotek.Web.Crawler.Ui.Properties.Resources.ResourceBitmap13;
      this.replacementBrowseButton.Location = new System.Drawing.Point(256, 41);
      this.replacementBrowseButton.Name = "replacementBrowseButton";
      this.replacementBrowseButton.Size = new System.Drawing.Size(26, 26);
      this.replacementBrowseButton.TabIndex = 5;
      this.replacementBrowseButton.UseVisualStyleBackColor = true;
      this.replacementBrowseButton.Click += new EventHandler(this.OnReplacementBrowseButtonClick);

      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(groupBox1);
      this.Name = "MultipleSelectionMemberSettingsEditor";
      this.Size = new System.Drawing.Size(288, 111);
      groupBox1.ResumeLayout(false);
      groupBox1.PerformLayout();
      this.ResumeLayout(false);
    }

    #endregion
  }
}
