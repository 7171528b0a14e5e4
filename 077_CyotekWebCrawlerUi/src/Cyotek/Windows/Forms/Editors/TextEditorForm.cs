/*
 * Form hosting a TextEditorControl that shows either text set through EditText or a file read with
 * a chosen encoding. OpenFile remembers the path and encoding, and Ctrl+S writes the editor text
 * back to that file with the same encoding. KeyPreview lets the form see the keystroke before the
 * editor does.
 */
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Cyotek.Windows.Forms.TextEditor;

namespace Cyotek.Windows.Forms.Editors
{
  /// <summary>
  /// A window with a text editor: shows a file or a text, and saves the file back with Ctrl+S.
  /// </summary>
  public class TextEditorForm : System.Windows.Forms.Form
  {
    #region Fields

    private readonly TextEditorControl _editor;

    private Encoding _encoding;

    private string _fileName;

    #endregion

    #region Constructors

    public TextEditorForm()
    {
      _editor = new TextEditorControl { Dock = DockStyle.Fill };
      this.Controls.Add(_editor);
      this.KeyPreview = true;
      this.Size = new Size(800, 600);
      this.StartPosition = FormStartPosition.CenterParent;
    }

    #endregion

    #region Properties

    public string EditText
    {
      get => _editor.Text;
      set => _editor.Text = value;
    }

    public Font FixedFont
    {
      get => _editor.Font;
      // Null is ignored and the current font kept.
      set => _editor.Font = value ?? _editor.Font;
    }

    #endregion

    #region Methods

    public void OpenFile(string fileName, Encoding encoding)
    {
      _fileName = fileName;
      // Defaults to UTF-8 when no encoding is given; the same encoding is used when saving.
      _encoding = encoding ?? Encoding.UTF8;
      _editor.Text = System.IO.File.ReadAllText(fileName, _encoding);
      this.Text = Path.GetFileName(fileName);
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
      base.OnKeyDown(e);

      // Does nothing until OpenFile has set a file name, so text given through EditText alone
      // cannot be saved this way.
      if (e.KeyData == (Keys.Control | Keys.S) && _fileName != null)
      {
        System.IO.File.WriteAllText(_fileName, _editor.Text, _encoding);
        e.Handled = true;
      }
    }

    #endregion
  }
}
