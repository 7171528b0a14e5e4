/*
 * Supplies code-completion entries built from JSON .snippet files in the snippet path and then the
 * shared snippet path. The constructor reads the list once, and every request gets that list back
 * unchanged, whatever text was typed.
 */
using Cyotek.Text;
using Cyotek.Windows.Forms.TextEditor;
using Cyotek.Windows.Forms.TextEditor.Completion;
using Cyotek.Windows.Forms.TextEditor.Document;

#region Using Directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

#endregion Using Directives

namespace Cyotek.ApplicationServices.Scripting
{
  internal sealed class SnippetCompletionProvider : AbstractCompletionDataProvider
  {
    #region Fields

    private readonly ImageList _imageList;

    private ICompletionData[] _completionData;

    #endregion Fields

    #region IConstructors

    public SnippetCompletionProvider()
    {
      _imageList = new ImageList();

      // This single image sits at index 0, the image index that AddSnippets gives each
      // SnippetCompletionData.
      _imageList.Images.Add(Properties.Resources.ScriptBitmap01);

      _completionData = Array.Empty<ICompletionData>();

      this.Reload();
    }

    #endregion IConstructors

    #region Properties

    public bool HasCompletionData => _completionData.Length != 0;

    public override ImageList ImageList => _imageList;

    #endregion Properties

    #region Methods

    public override ICompletionData[] GenerateCompletionData(string text, TextArea textArea, char charPressed)
    {
      // The typed text, text area and key are not used; the same array comes back each time.
      return _completionData;
    }

    private void AddSnippets(string path, List<ICompletionData> list)
    {
      // A missing directory adds nothing instead of failing.
      if (Directory.Exists(path))
      {
        foreach (var filePath in Directory.EnumerateFiles(path, "*.snippet"))
        {
          Snippet snippet;

          snippet = Json.ParseFile<Snippet>(filePath, JsonOptions.None);
          list.Add(new SnippetCompletionData(snippet, 0));
        }
      }
    }

    private void Reload()
    {
      List<ICompletionData> list;

      list = new List<ICompletionData>();
      this.AddSnippets(ScriptingEnvironment.SnippetPath, list);
      this.AddSnippets(ScriptingEnvironment.SharedSnippetPath, list);

      // Entries from SnippetPath come before those from SharedSnippetPath; a snippet present in
      // both folders appears twice.
      _completionData = list.ToArray();
    }

    #endregion Methods
  }
}
