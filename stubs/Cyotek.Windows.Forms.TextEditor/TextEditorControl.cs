// Stand-in for the outside text editor control (TextEditorControl), written from its callers: a plain
// multi-line TextBox without syntax colouring or folding display; it keeps the options callers set, raises the
// completion, document and context menu events, and shows a simple completion list.

using System;
using System.Linq;
using System.Windows.Forms;
using Cyotek.Windows.Forms.TextEditor.Completion;
using Cyotek.Windows.Forms.TextEditor.Document;
using Cyotek.Windows.Forms.TextEditor.Highlighting;
using Cyotek.Windows.Forms.TextEditor.Properties;

namespace Cyotek.Windows.Forms.TextEditor
{
  public class TextEditorControl : TextBox
  {
    #region Fields

    private readonly TextAreaControl _activeTextAreaControl;

    private readonly DefaultDocument _document;

    private ToolStripDropDown _completionWindow;

    private bool _loaded;

    private bool _suppressKey;

    #endregion

    #region Constructors

    public TextEditorControl()
    {
      this.Multiline = true;
      this.AcceptsReturn = true;
      this.AcceptsTab = true;
      this.WordWrap = false;
      this.ScrollBars = ScrollBars.Both;
      this.TabIndent = 4;
      this.IndentationSize = 4;
      this.EnableCompletion = true;
      _document = new DefaultDocument(this);
      _activeTextAreaControl = new TextAreaControl(new TextArea(this));
    }

    #endregion

    #region Events

    public event EventHandler<CompletionEventArgs> CompletionRequest;

    public event MouseEventHandler ContextMenuRequest;

    public event EventHandler<DocumentEventArgs> DocumentChanged;

    #endregion

    #region Properties

    public TextAreaControl ActiveTextAreaControl => _activeTextAreaControl;

    public bool CompletionWindowVisible => _completionWindow != null && _completionWindow.Visible;

    public bool ConvertTabsToSpaces { get; set; }

    public DefaultDocument Document => _document;

    public bool EnableCompletion { get; set; }

    public bool EnableMethodInsight { get; set; }

    public int IndentationSize { get; set; }

    public bool IsReadOnly
    {
      get { return this.ReadOnly; }
      set { this.ReadOnly = value; }
    }

    public LineViewerStyle LineViewerStyle { get; set; }

    public bool ShowEOLMarkers { get; set; }

    public bool ShowHRuler { get; set; }

    public bool ShowSpaces { get; set; }

    public bool ShowTabs { get; set; }

    public int TabIndent { get; set; }

    #endregion

    #region Methods

    /// <summary>
    /// Sets the highlighting by language name (a file extension or a name such as "lua" or "Plain").
    /// </summary>
    public void SetLexer(string name)
    {
      _document.HighlightingStrategy = HighlightingManager.Manager.FindHighlighter(name);
    }

    /// <summary>
    /// Shows the provider's entries in a list at the caret; the chosen entry replaces the word before the caret.
    /// When insertKey is false, the key that raised the request is not typed.
    /// </summary>
    public void ShowCompletionWindow(ICompletionDataProvider provider, char key, bool insertKey)
    {
      ICompletionData[] data;
      ListBox list;

      _suppressKey = !insertKey;
      data = provider.GenerateCompletionData(null, _activeTextAreaControl.TextArea, key).OrderByDescending(item => item.Priority).ToArray();

      if (data.Length != 0)
      {
        list = new ListBox { Width = 250, Height = 150, IntegralHeight = false };
        list.Items.AddRange(data.Select(item => item.Text).ToArray());
        list.SelectedIndex = 0;
        list.DoubleClick += (sender, e) => this.InsertCompletion(data[list.SelectedIndex], key);
        list.KeyDown += (sender, e) =>
        {
          if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Tab)
          {
            e.Handled = true;
            this.InsertCompletion(data[list.SelectedIndex], key);
          }
        };

        _completionWindow?.Dispose();
        _completionWindow = new ToolStripDropDown { AutoSize = true, Padding = Padding.Empty };
        _completionWindow.Items.Add(new ToolStripControlHost(list) { Padding = Padding.Empty, AutoSize = false, Size = list.Size });
        _completionWindow.Show(this, this.GetPositionFromCharIndex(Math.Max(0, this.SelectionStart - 1)) + new System.Drawing.Size(0, this.Font.Height));
        list.Focus();
      }
    }

    protected virtual void OnCompletionRequest(CompletionEventArgs e)
    {
      this.CompletionRequest?.Invoke(this, e);
    }

    protected override void OnCreateControl()
    {
      base.OnCreateControl();

      if (!_loaded)
      {
        _loaded = true;
        this.OnLoad(EventArgs.Empty);
      }
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
      base.OnKeyDown(e);

      if (!e.Handled && !this.ReadOnly)
      {
        if (e.KeyData == (Keys.Control | Keys.Space) && this.EnableCompletion)
        {
          e.SuppressKeyPress = true;
          this.OnCompletionRequest(new CompletionEventArgs('\0'));
        }
        else if (e.KeyData == Keys.Tab && this.ConvertTabsToSpaces)
        {
          e.SuppressKeyPress = true;
          this.SelectedText = new string(' ', this.TabIndent);
        }
      }
    }

    protected override void OnKeyPress(KeyPressEventArgs e)
    {
      base.OnKeyPress(e);

      if (!e.Handled && !this.ReadOnly && this.EnableCompletion && char.IsLetter(e.KeyChar))
      {
        _suppressKey = false;
        this.OnCompletionRequest(new CompletionEventArgs(e.KeyChar));
        e.Handled = _suppressKey;
      }
    }

    protected virtual void OnLoad(EventArgs e)
    {
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);

      this.ContextMenuRequest?.Invoke(this, e);
    }

    protected override void OnTextChanged(EventArgs e)
    {
      base.OnTextChanged(e);

      this.DocumentChanged?.Invoke(this, new DocumentEventArgs(_document));
    }

    private void InsertCompletion(ICompletionData data, char key)
    {
      int start;

      _completionWindow.Close();

      start = this.SelectionStart;

      while (start > 0 && char.IsLetterOrDigit(this.Text[start - 1]))
      {
        start--;
      }

      this.Select(start, this.SelectionStart + this.SelectionLength - start);
      data.InsertAction(_activeTextAreaControl.TextArea, key);
      this.Focus();
    }

    #endregion
  }
}
