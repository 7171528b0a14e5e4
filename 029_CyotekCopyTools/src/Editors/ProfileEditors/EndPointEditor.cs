/*
 * Lets the user pick an end point type from a combo box and hosts the matching editor control
 * below it. The chosen configuration is written into either the profile's Source or Destination,
 * depending on AllowedEndPoint. OnLoad stores the profile and preselects the type of the
 * configuration already on the edited side. The selection handler creates or reuses an editor
 * control and a configuration for each combo index, attaches the configuration to the profile and
 * loads it into the editor. ValidateEditor and OnApply pass the work to the active editor through
 * IEndPointEditorControl.
 */
namespace Cyotek.CopyTools.Editors.ProfileEditors
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;
  using Cyotek.Windows.Forms;
  using Cyotek.Windows.Forms.Editors;

  public class EndPointEditor : ProfileEditor
  {
    #region Constants

    /// <summary>
    /// Configurations keyed by combo index, so selecting a type again restores the configuration
    /// built for it earlier instead of creating another.
    /// </summary>
    private readonly IDictionary<int, EndPointConfiguration> _editors;

    /// <summary>
    /// Editor controls keyed by combo index; null is stored when no editor type exists or creation
    /// failed, so that index never attempts creation again.
    /// </summary>
    private readonly IDictionary<int, Control> _editorInstances;

    #endregion

    #region Fields

    private EndPoints _allowedEndPoint;

    private EndPointConfiguration _endPoint;

    private Control _currentEditor;

    /// <summary>
    /// Holds profile.Destination whenever AllowedEndPoint is anything other than Source.
    /// </summary>
    private EndPointConfiguration _sourceProfile;

    private Profile _profile;

    private IContainer components;

    private Label _headerLabel;

    private EndPointComboBox _endPointSelector;

    #endregion

    #region Constructors

    public EndPointEditor()
    {
      _editorInstances = new Dictionary<int, Control>();
      _editors = new Dictionary<int, EndPointConfiguration>();

      this.InitializeComponent();
    }

    #endregion

    #region Properties

    [Category("Behavior")]
    [DefaultValue(typeof(EndPoints), "None")]
    public EndPoints AllowedEndPoint
    {
      get { return _allowedEndPoint; }
      set
      {
        _allowedEndPoint = value;
        // Keeps the selector's list of offered types in step with the side being edited.
        _endPointSelector.AllowedEndPoints = value;
      }
    }
    
    [Category("Appearance")]
    [DefaultValue("")]
    public string HeaderText
    {
      get { return _headerLabel.Text; }
      set { _headerLabel.Text = value; }
    }

    protected IEndPointEditorControl ActiveEditor
    {
      // Null when no editor is shown, since casting null yields null.
      get { return (IEndPointEditorControl)_currentEditor; }
    }

    #endregion

    #region Methods

    protected override void OnApply(Profile profile)
    {
      // The configuration is attached to the profile before the active editor's OnApply runs.
      this.ApplyEditor(profile, _endPoint);
      ((IEndPointEditorControl)_currentEditor).OnApply(profile, _endPoint, _allowedEndPoint);
    }

    protected override void OnLoad(Profile profile)
    {
      _profile = profile;

      if (_allowedEndPoint == EndPoints.Source)
      {
        _sourceProfile = profile.Source;
      }
      else
      {
        _sourceProfile = profile.Destination;
      }

      if (_sourceProfile != null)
      {
        // A side with no configuration yet skips preselection, leaving TryEnsureSelection to
        // choose an entry.
        _endPointSelector.SelectEndPoint(_sourceProfile.Definition);
      }

      _endPointSelector.TryEnsureSelection();
    }

    protected override bool ValidateEditor(Profile profile)
    {
      bool result;

      // Checked in order: a type must be chosen, then an editor must exist, and only then is
      // validation handed to that editor.
      if (_endPointSelector.SelectedItem == null)
      {
        MessageWindow.Show(Strings.SelectEndPointTypeText, Strings.SelectEndPointTypeCaption, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

        result = false;
      }
      else if (_currentEditor == null || _endPoint == null)
      {
        MessageWindow.Show(Strings.ConfigureEndPointText, Strings.ConfigureEndPointCaption, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

        result = false;
      }
      else
      {
        result = ((IEndPointEditorControl)_currentEditor).Validate(profile, _endPoint, _allowedEndPoint);
      }

      return result;
    }

    private void ApplyEditor(Profile profile, EndPointConfiguration endPoint)
    {
      if (_allowedEndPoint == EndPoints.Source)
      {
        profile.Source = endPoint;
      }
      else
      {
        profile.Destination = endPoint;
      }
    }

    private void EndPointSelector_SelectedIndexChanged(object sender, EventArgs e)
    {
      int index;
      EndPointConfiguration configuration;

      index = _endPointSelector.SelectedIndex;

      if (index == -1)
      {
        return;
      }

      if (_currentEditor != null)
      {
        _currentEditor.Hide();
      }

      if (!_editorInstances.TryGetValue(index, out _currentEditor))
      {
        ImageComboItem endPointItem;
        EndPointDefinition endPoint;
        Type editorType;

        endPointItem = (ImageComboItem)_endPointSelector.SelectedItem;
        endPoint = (EndPointDefinition)endPointItem.Tag;
        editorType = endPoint.GetEditorType(this.AllowedEndPoint);

        // The stored configuration is reused only when its definition has the same runtime type as
        // the selected one; otherwise a new configuration is created.
        if (_sourceProfile != null && _sourceProfile.Definition.GetType() == endPoint.GetType())
        {
          configuration = _sourceProfile;
        }
        else
        {
          configuration = endPoint.CreateEndPointConfiguration();
        }

        if (editorType != null)
        {
          Size clientSize;
          int editorOffset;

          try
          {
            _currentEditor = (Control)Activator.CreateInstance(editorType);

            clientSize = this.ClientSize;
            this.Controls.Add(_currentEditor);
            // At the designer size, the selector bottom is 16 + 42 = 58 and its bottom margin is
            // 12, giving an offset of 70. The editor then fills (0, 70, 529, 363).
            editorOffset = _endPointSelector.Bottom + _endPointSelector.Margin.Bottom;
            _currentEditor.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _currentEditor.SetBounds(0, editorOffset, clientSize.Width, clientSize.Height - editorOffset);
          }
          catch (Exception ex)
          {
            _currentEditor = null;

            ExceptionHandler.ExceptionManager.ProcessUserException(ex, Strings.CantCreateEndPointCaption, Strings.CantCreateEndPointText);
          }
        }

        // Both caches are filled even when editorType is null or creation failed, keeping index
        // lookups consistent.
        _editorInstances.Add(index, _currentEditor);
        _editors.Add(index, configuration);
      }
      else
      {
        configuration = _editors[index];
      }

      _endPoint = configuration;

      if (_currentEditor != null)
      {
        IEndPointEditorControl editor;

        editor = (IEndPointEditorControl)_currentEditor;

        // The profile side is replaced as soon as a type is selected, not only on apply.
        this.ApplyEditor(_profile, configuration);
        editor.OnLoad(_profile, configuration, _allowedEndPoint);

        _currentEditor.Show();
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this._headerLabel = new System.Windows.Forms.Label();
      this._endPointSelector = new Cyotek.CopyTools.Editors.EndPointComboBox();
      this.SuspendLayout();
      //
      // _headerLabel
      //
      this._headerLabel.AutoSize = true;
      this._headerLabel.Location = new System.Drawing.Point(-3, 0);
      this._headerLabel.Name = "_headerLabel";
      this._headerLabel.Size = new System.Drawing.Size(0, 13);
      this._headerLabel.TabIndex = 0;
      //
      // _endPointSelector
      //
      this._endPointSelector.AllowedEndPoints = Cyotek.CopyTools.EndPoints.Source;
      this._endPointSelector.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this._endPointSelector.FormattingEnabled = true;
      this._endPointSelector.Location = new System.Drawing.Point(0, 16);
      this._endPointSelector.Margin = new System.Windows.Forms.Padding(3, 3, 3, 12);
      this._endPointSelector.Name = "_endPointSelector";
      this._endPointSelector.Size = new System.Drawing.Size(529, 42);
      this._endPointSelector.TabIndex = 1;
      this._endPointSelector.SelectedIndexChanged += new System.EventHandler(this.EndPointSelector_SelectedIndexChanged);
      //
      // EndPointEditor
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this._endPointSelector);
      this.Controls.Add(this._headerLabel);
      this.Name = "EndPointEditor";
      this.Size = new System.Drawing.Size(529, 433);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
