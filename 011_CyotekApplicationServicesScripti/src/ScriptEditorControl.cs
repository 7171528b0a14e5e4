/*
 * Wraps the text editor as a Lua script editor with two-space, space-only indentation and a single
 * border. It doubles as an output writer, so script output can be appended to it. Snippet
 * completion comes from a provider created on the first request.
 */
#region Using Directives

using System.Windows.Forms;
using Cyotek.Windows.Forms.TextEditor;
using Cyotek.Windows.Forms.TextEditor.Completion;

#endregion Using Directives

namespace Cyotek.ApplicationServices.Scripting
{
  internal sealed class ScriptEditorControl : TextEditorControl, IOutputWriter
  {
    #region Fields

    private SnippetCompletionProvider _dataProvider;

    #endregion Fields

    #region Public Methods

    /// <summary>
    /// These settings match the DefaultValue attributes on the properties below, so the designer
    /// treats them as defaults.
    /// </summary>
    public ScriptEditorControl() : base()
    {
      this.ConvertTabsToSpaces = true;
      this.TabIndent = 2;
      this.IndentationSize = 2;
      this.BorderStyle = BorderStyle.FixedSingle;
    }

    #endregion Public Methods

    #region Properties

    /// <summary>
    /// The four properties are plain aliases over base editor settings.
    /// </summary>
    [System.ComponentModel.DefaultValue(typeof (BorderStyle), "FixedSingle")]
    public BorderStyle EditorBorderStyle
    {
      get { return base.BorderStyle; }
      set { base.BorderStyle = value; }
    }

    [System.ComponentModel.DefaultValue(true)]
    public bool UseSpacesForTabs
    {
      get { return base.ConvertTabsToSpaces; }
      set { base.ConvertTabsToSpaces = value; }
    }

    [System.ComponentModel.DefaultValue(2)]
    public int IndentWidth
    {
      get { return base.IndentationSize; }
      set { base.IndentationSize = value; }
    }

    [System.ComponentModel.DefaultValue(2)]
    public int TabIndentSize
    {
      get { return base.TabIndent; }
      set { base.TabIndent = value; }
    }

    #endregion Properties

    #region Methods

    void IOutputWriter.Clear()
    {
      this.Clear();
    }

    void IOutputWriter.WriteLine(string line)
    {
      this.AppendText(line + System.Environment.NewLine);
    }

    protected override void OnCompletionRequest(CompletionEventArgs e)
    {
      // Created lazily, so the snippet files are read on the first completion request rather than
      // at construction.
      if (_dataProvider == null)
      {
        _dataProvider = new SnippetCompletionProvider();
      }

      // The window shows only when editing is allowed, snippets exist, no completion window is
      // open and the request key is 0; a read-only editor, such as the immediate pane's output
      // view, never shows it.
      if (!this.IsReadOnly && _dataProvider.HasCompletionData && !this.CompletionWindowVisible && e.Key == 0)
      {
        this.ShowCompletionWindow(_dataProvider, e.Key, false);
      }

      base.OnCompletionRequest(e);
    }

    #endregion Methods
  }
}
