namespace Cyotek.CopyTools.Client
{
  /// <summary>
  /// The wording of a file operation for the status text: {0} is the destination, {source} the source.
  /// </summary>
  internal static class OperationNameConverter
  {
    #region Static Methods

    public static string Convert(FileOperation operation)
    {
      switch (operation.Operation)
      {
        case Operation.Copy:
          return "Copying {source} to {0}";
        case Operation.Move:
          return "Moving {source} to {0}";
        case Operation.Create:
          return "Creating {0}";
        case Operation.Delete:
          return "Deleting {0}";
        default:
          return string.Empty;
      }
    }

    #endregion
  }
}
