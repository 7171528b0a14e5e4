/*
 * Pairs a callback with its data and description so the undo manager can replay it later.
 * Replaying simply invokes the callback with the stored data.
 */
namespace Cyotek.ApplicationServices.UndoRedo
{
  public class UndoRecord<T> : IUndoRecord
  {
    public UndoRecord(UndoOperation<T> operation, T data, string description)
      : this()
    {
      this.Operation = operation;
      this.Data = data;
      this.Description = description;
    }

    protected UndoRecord()
    {
    }

    public string Description { get; protected set; }

    protected T Data { get; set; }

    protected UndoOperation<T> Operation { get; set; }

    public override string ToString()
    {
      return this.Description ?? string.Empty;
    }

    protected virtual void Execute()
    {
      this.Operation(this.Data);
    }

    /// <summary>
    /// Forwards to the protected virtual Execute so subclasses can change how a record replays.
    /// </summary>
    void IUndoRecord.Execute()
    {
      this.Execute();
    }
  }
}
