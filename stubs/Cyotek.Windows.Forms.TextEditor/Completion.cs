// Stand-in for the outside text editor control's code completion types, written from their callers.

using System;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms.TextEditor.Completion
{
  public interface ICompletionData
  {
    #region Properties

    string Description { get; }

    int ImageIndex { get; }

    double Priority { get; }

    string Text { get; }

    #endregion

    #region Methods

    /// <summary>
    /// Inserts the entry into the text area; key is the character that opened the completion list.
    /// </summary>
    bool InsertAction(TextArea textArea, char key);

    #endregion
  }

  public interface ICompletionDataProvider
  {
    #region Properties

    ImageList ImageList { get; }

    #endregion

    #region Methods

    ICompletionData[] GenerateCompletionData(string fileName, TextArea textArea, char charTyped);

    #endregion
  }

  public abstract class AbstractCompletionDataProvider : ICompletionDataProvider
  {
    #region Properties

    public abstract ImageList ImageList { get; }

    #endregion

    #region Methods

    public abstract ICompletionData[] GenerateCompletionData(string fileName, TextArea textArea, char charTyped);

    #endregion
  }

  public class DefaultCompletionData : ICompletionData
  {
    #region Constructors

    public DefaultCompletionData(string text, string description, int imageIndex)
    {
      this.Text = text;
      this.Description = description;
      this.ImageIndex = imageIndex;
    }

    #endregion

    #region Properties

    public string Description { get; }

    public int ImageIndex { get; }

    public double Priority { get; set; }

    public string Text { get; }

    #endregion

    #region Methods

    public virtual bool InsertAction(TextArea textArea, char key)
    {
      textArea.InsertString(this.Text);

      return false;
    }

    #endregion
  }

  /// <summary>
  /// A completion request; Key is the typed character, or '\0' when the list was asked for (Ctrl+Space).
  /// </summary>
  public class CompletionEventArgs : EventArgs
  {
    #region Constructors

    public CompletionEventArgs(char key)
    {
      this.Key = key;
    }

    #endregion

    #region Properties

    public char Key { get; }

    #endregion
  }
}
