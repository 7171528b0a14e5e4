// Macro editor (the form is missing from the part): edits one macro's script in the script editor, saves it
// with its collection and runs it, showing the script's output below the editor.
using System;
using System.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Scripting
{
  public class MacroEditorWindow : Form
  {
    #region Fields

    private readonly ScriptEditorControl _editor;

    private readonly Macro _macro;

    private readonly MacroCollection _macros;

    private readonly ScriptEditorControl _output;

    #endregion

    #region Constructors

    public MacroEditorWindow(IApplication application, MacroCollection macros, Macro macro)
    {
      System.Windows.Forms.ToolStrip toolStrip;

      _macros = macros;
      _macro = macro;

      // A null script opens as empty text.
      _editor = new ScriptEditorControl { Dock = DockStyle.Fill, Text = macro.Script ?? string.Empty };
      // Read-only pane below the editor that shows what the script writes.
      _output = new ScriptEditorControl { Dock = DockStyle.Bottom, Height = 120, IsReadOnly = true };
      toolStrip = new System.Windows.Forms.ToolStrip();
      toolStrip.Items.Add("&Save", null, this.SaveClickHandler);
      toolStrip.Items.Add("&Run", null, this.RunClickHandler);

      this.Text = string.IsNullOrEmpty(macro.Name) ? "Macro Editor" : macro.Name + " - Macro Editor";
      this.ClientSize = new System.Drawing.Size(640, 480);
      this.StartPosition = FormStartPosition.CenterParent;
      this.Controls.Add(_editor);
      this.Controls.Add(_output);
      this.Controls.Add(toolStrip);

      // The window is owned by the main form only when the application supplies one.
      if (application?.MainForm != null)
      {
        this.Owner = application.MainForm;
      }
    }

    #endregion

    #region Methods

    private void RunClickHandler(object sender, EventArgs e)
    {
      ScriptEnvironment environment;

      // Output from the previous run is cleared first.
      _output.Clear();

      try
      {
        // A fresh environment each run means no values carry over from an earlier run.
        environment = ScriptingEnvironment.CreateEnvironment(WindowsFormsScriptingHost.Default);
        // Set before Execute, because ScriptEnvironment creates its engine on the first Execute
        // and its console writes through OutputWriter.
        environment.OutputWriter = _output;
        environment.Execute(_editor.Text);
      }
      catch (Exception ex)
      {
        ((IOutputWriter)_output).WriteLine(ex.Message);
      }
    }

    private void SaveClickHandler(object sender, EventArgs e)
    {
      try
      {
        // The script is copied into the macro before saving, so if Save throws, the macro in
        // memory already holds the new text.
        _macro.Script = _editor.Text;
        _macros.Save();
      }
      catch (Exception ex)
      {
        // Save errors are shown in a message window, while run errors go to the output pane.
        MessageWindow.Show(ex);
      }
    }

    #endregion
  }
}
