/*
 * Edits a WebCrawlerProject's login options: two checkboxes mapped to DoNotAskForPasswords and
 * UseExternalLogin, plus a nested AuthenticationCredentialsCollectionEditor for credentials.
 * ReadSettings and WriteSettings copy the checkbox values and forward the call to the nested
 * editor before calling the base method. A change in any of the three child controls calls
 * MarkChanged.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui.Design
{
  public class PasswordEditor : BaseSettingsEditor
  {
    #region Instance Fields

    private IContainer _components;

    private CheckBox _showBeforeStartingCheckBox;

    private Cyotek.Windows.Forms.GroupBox _passwordOptionsGroupBox;


    private Cyotek.Windows.Forms.GroupBox _credentialsGroupBox;


    private AuthenticationCredentialsCollectionEditor _credentialsCollectionEditor;

    private CheckBox _externalCheckBox;

    #endregion

    #region  Constructors 

    public PasswordEditor()
    {
      this.InitializeComponent();

      // AutoBind is switched off only after the designer code runs. The project fields are then
      // copied by hand in ReadSettings and WriteSettings.
      this.AutoBind = false;
    }

    #endregion

    #region Methods

    public override void ReadSettings()
    {
      WebCrawlerProject project;

      this.IsUpdating = true;

      project = this.Settings;

      this._showBeforeStartingCheckBox.Checked = project.DoNotAskForPasswords;
      _externalCheckBox.Checked = project.UseExternalLogin;

      // The nested editor is given the project before it is asked to read, so it reads from the
      // same object as this page.
      _credentialsCollectionEditor.SettingsObject = project;
      _credentialsCollectionEditor.ReadSettings();

      base.ReadSettings();
    }

    public override void WriteSettings()
    {
      WebCrawlerProject targetObject;

      targetObject = this.Settings;

      targetObject.DoNotAskForPasswords = _showBeforeStartingCheckBox.Checked;
      targetObject.UseExternalLogin = _externalCheckBox.Checked;

      // The nested editor writes its own part before the base WriteSettings runs.
      _credentialsCollectionEditor.WriteSettings();
      base.WriteSettings();
    }

    private void _credentialsCollectionEditor_PropertyChanged(object sender, EventArgs e)
    {
      this.MarkChanged();
    }

    /// <summary>
    /// Both checkboxes are wired to this handler, so toggling either one marks the page as changed.
    /// </summary>
    private void _showBeforeStartingCheckBox_CheckedChanged(object sender, EventArgs e)
    {
      this.MarkChanged();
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
      this._passwordOptionsGroupBox = new Cyotek.Windows.Forms.GroupBox();
      _externalCheckBox = new System.Windows.Forms.CheckBox();
      this._showBeforeStartingCheckBox = new System.Windows.Forms.CheckBox();
      this._credentialsGroupBox = new Cyotek.Windows.Forms.GroupBox();
      _credentialsCollectionEditor = new AuthenticationCredentialsCollectionEditor();
      _passwordOptionsGroupBox.SuspendLayout();
      this._credentialsGroupBox.SuspendLayout();
      this.SuspendLayout();
      // 
      // _passwordOptionsGroupBox
      // 
      this._passwordOptionsGroupBox.Controls.Add(_externalCheckBox);
      this._passwordOptionsGroupBox.Controls.Add(this._showBeforeStartingCheckBox);
      this._passwordOptionsGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
      this._passwordOptionsGroupBox.Location = new System.Drawing.Point(0, 0);
      this._passwordOptionsGroupBox.Name = "_passwordOptionsGroupBox";
      this._passwordOptionsGroupBox.Size = new System.Drawing.Size(732, 66);
      this._passwordOptionsGroupBox.TabIndex = 0;
      this._passwordOptionsGroupBox.TabStop = false;
      this._passwordOptionsGroupBox.Text = "Options";
      // 
      // _externalCheckBox
      // 
      _externalCheckBox.AutoSize = true;
      _externalCheckBox.Location = new System.Drawing.Point(11, 42);
      _externalCheckBox.Name = "_externalCheckBox";
      _externalCheckBox.Size = new System.Drawing.Size(146, 17);
      _externalCheckBox.TabIndex = 1;
      _externalCheckBox.Text = "Use external login dialog";
      _externalCheckBox.UseVisualStyleBackColor = true;
      _externalCheckBox.CheckedChanged += new System.EventHandler(this._showBeforeStartingCheckBox_CheckedChanged);
      // 
      // _showBeforeStartingCheckBox
      // 
      this._showBeforeStartingCheckBox.AutoSize = true;
      this._showBeforeStartingCheckBox.Location = new System.Drawing.Point(11, 19);
      this._showBeforeStartingCheckBox.Name = "_showBeforeStartingCheckBox";
      this._showBeforeStartingCheckBox.Size = new System.Drawing.Size(161, 17);
      this._showBeforeStartingCheckBox.TabIndex = 0;
      this._showBeforeStartingCheckBox.Text = "Show Before Starting Crawl";
      this._showBeforeStartingCheckBox.UseVisualStyleBackColor = true;
      this._showBeforeStartingCheckBox.CheckedChanged += new System.EventHandler(this._showBeforeStartingCheckBox_CheckedChanged);
      // 
      // _credentialsGroupBox
      // 
      this._credentialsGroupBox.Controls.Add(this._credentialsCollectionEditor);
      this._credentialsGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this._credentialsGroupBox.Location = new System.Drawing.Point(0, 66);
      this._credentialsGroupBox.Name = "_credentialsGroupBox";
      this._credentialsGroupBox.Size = new System.Drawing.Size(732, 277);
      this._credentialsGroupBox.TabIndex = 1;
      this._credentialsGroupBox.TabStop = false;
      this._credentialsGroupBox.Text = "Credentials";
      // 
      // _credentialsCollectionEditor
      // 
      this._credentialsCollectionEditor.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this._credentialsCollectionEditor.AutoBind = false;
      this._credentialsCollectionEditor.AutoScroll = true;
      this._credentialsCollectionEditor.Location = new System.Drawing.Point(11, 19);
      this._credentialsCollectionEditor.Name = "_credentialsCollectionEditor";
      this._credentialsCollectionEditor.Size = new System.Drawing.Size(715, 252);
      this._credentialsCollectionEditor.TabIndex = 0;
      this._credentialsCollectionEditor.PropertyChanged += new System.EventHandler(this._credentialsCollectionEditor_PropertyChanged);
      // 
      // PasswordEditor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoScroll = false;
      this.Controls.Add(this._credentialsGroupBox);
      this.Controls.Add(this._passwordOptionsGroupBox);
      this.Name = "PasswordEditor";
      this.Size = new System.Drawing.Size(732, 343);
      this._passwordOptionsGroupBox.ResumeLayout(false);
      this._passwordOptionsGroupBox.PerformLayout();
      this._credentialsGroupBox.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #endregion
  }
}
