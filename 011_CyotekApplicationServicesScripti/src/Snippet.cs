// Code snippets offered by the script editor's completion list (the classes are missing from the part): each
// "*.snippet" file of the snippet folders is a JSON object with a title, a description and the code inserted.
using Cyotek.Windows.Forms.TextEditor;
using Cyotek.Windows.Forms.TextEditor.Completion;

namespace Cyotek.ApplicationServices.Scripting
{
  internal sealed class Snippet
  {
    #region Properties

    public string Code { get; set; }

    public string Description { get; set; }

    public string Title { get; set; }

    #endregion
  }

  internal sealed class SnippetCompletionData : DefaultCompletionData
  {
    #region Fields

    private readonly Snippet _snippet;

    #endregion

    #region Constructors

    public SnippetCompletionData(Snippet snippet, int imageIndex)
      : base(snippet.Title, snippet.Description, imageIndex)
    {
      _snippet = snippet;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Inserts the snippet's code rather than its title.
    /// </summary>
    public override bool InsertAction(TextArea textArea, char key)
    {
      textArea.InsertString(_snippet.Code);

      return false;
    }

    #endregion
  }
}
