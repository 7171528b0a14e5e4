/*
 * A Windows Forms control for editing a Template's name, default extension and content, with a
 * read-only preview editor below a split container. Edits are written straight back into the
 * assigned Template object. Content edits, a newly displayed template and expanding the preview
 * panel all restart a 250 ms timer. Its tick raises PreviewUpdate, and subscribers push the
 * resulting text back through SetPreviewText. Both text editors are created in OnLoad, so before
 * then the Template and FixedFont setters only store their values.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Cyotek.ApplicationServices.ResourceManager;
using Cyotek.Windows.Forms;
using TextBox = System.Windows.Forms.TextBox;
using Cyotek.Windows.Forms.TextEditor;
using Cyotek.Windows.Forms.TextEditor.Completion;
using Cyotek.Windows.Forms.TextEditor.Document;
using Cyotek.Windows.Forms.TextEditor.Properties;

namespace Cyotek.ColorPaletteEditor.Windows.Forms
{
  [DefaultEvent(nameof(PreviewUpdate))]
  public class TemplateEditor : UserControl
  {
    #region Static Fields

    /// <summary>
    /// Key into the control's Events list, where PreviewUpdate handlers are stored instead of in a
    /// delegate field.
    /// </summary>
    private static readonly object _previewUpdateEventKey = new object();

    #endregion

    #region Instance Fields

    private Font _fixedFont;

    /// <summary>
    /// True while DisplayTemplate fills the boxes, so the change handlers don't write those loaded
    /// values back into the Template.
    /// </summary>
    private bool _ignoreUpdates;

    private TextEditorControl _previewTextBox;

    private Template _template;

    private TextEditorControl _textBox;

    private IContainer components;

    private Label label4;

    private TextBox nameTextBox;

    private Label label1;

    private TextBox extensionTextBox;

    private Label label2;

    private Cyotek.Windows.Forms.SplitContainer splitContainer;

    /// <summary>
    /// Debounces preview requests: each Restart pushes the tick 250 ms further away, so a burst of
    /// keystrokes raises PreviewUpdate once.
    /// </summary>
    private Timer _timer;

    #endregion

    #region Constructors

    public TemplateEditor()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Events

    [Category("Action")]
    public event EventHandler PreviewUpdate
    {
      add => this.Events.AddHandler(TemplateEditor._previewUpdateEventKey, value);
      remove => this.Events.RemoveHandler(TemplateEditor._previewUpdateEventKey, value);
    }

    #endregion

    #region Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Font FixedFont
    {
      get => _fixedFont;
      set
      {
        _fixedFont = value;

        this.UpdateFonts();
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Template Template
    {
      get => _template;
      set
      {
        _template = value;

        // Before OnLoad the editors don't exist; the value is only stored, and OnLoad displays it
        // later.
        if (_textBox != null && _previewTextBox != null)
        {
          this.DisplayTemplate();
        }
      }
    }

    #endregion

    #region Methods

    public void SetPreviewText(string preview)
    {
      // Preview text may arrive from another thread; Invoke re-enters this method on the UI thread
      // before the editor is touched.
      if (this.InvokeRequired)
      {
        this.Invoke(new Action<string>(this.SetPreviewText), preview);
      }
      else
      {
        _previewTextBox.Text = preview;
      }
    }

    #endregion

    #region  Protected Members 

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
      // In design mode no editors are created and no translations are applied.
      if (!this.IsDesignTime())
      {
        TranslationServices.T(this.label2, "Template extension:", 'e');
        TranslationServices.T(this.label1, "Template text:", 'n');
        TranslationServices.T(this.label4, "Preview:", 'c');
        this.InitializeTextBoxes();
        this.DisplayTemplate();
      }
    }

    protected virtual void OnPreviewUpdate(EventArgs e)
    {
      var handler = (EventHandler) this.Events[TemplateEditor._previewUpdateEventKey];
      handler?.Invoke(this, e);
    }

    #endregion

    #region Private Members

    private void InitializeTextBoxes()
    {
      // Local factory so both editors share whitespace display, 2-space indentation with tabs
      // converted to spaces, and fill docking; completion starts disabled and is re-enabled only
      // for the template editor.
      TextEditorControl InitializeEditor()
      {
        const BorderStyle BORDER_STYLE = BorderStyle.Fixed3D;
        const DockStyle DOCK_STYLE = DockStyle.Fill;
        const int INDENTATION_SIZE = 2;
        const bool SHOW_TABS = true;
        const bool SHOW_SPACES = true;
        const bool SHOW_EOLMARKERS = true;
        const bool SHOW_HRULER = true;
        const bool CONVERT_TABS_TO_SPACES = true;
        const bool ENABLE_COMPLETION = false;
        const bool ENABLE_METHOD_INSIGHT = false;
        const LineViewerStyle LINE_VIERWER_STYLE = LineViewerStyle.FullRow;

        return new TextEditorControl
        {
          ShowSpaces = SHOW_SPACES,
          ShowEOLMarkers = SHOW_EOLMARKERS,
          ShowTabs = SHOW_TABS,
          IndentationSize = INDENTATION_SIZE,
          TabIndent = INDENTATION_SIZE,
          Dock = DOCK_STYLE,
          BorderStyle = BORDER_STYLE,
          EnableCompletion = ENABLE_COMPLETION,
          EnableMethodInsight = ENABLE_METHOD_INSIGHT,
          LineViewerStyle = LINE_VIERWER_STYLE,
          ConvertTabsToSpaces = CONVERT_TABS_TO_SPACES,
          ShowHRuler = SHOW_HRULER
        };
      }

      _textBox = InitializeEditor();
      _textBox.EnableCompletion = true;
      _textBox.DocumentChanged += this._textBox_DocumentChanged;
      _textBox.CompletionRequest += this.this_CompletionRequest;
      this.splitContainer.Panel1.Controls.Add(_textBox);

      _previewTextBox = InitializeEditor();
      // Read-only, so its text changes only through SetPreviewText.
      _previewTextBox.IsReadOnly = true;
      this.splitContainer.Panel2.Controls.Add(_previewTextBox);

      this.UpdateFonts();
    }

    private void this_CompletionRequest(object sender, CompletionEventArgs e)
    {
      // Does nothing while a completion window is already open. A '\0' key counts as deletion and
      // always opens the window. Any other key opens it only if some entry's first character
      // matches it, ignoring case: typing 'n' shows the list only if an entry starts with 'n' or
      // 'N'.
      bool showWindow = !_textBox.CompletionWindowVisible;

      if (showWindow)
      {
        string key = e.Key.ToString();
        bool isDeletionKey = e.Key == '\0';
        ICompletionDataProvider dataProvider = SwatchCompletionProvider.Instance;

        showWindow = isDeletionKey || dataProvider
                                        .GenerateCompletionData(string.Empty, _textBox.ActiveTextAreaControl.TextArea, e.Key)
                                        .Any(data => string.Equals(data.Text[0].ToString(), key, StringComparison.InvariantCultureIgnoreCase));

        if (showWindow)
        {
          _textBox.ShowCompletionWindow(dataProvider, e.Key, !isDeletionKey);
        }
      }
    }

    private void DisplayTemplate()
    {
      Template template = _template;

      if (template != null)
      {
        // Raised around the assignments so the TextChanged and DocumentChanged handlers skip them.
        _ignoreUpdates = true;

        nameTextBox.Text = template.Name;
        extensionTextBox.Text = template.DefaultExtension;
        _textBox.Text = template.Content;
        _ignoreUpdates = false;

        // Requests a preview for the template just shown, since the guarded DocumentChanged
        // handler didn't restart the timer.
        _timer.Restart();

        this.UpdateLanguages();
      }
    }

    private void extensionTextBox_TextChanged(object sender, EventArgs e)
    {
      if (!_ignoreUpdates && _template != null)
      {
        string text = extensionTextBox.Text;

        // Strips every leading dot, so "..txt" is stored as "txt"; an empty box, or one holding
        // only dots, stores an empty string.
        while (text.Length > 0)
        {
          if (text[0] == '.')
          {
            text = text.Substring(1);
          }
          else
          {
            break;
          }
        }

        _template.DefaultExtension = text;

        // The lexer follows the extension, so highlighting in both editors changes as the
        // extension is typed.
        this.UpdateLanguages();
      }
    }

    private void nameTextBox_TextChanged(object sender, EventArgs e)
    {
      if (!_ignoreUpdates)
      {
        if (_template != null)
        {
          _template.Name = nameTextBox.Text;
        }
      }
    }

    private void UpdateFonts()
    {
      Font font = _fixedFont;

      // A null font leaves both editors on their current font.
      if (_textBox != null && _previewTextBox != null && font != null)
      {
        _textBox.Font = _fixedFont;
        _previewTextBox.Font = _fixedFont;
      }
    }

    private void UpdateLanguages()
    {
      // Dereferences _template without a check; both callers only reach this with a non-null
      // template.
      string language = _template.DefaultExtension;

      _textBox.SetLexer(language);
      _previewTextBox.SetLexer(language);
    }

    private void splitContainer_Expanded(object sender, EventArgs e)
    {
      // No preview is raised while the panel is collapsed, so expanding it asks for a fresh one.
      _timer.Restart();
    }

    private void _textBox_DocumentChanged(object sender, DocumentEventArgs e)
    {
      if (!_ignoreUpdates && _template != null)
      {
        // Each document change copies the whole editor text into the template.
        _template.Content = _textBox.Text;

        _timer.Restart();
      }
    }

    private void Timer_Tick(object sender, EventArgs e)
    {
      // Stopping first makes each Restart fire a single tick.
      _timer.Stop();

      if (!this.splitContainer.IsCollapsed)
      {
        // no point in running unless we need the text
        this.OnPreviewUpdate(EventArgs.Empty);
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
      components = new Container();
      label4 = new Label();
      nameTextBox = new TextBox();
      label1 = new Label();
      extensionTextBox = new TextBox();
      label2 = new Label();
      splitContainer = new Cyotek.Windows.Forms.SplitContainer();
      _timer = new Timer(components);
      ((System.ComponentModel.ISupportInitialize) splitContainer).BeginInit();
      this.splitContainer.SuspendLayout();
      this.SuspendLayout();
      // 
      // label4
      // 
      label4.AutoSize = true;
      label4.Location = new Point(-3, 23);
      label4.Name = "label4";
      label4.Size = new Size(47, 13);
      label4.TabIndex = 4;
      label4.Text = "Preview:";
      // 
      // nameTextBox
      // 
      nameTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      nameTextBox.Location = new Point(41, 0);
      nameTextBox.Margin = new Padding(3, 3, 12, 3);
      nameTextBox.MaxLength = 64;
      nameTextBox.Name = "nameTextBox";
      nameTextBox.Size = new Size(207, 20);
      nameTextBox.TabIndex = 1;
      nameTextBox.TextChanged += this.nameTextBox_TextChanged;
      // 
      // label1
      // 
      label1.AutoSize = true;
      label1.Location = new Point(-3, 3);
      label1.Name = "label1";
      label1.Size = new Size(38, 13);
      label1.TabIndex = 0;
      label1.Text = "Template text:";
      // 
      // extensionTextBox
      // 
      extensionTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      extensionTextBox.AutoCompleteMode = AutoCompleteMode.Suggest;
      extensionTextBox.AutoCompleteSource = AutoCompleteSource.FileSystem;
      extensionTextBox.Location = new Point(361, 0);
      extensionTextBox.MaxLength = 12;
      extensionTextBox.Name = "extensionTextBox";
      extensionTextBox.Size = new Size(66, 20);
      extensionTextBox.TabIndex = 3;
      extensionTextBox.TextChanged += this.extensionTextBox_TextChanged;
      // 
      // label2
      // 
      label2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      label2.AutoSize = true;
      label2.Location = new Point(263, 3);
      label2.Name = "label2";
      label2.Size = new Size(92, 13);
      label2.TabIndex = 2;
      label2.Text = "Template extension:";
      // 
      // splitContainer
      // 
      splitContainer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      splitContainer.Location = new Point(0, 39);
      splitContainer.Name = "splitContainer";
      splitContainer.Size = new Size(427, 265);
      splitContainer.SplitterDistance = 211;
      splitContainer.TabIndex = 5;
      splitContainer.TogglePanel = FixedPanel.Panel2;
      splitContainer.Expanded += this.splitContainer_Expanded;
      // 
      // _timer
      // 
      _timer.Interval = 250;
      _timer.Tick += this.Timer_Tick;
      // 
      // TemplateEditor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(this.splitContainer);
      this.Controls.Add(this.label4);
      this.Controls.Add(this.nameTextBox);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.extensionTextBox);
      this.Controls.Add(this.label2);
      this.Name = "TemplateEditor";
      this.Size = new Size(427, 304);
      ((System.ComponentModel.ISupportInitialize) splitContainer).EndInit();
      splitContainer.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion
  }
}
