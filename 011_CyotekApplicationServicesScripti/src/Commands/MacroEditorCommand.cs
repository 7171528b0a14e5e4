/*
 * Defines the Macro Editor command, bound to Alt+F11, which opens a modal editor on a new blank
 * macro.
 */
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Scripting.Commands
{
  [Localizable(true)]
  public class MacroEditorCommand : CommandBase
  {
    #region Constructors

    public MacroEditorCommand() : 
      base("Macro Editor")
    {
      this.Accelerator = 'e';
      this.ShortcutKeys = System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.F11;
      this.SmallImageName = "MacroEditorSmall";
    }
    
    #endregion
    
    #region ICommand Members

    public override void Execute(CommandSource source, params object[] arguments)
    {
      base.Execute(source, arguments);

      // Each run loads a fresh collection from the macro path; the using block disposes the editor
      // after its modal dialog closes.
      using (MacroEditorWindow editor = new MacroEditorWindow(this.Application, new MacroCollection(ScriptingEnvironment.MacroPath), new Macro()))
      {
        editor.ShowDialog();
      }
    }
    
    #endregion
  }
}
