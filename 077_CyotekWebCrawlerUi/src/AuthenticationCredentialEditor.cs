#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.Net.Http;

#endregion

namespace Cyotek.Web.Crawler.Ui
{
  /// <summary>
  /// Provides an editor for authentication credentials.
  /// </summary>
  public class AuthenticationCredentialEditor : UserControl
  {
    #region Constants

    /// <summary>
    /// Key for this control's Events list, so the ProjectChanged handler is stored only when
    /// someone subscribes.
    /// </summary>
    private static readonly object _projectChanged = new object();

    #endregion

    #region Fields

    private IContainer _components;

    private Button _contentTypeChooseButton;

    /// <summary>
    /// In spite of its name, this box holds the credential's login address (Uri), not a content
    /// type.
    /// </summary>
    private ProjectUriHolder _contentTypeTextBox;

    private AuthenticationCredential _credentials;

    private Label _labelUserNameLabel;

    private Label _passwordLabel;

    private TextBox _passwordTextBox;

    private WebCrawlerProject _project;

    private Label _typeLabel;

    /// <summary>
    /// True while UpdateValues fills the text boxes, so the TextChanged handlers do not write those
    /// values back into the credentials.
    /// </summary>
    private bool _updating;

    private TextBox _userNameTextBox;

    private Button _valueTextButton;

    #endregion
    
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="AuthenticationCredentialEditor"/> class.
    /// </summary>
    public AuthenticationCredentialEditor()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Events

    /// <summary>
    /// Occurs when the <see cref="Project"/> property value changes.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler ProjectChanged
    {
      add => this.Events.AddHandler(_projectChanged, value);
      remove => this.Events.RemoveHandler(_projectChanged, value);
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the credentials to edit.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public AuthenticationCredential Credentials
    {
      get => this._credentials;
      set
      {
        // Setting the value refreshes the boxes at once, so it must not be null; UpdateValues
        // reads its members without a check.
        this._credentials = value;

        this.UpdateValues();
      }
    }

    /// <summary>
    /// Gets or sets the active Web crawler project.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public WebCrawlerProject Project
    {
      get => this._project;
      set
      {
        WebCrawlerProject oldValue;

        oldValue = _project;

        // Compares references; assigning the same project raises no event.
        if (oldValue != value)
        {
          this._project = value;
          this.OnProjectChanged(EventArgs.Empty);
        }
      }
    }

    #endregion
    
    #region Methods

    /// <summary>
    /// Raises the <see cref="Control.ParentChanged"/> event.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
    protected override void OnParentChanged(EventArgs e)
    {
      base.OnParentChanged(e);

      // Tooltips are set here rather than in the constructor, and are applied again each time the
      // parent changes.
      Cyotek.Windows.Forms.Extensions.SetToolTipText(this._contentTypeChooseButton, Strings.SelectContentTypeButtonToolTip);
      Cyotek.Windows.Forms.Extensions.SetToolTipText(this._valueTextButton, Strings.SelectLocalFileToolTip);
    }

    /// <summary>
    /// Raises the <see cref="ProjectChanged"/> event.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
    protected virtual void OnProjectChanged(EventArgs e)
    {
      // The pick-address button is usable only while a project is set, because choosing an address
      // reads from the project.
      this._valueTextButton.Enabled = this._project != null;

      if (this.Events[_projectChanged] is EventHandler handler)
      {
        handler(this, e);
      }
    }

    /// <summary>
    /// Handles Click events for the chooseContentTypeButton button.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void ChooseContentTypeButton_Click(object sender, EventArgs e)
    {
      WebCrawlerUiHelpers.EditFunction(this._contentTypeTextBox);
    }

    /// <summary>
    /// Updates the display using the values of the current credentials.
    /// </summary>
    private void UpdateValues()
    {
      // The flag must be cleared at the end; if it stays set, edits made in the boxes stop
      // reaching the credentials.
      this._updating = true;

      this._contentTypeTextBox.Text = this._credentials.Uri;
      this._passwordTextBox.Text = this._credentials.Password;
      this._userNameTextBox.Text = this._credentials.UserName;

      this._updating = false;
    }

    /// <summary>
    /// Handles TextChanged events for the PasswordTextBox control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void ValueTextBox_TextChanged(object sender, EventArgs e)
    {
      // Keeps a programmatic fill from counting as an edit. The same check is used for the address
      // and user name.
      if (!this._updating)
      {
        this._credentials.Password = this._passwordTextBox.Text;
      }
    }

    /// <summary>
    /// Handles the Click event of the valueTextButton control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void ValueTextButton_Click(object sender, EventArgs e)
    {
      // Picks an address from the current project into the address box; that box's TextChanged
      // then stores it in the credentials.
      SelectUriDialog.SelectUriInto(this._project, this._contentTypeTextBox);
    }

    /// <summary>
    /// Handles TextChanged events for the valueTextBox control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void ValueTextBox_TextChanged1(object sender, EventArgs e)
    {
      if (!this._updating)
      {
        // Each keystroke is written straight into the shared credentials object; there is no
        // separate apply or cancel step.
        this._credentials.Uri = this._contentTypeTextBox.Text;
      }
    }

    /// <summary>
    /// Handles TextChanged events for the userNameTextBox control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void ValueTextBox_TextChanged2(object sender, EventArgs e)
    {
      if (!this._updating)
      {
        this._credentials.UserName = this._userNameTextBox.Text;
      }
    }

    /// <summary>
    /// Releases the unmanaged resources used by the <see cref="Control"/> and its child controls and optionally releases the managed resources.
    /// </summary>
    /// <param name="disposing"><b>true</b> to release both managed and unmanaged resources; <b>false</b> to release only unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        _components?.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout. The event handlers are attached here, so they do not run until a
    /// credentials object is assigned and the user edits a box.
    /// </summary>
    private void InitializeComponent()
    {
      this._passwordTextBox = new TextBox();
      this._contentTypeTextBox = new ProjectUriHolder();
      this._typeLabel = new Label();
      this._contentTypeChooseButton = new Button();
      this._passwordLabel = new Label();
      this._userNameTextBox = new TextBox();
      this._labelUserNameLabel = new Label();
      this._valueTextButton = new Button();
      Windows.Forms.GroupBox valueGroupBox = new Windows.Forms.GroupBox();
      valueGroupBox.SuspendLayout();
      this.SuspendLayout();
      // 
      // _passwordTextBox
      // 
      this._passwordTextBox.Anchor = (AnchorStyles) (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
      this._passwordTextBox.Location = new System.Drawing.Point(72, 71);
      this._passwordTextBox.Name = "_passwordTextBox";
      this._passwordTextBox.Size = new System.Drawing.Size(356, 20);
      this._passwordTextBox.TabIndex = 7;
      this._passwordTextBox.TextChanged += this.ValueTextBox_TextChanged;
      // 
      // _contentTypeTextBox
      // 
      this._contentTypeTextBox.UriHighlighting = false;
      this._contentTypeTextBox.AllowPatterns = true;
      this._contentTypeTextBox.Anchor = (AnchorStyles) (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
      this._contentTypeTextBox.Location = new System.Drawing.Point(72, 19);
      this._contentTypeTextBox.Name = "_contentTypeTextBox";
      this._contentTypeTextBox.Size = new System.Drawing.Size(298, 20);
      this._contentTypeTextBox.TabIndex = 1;
      this._contentTypeTextBox.TextChanged += this.ValueTextBox_TextChanged1;
      // 
      // _typeLabel
      // 
      this._typeLabel.AutoSize = true;
      this._typeLabel.Location = new System.Drawing.Point(3, 22);
      this._typeLabel.Name = "_typeLabel";
      this._typeLabel.Size = new System.Drawing.Size(32, 13);
      this._typeLabel.TabIndex = 0;
      this._typeLabel.Text = Strings.Type;
      // 
      // _contentTypeChooseButton
      // 
      this._contentTypeChooseButton.Anchor = (AnchorStyles) (AnchorStyles.Top | AnchorStyles.Right);
      this._contentTypeChooseButton.Image = Cyotek.Web.Crawler.Ui.Properties.Resources.ResourceBitmap13;
      this._contentTypeChooseButton.Location = new System.Drawing.Point(376, 15);
      this._contentTypeChooseButton.Margin = new Padding(3, 3, 0, 3);
      this._contentTypeChooseButton.Name = "_contentTypeChooseButton";
      this._contentTypeChooseButton.Size = new System.Drawing.Size(26, 26);
      this._contentTypeChooseButton.TabIndex = 2;
      this._contentTypeChooseButton.UseVisualStyleBackColor = true;
      this._contentTypeChooseButton.Click += this.ChooseContentTypeButton_Click;
      // 
      // _passwordLabel
      // 
      this._passwordLabel.AutoSize = true;
      this._passwordLabel.Location = new System.Drawing.Point(3, 74);
      this._passwordLabel.Name = "_passwordLabel";
      this._passwordLabel.Size = new System.Drawing.Size(56, 13);
      this._passwordLabel.TabIndex = 6;
      this._passwordLabel.Text = Strings.Password;
      // 
      // _userNameTextBox
      // 
      this._userNameTextBox.Anchor = (AnchorStyles) (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
      this._userNameTextBox.Location = new System.Drawing.Point(72, 45);
      this._userNameTextBox.Name = "_userNameTextBox";
      this._userNameTextBox.Size = new System.Drawing.Size(356, 20);
      this._userNameTextBox.TabIndex = 5;
      this._userNameTextBox.TextChanged += this.ValueTextBox_TextChanged2;
      // 
      // _labelUserNameLabel
      // 
      this._labelUserNameLabel.AutoSize = true;
      this._labelUserNameLabel.Location = new System.Drawing.Point(3, 48);
      this._labelUserNameLabel.Name = "_labelUserNameLabel";
      this._labelUserNameLabel.Size = new System.Drawing.Size(63, 13);
      this._labelUserNameLabel.TabIndex = 4;
      this._labelUserNameLabel.Text = Strings.UserName;
      // 
      // _valueTextButton
      // 
      this._valueTextButton.Anchor = (AnchorStyles) (AnchorStyles.Top | AnchorStyles.Right);
      this._valueTextButton.Enabled = false;
      this._valueTextButton.Image = Cyotek.Web.Crawler.Ui.Properties.Resources.ResourceBitmap03;
      this._valueTextButton.Location = new System.Drawing.Point(402, 15);
      this._valueTextButton.Margin = new Padding(0, 3, 3, 3);
      this._valueTextButton.Name = "_valueTextButton";
      this._valueTextButton.Size = new System.Drawing.Size(26, 26);
      this._valueTextButton.TabIndex = 3;
      this._valueTextButton.UseVisualStyleBackColor = true;
      this._valueTextButton.Click += this.ValueTextButton_Click;
      // 
      // valueGroupBox
      // 
      valueGroupBox.Anchor = (AnchorStyles) (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
      valueGroupBox.Controls.Add(this._contentTypeTextBox);
      valueGroupBox.Controls.Add(this._valueTextButton);
      valueGroupBox.Controls.Add(this._passwordLabel);
      valueGroupBox.Controls.Add(this._contentTypeChooseButton);
      valueGroupBox.Controls.Add(this._labelUserNameLabel);
      valueGroupBox.Controls.Add(this._userNameTextBox);
      valueGroupBox.Controls.Add(this._typeLabel);
      valueGroupBox.Controls.Add(this._passwordTextBox);
      valueGroupBox.Location = new System.Drawing.Point(0, 0);
      valueGroupBox.Name = "valueGroupBox";
      valueGroupBox.Size = new System.Drawing.Size(434, 100);
      valueGroupBox.TabIndex = 8;
      valueGroupBox.TabStop = false;
      valueGroupBox.Text = "Credentials";
      // 
      // PolicyRuleEditor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(valueGroupBox);
      this.Name = "PolicyRuleEditor";
      this.Size = new System.Drawing.Size(434, 102);
      valueGroupBox.ResumeLayout(false);
      valueGroupBox.PerformLayout();
      this.ResumeLayout(false);
    }
    #endregion
  }
}
