/*
 * A Windows Forms control for editing two lists of file filters, one for inclusions and one for
 * exclusions, with one filter per line of a multiline text box. Each side also has a checkbox for
 * adding global rules. The filter properties convert between the text boxes' lines and a
 * FilterCollection on every get and set, so the text boxes are the only store of the filters.
 * Every text edit and checkbox toggle goes through OnEditorChanged and raises FiltersChanged. The
 * Configure buttons open a dialog seeded with the current lines and with the application settings'
 * filters as read-only entries.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.CopyTools.ApplicationServices;
using KeyEventArgs = System.Windows.Forms.KeyEventArgs;

namespace Cyotek.CopyTools.Editors
{
  /// <summary>
  /// User control which supports editing of the file inclusion and exclusion filters.
  /// </summary>
  /// <seealso cref="UserControl"/>
  [ToolboxItem(false)]
  [DefaultEvent(nameof(FiltersChanged))]
  public class FiltersEditor : UserControl
  {
    #region  Fields

    /// <summary>
    /// Used only as the key for FiltersChanged in the component's Events list. Being static, the
    /// key is shared, but each instance keeps its own Events list.
    /// </summary>
    private static readonly object _syncLock = new();

    /// <summary>
    /// Only handed to the ConfigureFiltersDialog constructor. It stays null until a caller assigns
    /// it.
    /// </summary>
    private EndPointConfiguration _endPoint;

    private bool _showGlobalOptions;

    private IContainer _components;

    private Cyotek.Windows.Forms.SplitContainer _splitContainer;

    private CheckBox _inclusionsIncludeGlobals;

    private Button _inclusionsConfigureButton;

    private TextBox _inclusionsEditor;

    private Label _inclusionsLabel;

    private CheckBox _exclusionsIncludeGlobals;

    private Button _exclusionsConfigureButton;

    private TextBox _exclusionsEditor;

    private Label _exclusionsLabel;

    #endregion

    #region  Instance Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="FiltersEditor"/> class.
    /// </summary>
    public FiltersEditor()
    {
      this.InitializeComponent();
      // This has to run after InitializeComponent, because the setter touches the checkboxes
      // created there. Going through the property rather than the field also enables both
      // checkboxes.
      this.ShowGlobalOptions = true;
    }

    #endregion

    #region  Events

    /// <summary>
    /// Occurs when the file inclusion and/or exclusion filters change.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler FiltersChanged
    {
      // Handlers are stored in the inherited EventHandlerList under _syncLock, and
      // OnFiltersChanged reads them back with the same key.
      add => this.Events.AddHandler(_syncLock, value);
      remove => this.Events.RemoveHandler(_syncLock, value);
    }

    #endregion

    #region  Properties

    /// <summary>
    /// Gets or sets the end point which the editor uses to source information such as variables.
    /// </summary>
    /// <value>The end point which the editor uses to source information.</value>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public EndPointConfiguration EndPoint
    {
      get => _endPoint;
      set => _endPoint = value;
    }

    /// <summary>
    /// Gets or sets the exclusion filters.
    /// </summary>
    /// <value>The exclusion filters.</value>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public FilterCollection ExclusionFilters
    {
      // A new collection is built from the current lines on every read. Changing the returned
      // collection does not change the text box; it must be assigned back.
      get => new(_exclusionsEditor.Lines);
      // Replacing Lines raises TextChanged, so assigning this property also raises FiltersChanged.
      set => _exclusionsEditor.Lines = value.ToArray();
    }

    /// <summary>
    /// Gets or sets a value indicating whether to include global exclusions.
    /// </summary>
    /// <value>
    /// <c>true</c> if exclusions are included; otherwise, <c>false</c>.
    /// </value>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IncludeGlobalExlusionFilters
    {
      // Toggling the checkbox raises CheckedChanged, which is wired to OnEditorChanged, so this
      // setter can raise FiltersChanged.
      get => _exclusionsIncludeGlobals.Checked;
      set => _exclusionsIncludeGlobals.Checked = value;
    }

    /// <summary>
    /// Gets or sets a value indicating whether to include global inclusions.
    /// </summary>
    /// <value>
    /// <c>true</c> if inclusions are included; otherwise, <c>false</c>.
    /// </value>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IncludeGlobalInclusionFilters
    {
      get => _inclusionsIncludeGlobals.Checked;
      set => _inclusionsIncludeGlobals.Checked = value;
    }

    /// <summary>
    /// Gets or sets the inclusion filters.
    /// </summary>
    /// <value>The inclusion filters.</value>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public FilterCollection InclusionFilters
    {
      get => new(_inclusionsEditor.Lines);
      set => _inclusionsEditor.Lines = value.ToArray();
    }

    /// <summary>
    /// Gets or sets a value indicating whether to show global options..
    /// </summary>
    /// <value><c>true</c> if global options are shown; otherwise, <c>false</c>.</value>
    [DefaultValue(true)]
    public bool ShowGlobalOptions
    {
      get => _showGlobalOptions;
      set
      {
        // Disabling only greys out the checkboxes. The IncludeGlobal properties still return and
        // accept their Checked state.
        _showGlobalOptions = value;
        _exclusionsIncludeGlobals.Enabled = value;
        _inclusionsIncludeGlobals.Enabled = value;
      }
    }

    #endregion

    #region  Methods

    /// <summary>
    /// Raises the <see cref="FiltersChanged"/> event.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
    protected virtual void OnFiltersChanged(EventArgs e)
    {
      // The indexer returns null when no handler is attached, which is why the invoke below is
      // null-conditional.
      EventHandler handler = (EventHandler) this.Events[_syncLock];

      handler?.Invoke(this, e);
    }

    /// <summary>
    /// Copies the editor's current lines into the dialog and writes the edited filters back only
    /// when Run returns true, so a cancel leaves the text as it was. The write-back replaces Lines
    /// and so raises FiltersChanged.
    /// </summary>
    private void ConfigureFilters(string title, TextBoxBase editor, FilterCollection readOnlyFilters)
    {
      using (ConfigureFiltersDialog dialog = new(_endPoint))
      {
        dialog.Text = title;
        dialog.Filters = new FilterCollection(editor.Lines);
        dialog.ReadOnlyFilters = readOnlyFilters;

        if (dialog.Run())
        {
          editor.Lines = dialog.Filters.ToArray();
        }
      }
    }

    private void ExclusionsConfigureButton_Click(object sender, EventArgs e)
    {
      // The read-only filters come from the application-wide settings, cast to
      // CopyToolsAppSettings. The cast throws InvalidCastException if the current settings are of
      // another type.
      this.ConfigureFilters(Resources.Strings.Filters_ConfigureExclusionFilters,
                            _exclusionsEditor,
                            new FilterCollection(((CopyToolsAppSettings) ServiceManager.Current.Settings).ExclusionFilters));
    }

    private void InclusionsConfigureButton_Click(object sender, EventArgs e)
    {
      this.ConfigureFilters(Resources.Strings.Filters_ConfigureInclusionFilters,
                            _inclusionsEditor,
                            new FilterCollection(((CopyToolsAppSettings) ServiceManager.Current.Settings).InclusionFilters));
    }

    /// <summary>
    /// A shared handler for both text boxes' TextChanged events and both checkboxes' CheckedChanged
    /// events. It passes the original EventArgs on unchanged.
    /// </summary>
    private void OnEditorChanged(object sender, EventArgs e)
    {
      this.OnFiltersChanged(e);
    }

    /// <summary>
    /// Gives both multiline editors a Ctrl+A select-all. The check tests only the Control flag, so
    /// Ctrl+Shift+A also selects everything. Setting Handled stops the key from being processed
    /// further.
    /// </summary>
    private void OnSelectAll(object sender, KeyEventArgs e)
    {
      if (e.Control && e.KeyCode == Keys.A && (sender is TextBoxBase editor))
      {
        editor.SelectAll();
        e.Handled = true;
      }
    }

    /// <summary>
    /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.UserControl"/> and its child controls and optionally releases the managed resources.
    /// </summary>
    /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
      // Only the designer components container is disposed here. The child controls are released
      // by base.Dispose.
      if (disposing && (_components != null))
      {
        _components.Dispose();
      }

      base.Dispose(disposing);
    }

    #endregion

    #region  Windows Forms Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      _splitContainer = new Cyotek.Windows.Forms.SplitContainer();
      _inclusionsEditor = new System.Windows.Forms.TextBox();
      _inclusionsLabel = new System.Windows.Forms.Label();
      _inclusionsIncludeGlobals = new System.Windows.Forms.CheckBox();
      _inclusionsConfigureButton = new System.Windows.Forms.Button();
      _exclusionsIncludeGlobals = new System.Windows.Forms.CheckBox();
      _exclusionsConfigureButton = new System.Windows.Forms.Button();
      _exclusionsEditor = new System.Windows.Forms.TextBox();
      _exclusionsLabel = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize) _splitContainer).BeginInit();
      _splitContainer.Panel1.SuspendLayout();
      _splitContainer.Panel2.SuspendLayout();
      _splitContainer.SuspendLayout();
      this.SuspendLayout();
      // 
      // _splitContainer
      // 
      _splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
      _splitContainer.Location = new System.Drawing.Point(0, 0);
      _splitContainer.Name = "_splitContainer";
      // 
      // _splitContainer.Panel1
      // 
      _splitContainer.Panel1.Controls.Add(_inclusionsIncludeGlobals);
      _splitContainer.Panel1.Controls.Add(_inclusionsConfigureButton);
      _splitContainer.Panel1.Controls.Add(_inclusionsEditor);
      _splitContainer.Panel1.Controls.Add(_inclusionsLabel);
      // 
      // _splitContainer.Panel2
      // 
      _splitContainer.Panel2.Controls.Add(_exclusionsIncludeGlobals);
      _splitContainer.Panel2.Controls.Add(_exclusionsConfigureButton);
      _splitContainer.Panel2.Controls.Add(_exclusionsEditor);
      _splitContainer.Panel2.Controls.Add(_exclusionsLabel);
      _splitContainer.Size = new System.Drawing.Size(739, 508);
      _splitContainer.SplitterDistance = 365;
      _splitContainer.TabIndex = 3;
      // 
      // _inclusionsEditor
      // 
      _inclusionsEditor.AcceptsReturn = true;
      _inclusionsEditor.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
      _inclusionsEditor.Location = new System.Drawing.Point(0, 16);
      _inclusionsEditor.Multiline = true;
      _inclusionsEditor.Name = "_inclusionsEditor";
      _inclusionsEditor.ScrollBars = System.Windows.Forms.ScrollBars.Both;
      _inclusionsEditor.Size = new System.Drawing.Size(362, 460);
      _inclusionsEditor.TabIndex = 1;
      _inclusionsEditor.WordWrap = false;
      _inclusionsEditor.TextChanged += this.OnEditorChanged;
      _inclusionsEditor.KeyDown += this.OnSelectAll;
      // 
      // _inclusionsLabel
      // 
      _inclusionsLabel.AutoSize = true;
      _inclusionsLabel.Location = new System.Drawing.Point(-3, 0);
      _inclusionsLabel.Name = "_inclusionsLabel";
      _inclusionsLabel.Size = new System.Drawing.Size(72, 13);
      _inclusionsLabel.TabIndex = 0;
      _inclusionsLabel.Text = "&Inclusions:";
      // 
      // _inclusionsIncludeGlobals
      // 
      _inclusionsIncludeGlobals.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      _inclusionsIncludeGlobals.AutoSize = true;
      _inclusionsIncludeGlobals.Location = new System.Drawing.Point(0, 488);
      _inclusionsIncludeGlobals.Name = "_inclusionsIncludeGlobals";
      _inclusionsIncludeGlobals.Size = new System.Drawing.Size(119, 17);
      _inclusionsIncludeGlobals.TabIndex = 2;
      _inclusionsIncludeGlobals.Text = "Include &Global rules";
      _inclusionsIncludeGlobals.UseVisualStyleBackColor = true;
      _inclusionsIncludeGlobals.CheckedChanged += this.OnEditorChanged;
      // 
      // _inclusionsConfigureButton
      // 
      _inclusionsConfigureButton.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      _inclusionsConfigureButton.Location = new System.Drawing.Point(287, 482);
      _inclusionsConfigureButton.Name = "_inclusionsConfigureButton";
      _inclusionsConfigureButton.Size = new System.Drawing.Size(75, 23);
      _inclusionsConfigureButton.TabIndex = 3;
      _inclusionsConfigureButton.Text = "&Configure...";
      _inclusionsConfigureButton.UseVisualStyleBackColor = true;
      _inclusionsConfigureButton.Click += this.InclusionsConfigureButton_Click;
      // 
      // _exclusionsIncludeGlobals
      // 
      _exclusionsIncludeGlobals.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      _exclusionsIncludeGlobals.AutoSize = true;
      _exclusionsIncludeGlobals.Location = new System.Drawing.Point(0, 488);
      _exclusionsIncludeGlobals.Name = "_exclusionsIncludeGlobals";
      _exclusionsIncludeGlobals.Size = new System.Drawing.Size(119, 17);
      _exclusionsIncludeGlobals.TabIndex = 2;
      _exclusionsIncludeGlobals.Text = "Include G&lobal rules";
      _exclusionsIncludeGlobals.UseVisualStyleBackColor = true;
      _exclusionsIncludeGlobals.CheckedChanged += this.OnEditorChanged;
      // 
      // _exclusionsConfigureButton
      // 
      _exclusionsConfigureButton.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      _exclusionsConfigureButton.Location = new System.Drawing.Point(288, 482);
      _exclusionsConfigureButton.Name = "_exclusionsConfigureButton";
      _exclusionsConfigureButton.Size = new System.Drawing.Size(75, 23);
      _exclusionsConfigureButton.TabIndex = 3;
      _exclusionsConfigureButton.Text = "C&onfigure...";
      _exclusionsConfigureButton.UseVisualStyleBackColor = true;
      _exclusionsConfigureButton.Click += this.ExclusionsConfigureButton_Click;
      // 
      // _exclusionsEditor
      // 
      _exclusionsEditor.AcceptsReturn = true;
      _exclusionsEditor.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
      _exclusionsEditor.Location = new System.Drawing.Point(0, 16);
      _exclusionsEditor.Multiline = true;
      _exclusionsEditor.Name = "_exclusionsEditor";
      _exclusionsEditor.ScrollBars = System.Windows.Forms.ScrollBars.Both;
      _exclusionsEditor.Size = new System.Drawing.Size(363, 460);
      _exclusionsEditor.TabIndex = 1;
      _exclusionsEditor.WordWrap = false;
      _exclusionsEditor.TextChanged += this.OnEditorChanged;
      _exclusionsEditor.KeyDown += this.OnSelectAll;
      // 
      // _exclusionsLabel
      // 
      _exclusionsLabel.AutoSize = true;
      _exclusionsLabel.Location = new System.Drawing.Point(-3, 0);
      _exclusionsLabel.Name = "_exclusionsLabel";
      _exclusionsLabel.Size = new System.Drawing.Size(75, 13);
      _exclusionsLabel.TabIndex = 0;
      _exclusionsLabel.Text = "&Exclusions:";
      // 
      // FiltersEditor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(_splitContainer);
      this.Name = "FiltersEditor";
      this.Size = new System.Drawing.Size(739, 508);
      _splitContainer.Panel1.ResumeLayout(false);
      _splitContainer.Panel1.PerformLayout();
      _splitContainer.Panel2.ResumeLayout(false);
      _splitContainer.Panel2.PerformLayout();
      ((System.ComponentModel.ISupportInitialize) _splitContainer).EndInit();
      _splitContainer.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #endregion
  }
}
