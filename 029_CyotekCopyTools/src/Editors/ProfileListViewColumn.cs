namespace Cyotek.CopyTools.Editors
{
  /// <summary>
  /// Sub-item indexes of the ProfileListView columns.
  /// </summary>
  public enum ProfileListViewColumn
  {
    Name,

    LastRun,

    Schedule,

    CopyMode,

    Source,

    Destination
  }
}
