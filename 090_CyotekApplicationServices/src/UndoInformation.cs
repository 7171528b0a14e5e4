/*
 * Captures a read-only snapshot of an undo record's description and kind, so callers can show undo
 * or redo text without holding the record.
 */
using System;

namespace Cyotek.ApplicationServices
{
  public class UndoInformation
  {
    #region Fields

    private readonly string _description;

    private readonly UndoRecordType _type;

    internal static readonly UndoInformation None = new(null, UndoRecordType.None);

    #endregion Fields

    #region Constructors

    public UndoInformation(IUndoRecord record)
    {
      // A null record yields kind None with a null description.
      if (record == null)
      {
        _type = UndoRecordType.None;
      }
      else
      {
        _description = record.Description;
        // Transactions count as Multiple, every other record as Single.
        _type = record is UndoTransaction ? UndoRecordType.Multiple : UndoRecordType.Single;
      }
    }

    public UndoInformation(string description, UndoRecordType type)
    {
      _description = description;
      _type = type;
    }

    #endregion Constructors

    #region Properties

    public string Description => _description;

    public UndoRecordType Type => _type;

    #endregion Properties
  }
}
