/*
 * Provides a Lua immediate window: a text box at the bottom takes one statement, and Enter runs it
 * in a script environment, then echoes the input and its result into a read-only script editor
 * that also receives script output. Up and Down recall earlier inputs from a history list.
 * OnInitialize loads that list from History.txt under the macro path, and Dispose writes it back.
 */
using Cyotek.Windows.Forms.TextEditor;

#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Scripting;
using Cyotek.ApplicationServices.Windows.Forms;

#endregion Using Directives

namespace Cyotek.ApplicationServices.Scripting
{
  public class ImmediatePaneControl : ViewerInterfaceBase
  {
    #region Fields

    /// <summary>
    /// AddHistoryEntry removes the oldest entries until 128 remain and then appends, so the list
    /// can hold 129 entries.
    /// </summary>
    private const int _maxLines = 128;

    private List<string> _history;

    /// <summary>
    /// Position in _history used for Up and Down recall; a value equal to Count means past the
    /// newest entry.
    /// </summary>
    private int _index;

    private ScriptEnvironment _lua;

    private System.ComponentModel.IContainer components = null;

    private TextBox textBox;

    private ScriptEditorControl textEditor;

    #endregion Fields

    #region Constructors

    public ImmediatePaneControl()
    {
      InitializeComponent();
    }

    #endregion Constructors

    #region Methods

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Only LoadHistory in OnInitialize sets _history, so a control that was never initialized
        // skips saving.
        if (_history != null)
        {
          this.Save();
        }

        if (components != null)
        {
          components.Dispose();
        }
      }

      base.Dispose(disposing);
    }

    protected override void OnInitialize(IViewer view)
    {
      base.OnInitialize(view);

      this.textBox.Font = this.Application.Settings.FixedFont;
      _lua = ScriptingEnvironment.CreateEnvironment(WindowsFormsScriptingHost.Default);
      this.textEditor.Font = this.Application.Settings.FixedFont;

      this.LoadHistory();

      // Script output goes through the editor's IOutputWriter implementation and lands in the same
      // view as the echoed results.
      _lua.OutputWriter = textEditor;

      textEditor.SetLexer("lua");
    }

    #endregion Methods

    #region Handlers

    private void LoadHistory()
    {
      _history = new List<string>();

      string path;

      path = Path.Combine(ScriptingEnvironment.MacroPath, "History.txt");

      if (File.Exists(path))
      {
        _history.AddRange(File.ReadAllLines(path));

        // Starting past the last entry makes the first Up show the newest line.
        _index = _history.Count;
      }
    }

    private void Save()
    {
      // An empty history writes nothing, which leaves any existing file as it is; the catch
      // swallows any error while writing.
      if (_history.Count > 0)
      {
        try
        {
          string directory;

          directory = ScriptingEnvironment.MacroPath;

          string path;

          path = Path.Combine(directory, "History.txt");

          Directory.CreateDirectory(directory);

          using (StreamWriter writer = File.CreateText(path))
          {
            int i;


            for (i = 0; i < _history.Count; i++)
            {
              writer.WriteLine(_history[i]);
            }
          }
        }
        catch { }
      }
    }

    private void textBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Up)
      {
        e.Handled = true;
        this.MoveHistory(-1);
      }
      else if (e.KeyCode == Keys.Down)
      {
        e.Handled = true;
        this.MoveHistory(1);
      }
    }

    private void textEditor_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.Modifiers == Keys.Control && e.KeyCode == Keys.A)
      {
        this.textEditor.SelectAll();
      }
    }

    private void textEditor_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
    {
      if (e.KeyChar == '\r')
      {
        System.Windows.Forms.KeyPressEventArgs se = e;
        // Marks Enter as handled so the text box does no further processing of it.
        se.Handled = true;

        string input;

        input = this.textBox.Text;

        // Input that is empty or only whitespace is neither run nor stored.
        if (!string.IsNullOrWhiteSpace(input))
        {
          this.AddHistoryEntry(input);

          // Echoes the input after "--", the Lua comment prefix, ahead of the result line that
          // starts with "> ".
          textEditor.AppendText("--" + input + Environment.NewLine);

          object output;

          output = _lua.Execute(input);

          this.textBox.Text = string.Empty;

          textEditor.AppendText("> " + _lua.GetValueString(output, true) + Environment.NewLine);

          TextEditorExtensions.MoveCaretToEnd(textEditor);
        }
      }
    }


    #endregion Handlers

    #region History

    private void AddHistoryEntry(string entry)
    {
      // A repeat of the newest entry is ignored, so pressing Enter twice on the same line stores
      // it once.
      if (_history.Count != 0 && string.Equals(_history[_history.Count - 1], entry))
      {
        return;
      }

      while (_history.Count > _maxLines)
      {
        _history.RemoveAt(0);
      }

      _history.Add(entry);
      _index = _history.Count;
    }

    private void MoveHistory(int offset)
    {
      bool start;
      start = string.IsNullOrEmpty(this.textBox.Text);

      int index;

      // With an empty box and _index in range, the current entry is shown without moving; for
      // example, after clearing the box while viewing entry 1, Up shows entry 1 again rather than
      // entry 0.
      if (start && _index >= 0 && _index < _history.Count)
      {
        index = _index;
      }
      else
      {
        // Example: with 3 entries and _index 3, Up gives 2; Down from 2 gives 3, which is out of
        // range, so the box and _index stay unchanged.
        index = _index + offset;
      }

      if (index >= 0 && index < _history.Count)
      {
        string entry;

        entry = _history[index];

        this.textBox.Text = entry;
        this.textBox.SelectionStart = entry.Length;

        _index = index;
      }
    }

    #endregion History

    #region Generated

    private void InitializeComponent()
    {
      this.textEditor = new ScriptEditorControl();
      this.textBox = new System.Windows.Forms.TextBox();
      this.SuspendLayout();
      // 
      // textEditor
      // 
      this.textEditor.Dock = System.Windows.Forms.DockStyle.Fill;
      this.textEditor.IsReadOnly = true;
      this.textEditor.Location = new System.Drawing.Point(0, 0);
      this.textEditor.Name = "textEditor";
      this.textEditor.Size = new System.Drawing.Size(635, 280);
      this.textEditor.TabIndex = 1;
      // 
      // textBox
      // 
      this.textBox.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.textBox.Location = new System.Drawing.Point(0, 280);
      this.textBox.Name = "textBox";
      this.textBox.Size = new System.Drawing.Size(635, 20);
      this.textBox.TabIndex = 0;
      this.textBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_KeyDown);
      this.textBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textEditor_KeyPress);
      // 
      // ImmediatePane
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(this.textEditor);
      this.Controls.Add(this.textBox);
      this.Name = "ImmediatePane";
      this.Size = new System.Drawing.Size(635, 300);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion Generated
  }
}
