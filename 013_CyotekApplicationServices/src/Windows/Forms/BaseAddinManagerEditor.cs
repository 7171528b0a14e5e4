/*
 * Options panel that lists one group's discovered plugins and then the add-ins already loaded by
 * the add-in manager in a single checked list, showing the selected entry's file, description and
 * author link. ReadSettings builds both sources and fills the list, and WriteSettings copies check
 * states back for plugin rows only. List rows hold plugins first and add-ins after them, offset by
 * the plugin count, and the selection handler, RefreshScripts and WriteSettings all rely on that
 * order.
 */
namespace Cyotek.ApplicationServices.Windows.Forms
{
  using System;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Drawing;
  using System.Linq;
  using System.Windows.Forms;
  using Cyotek.Windows.Forms;
  using Cyotek.Windows.Forms.IndirectUi;
  using LinkLabel = Cyotek.Windows.Forms.LinkLabel;
  using SplitContainer = System.Windows.Forms.SplitContainer;
  using TextBox = System.Windows.Forms.TextBox;

  [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
  public class BaseAddinManagerEditor : OptionPanel
  {
    #region Instance Fields

    private IAddin[] _addins;

    private PluginDiscoverer _plugins;

    private string _pluginGroup;

    private CheckedListBox _scriptsList;

    private LinkLabel _uriDisplay;

    private IContainer _components;

    private TextBox _descriptionTextBox;

    private Label _fileNameLabel;

    private Label _descriptionLabel;

    private Label _authorLabel;

    private Label _pluginsLabel;

    private SplitContainer _splitter;

    private TextBox _fileNameTextBox;

    #endregion Instance Fields

    #region Constructors

    public BaseAddinManagerEditor()
    {
      this.InitializeComponent();
    }

    public BaseAddinManagerEditor(IContainer container)
    {
      // Adding the panel to the container ties its disposal to that container.
      container.Add(this);

      this.InitializeComponent();
    }

    #endregion Constructors

    #region Properties

    [DefaultValue(typeof(string), null)]
    public string PluginGroup
    {
      get { return _pluginGroup; }
      set { _pluginGroup = value; }
    }

    #endregion Properties

    #region Methods

    public override void ReadSettings()
    {
      // PluginGroup must be set before this call because the discoverer is built from it here.
      _plugins = new PluginDiscoverer(_pluginGroup);
      // The add-ins the add-in manager loaded from the program's folder have no manifest; they are
      // listed after the group's manifests.
      _addins = ServiceManager.Current.AddinManager.ToArray();
      this.RefreshScripts();

      base.ReadSettings();
    }

    public override void WriteSettings()
    {
      // Only the first _plugins.Count rows are plugins; the add-in rows after them are added
      // checked and their state is not written anywhere.
      for (int i = 0; i < _plugins.Count; i++)
      {
        _plugins.SetEnabled(i, _scriptsList.GetItemChecked(i));
      }

      base.WriteSettings();
    }

    private void OnScriptsListSelectedIndexChanged(object sender, EventArgs e)
    {
      int index;

      index = _scriptsList.SelectedIndex;

      // Rows past the plugins map to add-ins, so with 3 plugins row 4 is _addins[1]; an index of
      // -1 (no selection) falls through to the last branch.
      if (index >= _plugins.Count)
      {
        IAddin addin;

        addin = _addins[index - _plugins.Count];

        _fileNameTextBox.Text = addin.GetType().Assembly.Location;
        _descriptionTextBox.Text = addin.Description;
        _uriDisplay.Text = addin.Author;
        // An empty author address leaves the tag null, so clicking the link does nothing.
        _uriDisplay.Tag = string.IsNullOrEmpty(addin.AuthorUri) ? null : new Uri(addin.AuthorUri);
      }
      else if (index != -1)
      {
        PluginManifest plugin;

        plugin = _plugins[index];

        _fileNameTextBox.Text = plugin.FileName;
        _descriptionTextBox.Text = ((PluginSupportInfo)plugin).Description;
        _uriDisplay.Text = ((PluginSupportInfo)plugin).Author;
        _uriDisplay.Tag = ((PluginSupportInfo)plugin).WebsiteUri;
      }
      else
      {
        _fileNameTextBox.Text = string.Empty;
        _descriptionTextBox.Text = string.Empty;
        _uriDisplay.Text = string.Empty;
        _uriDisplay.Tag = null;
      }
    }

    private void OnUriDisplayClick(object sender, EventArgs e)
    {
      // Only a Uri tag opens a browser; any other tag value is ignored.
      switch (_uriDisplay.Tag)
      {
        case null:
          break;
        case Uri uri:
          ProcessHelpers.OpenUrl(uri);
          break;
      }
    }

    private void RefreshScripts()
    {
      // Suspends repainting while the whole list is rebuilt.
      _scriptsList.BeginUpdate();
      _scriptsList.Items.Clear();

      for (int i = 0; i < _plugins.Count; i++)
      {
        _scriptsList.Items.Add(((PluginSupportInfo)_plugins[i]).DisplayName, _plugins.GetEnabled(i));
      }

      foreach (IAddin addin in _addins)
      {
        _scriptsList.Items.Add(addin.Title, true);
      }

      _scriptsList.EndUpdate();

      // Called directly so the detail fields match the rebuilt list rather than a previous
      // selection.
      this.OnScriptsListSelectedIndexChanged(null, EventArgs.Empty);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && _components != null)
      {
        _components.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// The left split panel holds the list and the right panel holds the read-only details for the
    /// selected row.
    /// </summary>
    private void InitializeComponent()
    {
      _pluginsLabel = new Label();
      _scriptsList = new CheckedListBox();
      _uriDisplay = new LinkLabel();
      _descriptionTextBox = new TextBox();
      _authorLabel = new Label();
      _descriptionLabel = new Label();
      _fileNameLabel = new Label();
      _splitter = new SplitContainer();
      _fileNameTextBox = new TextBox();
      ((ISupportInitialize)_splitter).BeginInit();
      _splitter.Panel1.SuspendLayout();
      _splitter.Panel2.SuspendLayout();
      _splitter.SuspendLayout();
      this.SuspendLayout();
      // 
      // _pluginsLabel
      // 
      _pluginsLabel.AutoSize = true;
      _pluginsLabel.Location = new Point(0, 6);
      _pluginsLabel.Name = "_pluginsLabel";
      _pluginsLabel.Size = new Size(90, 13);
      _pluginsLabel.TabIndex = 0;
      _pluginsLabel.Text = "Plugins";
      // 
      // _scriptsList
      // 
      _scriptsList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      _scriptsList.FormattingEnabled = true;
      _scriptsList.IntegralHeight = false;
      _scriptsList.Location = new Point(0, 22);
      _scriptsList.Name = "_scriptsList";
      _scriptsList.Size = new Size(160, 387);
      _scriptsList.TabIndex = 1;
      _scriptsList.SelectedIndexChanged += new EventHandler(this.OnScriptsListSelectedIndexChanged);
      // 
      // _uriDisplay
      // 
      _uriDisplay.HoverColor = Color.Empty;
      _uriDisplay.Location = new Point(3, 183);
      _uriDisplay.Name = "_uriDisplay";
      _uriDisplay.RegularColor = Color.Empty;
      _uriDisplay.Size = new Size(70, 14);
      _uriDisplay.TabIndex = 5;
      _uriDisplay.Text = "_uriDisplay";
      _uriDisplay.Click += new EventHandler(this.OnUriDisplayClick);
      // 
      // _descriptionTextBox
      // 
      _descriptionTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      _descriptionTextBox.Location = new Point(6, 63);
      _descriptionTextBox.Multiline = true;
      _descriptionTextBox.Name = "_descriptionTextBox";
      _descriptionTextBox.ReadOnly = true;
      _descriptionTextBox.ScrollBars = ScrollBars.Vertical;
      _descriptionTextBox.Size = new Size(155, 91);
      _descriptionTextBox.TabIndex = 3;
      // 
      // _authorLabel
      // 
      _authorLabel.AutoSize = true;
      _authorLabel.Location = new Point(3, 167);
      _authorLabel.Name = "_authorLabel";
      _authorLabel.Size = new Size(41, 13);
      _authorLabel.TabIndex = 4;
      _authorLabel.Text = "Author";
      // 
      // _descriptionLabel
      // 
      _descriptionLabel.AutoSize = true;
      _descriptionLabel.Location = new Point(3, 47);
      _descriptionLabel.Name = "_descriptionLabel";
      _descriptionLabel.Size = new Size(63, 13);
      _descriptionLabel.TabIndex = 2;
      _descriptionLabel.Text = "Description";
      // 
      // _fileNameLabel
      // 
      _fileNameLabel.AutoSize = true;
      _fileNameLabel.Location = new Point(3, 6);
      _fileNameLabel.Name = "_fileNameLabel";
      _fileNameLabel.Size = new Size(51, 13);
      _fileNameLabel.TabIndex = 0;
      _fileNameLabel.Text = "File name";
      // 
      // _splitter
      // 
      _splitter.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      _splitter.IsSplitterFixed = true;
      _splitter.Location = new Point(0, 0);
      _splitter.Name = "_splitter";
      // 
      // _splitter.Panel1
      // 
      _splitter.Panel1.Controls.Add(_pluginsLabel);
      _splitter.Panel1.Controls.Add(_scriptsList);
      _splitter.Panel1.Padding = new Padding(3);
      // 
      // _splitter.Panel2
      // 
      _splitter.Panel2.Controls.Add(_fileNameTextBox);
      _splitter.Panel2.Controls.Add(_uriDisplay);
      _splitter.Panel2.Controls.Add(_fileNameLabel);
      _splitter.Panel2.Controls.Add(_descriptionLabel);
      _splitter.Panel2.Controls.Add(_descriptionTextBox);
      _splitter.Panel2.Controls.Add(_authorLabel);
      _splitter.Size = new Size(334, 415);
      _splitter.SplitterDistance = 166;
      _splitter.TabIndex = 0;
      // 
      // _fileNameTextBox
      // 
      _fileNameTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      _fileNameTextBox.BorderStyle = BorderStyle.None;
      _fileNameTextBox.Location = new Point(6, 22);
      _fileNameTextBox.Name = "_fileNameTextBox";
      _fileNameTextBox.ReadOnly = true;
      _fileNameTextBox.Size = new Size(155, 13);
      _fileNameTextBox.TabIndex = 1;
      // 
      // BaseAddinManagerEditor
      // 
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(_splitter);
      this.Name = "BaseAddinManagerEditor";
      this.Size = new Size(334, 415);
      _splitter.Panel1.ResumeLayout(false);
      _splitter.Panel1.PerformLayout();
      _splitter.Panel2.ResumeLayout(false);
      _splitter.Panel2.PerformLayout();
      ((ISupportInitialize)_splitter).EndInit();
      _splitter.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #endregion Methods
  }
}
