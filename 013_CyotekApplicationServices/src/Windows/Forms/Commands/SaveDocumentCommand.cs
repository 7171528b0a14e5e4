/*
 * Abstract base for save commands on the active document. Each instance holds a SaveOption flag
 * and a setting for whether to always prompt for a file name. The command is enabled only when the
 * document's own save options share a bit with that flag. Execute passes both settings to
 * ApplicationActions.SaveDocumentSafely, along with ValidateFileName as a callback.
 */
using System;
using Cyotek.ApplicationServices.Commands;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  public abstract class SaveDocumentCommand : WindowComponentCommand
  {
    #region  Private Fields 

    /// <summary>
    /// Passed unchanged to SaveDocumentSafely on each Execute.
    /// </summary>
    private bool alwaysPromptForFileName;


    /// <summary>
    /// Used both as the bit mask for ShouldEnable and as the option handed to SaveDocumentSafely.
    /// </summary>
    private SaveOption saveOption;

    #endregion  Private Fields 

    #region  Protected Constructors 

    protected SaveDocumentCommand(IApplication application, string name, bool alwaysPromptForFileName, SaveOption saveOption)
      : base(application, name, WindowType.Document, WindowComponentCommandFlags.AllowSystemMdi | WindowComponentCommandFlags.AllowActiveType)
    {
      this.AlwaysPromptForFileName = alwaysPromptForFileName;
      this.SaveOption = saveOption;
    }

    #endregion Protected Constructors

    #region  Protected Properties 

    protected bool AlwaysPromptForFileName
    {
      get { return this.alwaysPromptForFileName; }
      set { this.alwaysPromptForFileName = value; }
    }

    protected SaveOption SaveOption
    {
      get { return this.saveOption; }
      set { this.saveOption = value; }
    }

    protected override bool ShouldEnable
    {
      // Bitwise test: a non-zero AND of the document's save options with this command's SaveOption
      // enables the command, and zero disables it. The && means ActiveDocument is read only after
      // base.ShouldEnable passes.
      get { return base.ShouldEnable && ((base.Application.ActiveDocument.GetSaveOption() & this.SaveOption) != 0); }
    }
    #endregion

    #region  Methods 

    public override void Execute(CommandSource source, params object[] arguments)
    {
      base.Execute(source, arguments);

      // ValidateFileName is wrapped as a Func<string, bool> so that SaveDocumentSafely can call
      // back into a subclass override.
      ApplicationActions.SaveDocumentSafely(base.Application,
        base.Application.ActiveDocument, this.AlwaysPromptForFileName, this.SaveOption, new Func<string, bool>(this.ValidateFileName));
    } 
    #endregion

    /// <summary>
    /// The default accepts every file name. Subclasses override this to reject names;
    /// SaveDocumentSafely receives the result through the callback.
    /// </summary>
    protected virtual bool ValidateFileName(string fileName)
    {
      return true;
    }
  }
}
