using System;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  [AutoBind]
  public abstract class DocumentCommand<T> : Cyotek.ApplicationServices.Commands.Command
    where T : class
  {
    #region Constructors

    protected DocumentCommand(IApplication application, string name)
      : base(application, name)
    {
    }

    #endregion

    #region Instance Properties

    /// <summary>
    /// Null when there is no active document or it is not of type T.
    /// </summary>
    public T Document
    {
      get { return this.Application.ActiveDocument as T; }
    }

    protected virtual bool ShouldEnable
    {
      get { return this.Application.ActiveDocument is T; }
    }

    #endregion

    #region Instance Methods

    /// <summary>
    /// Attaching again subscribes the handler again, so the state is updated once per attachment.
    /// </summary>
    public override void Attach(CommandBarItemType hostType, object host)
    {
      base.Attach(hostType, host);

      // update the command state when the active document changes
      this.Application.ActiveWindowChanged += this.ActiveDocumentChanged;

      this.SetState();
    }

    /// <summary>
    /// Sealed so that derived commands implement Execute(T) instead; the document passed may be
    /// null.
    /// </summary>
    public sealed override void Execute(CommandSource source, params object[] arguments)
    {
      base.Execute(source, arguments);

      // Forward execution to document specific version
      this.Execute(this.Document);
    }

    /// <summary>
    /// When overridden in a derived class, sets the enabled/checked/value state of the command.
    /// </summary>
    protected virtual void SetState()
    {
      // forward to standard state update
      this.UpdateState();
    }

    /// <summary>
    /// The document may be null if the command is run while no document of type T is active.
    /// </summary>
    protected abstract void Execute(T document);

    protected void UpdateState()
    {
      // is there a document, and is it the right type?
      this.Enabled = this.ShouldEnable;
    }

    /// <summary>
    /// Raised on active-window changes, so the state is recalculated whenever the active document
    /// may have changed.
    /// </summary>
    private void ActiveDocumentChanged(object sender, EventArgs e)
    {
      this.SetState();
    }

    #endregion
  }
}
