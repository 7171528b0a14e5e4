/*
 * Checks UndoManager against a single string field. SetName records the old value with itself as
 * the action, so undoing calls SetName with the value to restore, and the test expects redo to
 * bring back the newer value too. xUnit creates a new instance for each test, so every test starts
 * with an empty manager and the name a.
 */
using Cyotek.ApplicationServices;
using Xunit;

namespace AppServicesNeutral.Tests
{
  public class UndoTests
  {
    #region Fields

    private readonly UndoManager _undo = new UndoManager();

    private string _name = "a";

    #endregion

    #region Tests

    [Fact]
    public void RecordedChangeUndoesAndRedoes()
    {
      this.SetName("b");

      _undo.Undo();
      Assert.Equal("a", _name);
      Assert.True(_undo.CanRedo);
      Assert.False(_undo.CanUndo);

      _undo.Redo();
      Assert.Equal("b", _name);
      Assert.True(_undo.CanUndo);
      Assert.False(_undo.CanRedo);
    }

    [Fact]
    public void TransactionUndoesAsOneStepAndNewEditDropsRedo()
    {
      using (_undo.StartTransaction("Rename twice"))
      {
        this.SetName("b");
        this.SetName("c");
      }

      // Both renames inside the transaction form one Multiple record, so a single Undo goes back
      // past both of them to a.
      Assert.Equal(1, _undo.UndoCount);
      Assert.Equal(UndoRecordType.Multiple, _undo.UndoInformation.Type);

      _undo.Undo();
      Assert.Equal("a", _name);
      Assert.Equal(1, _undo.RedoCount);

      // A new change made after an undo clears the redo list.
      this.SetName("d");
      Assert.False(_undo.CanRedo);
    }

    #endregion

    #region Methods

    private void SetName(string value)
    {
      string old;

      old = _name;
      _name = value;
      _undo.Add(this.SetName, old, "Rename");
    }

    #endregion
  }
}
