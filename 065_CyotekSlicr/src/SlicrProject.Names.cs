namespace Cyotek.Slicr
{
  /// <summary>
  /// The NBT tag names of the project's own values (the other half of the partial class).
  /// </summary>
  public partial class SlicrProject
  {
    #region Constants

    private const string node_alwaysOverwrite = "AlwaysOverwrite";

    private const string node_comments = "Comments";

    private const string node_date = "Date";

    private const string node_imageFileName = "ImageFileName";

    // Serialize writes the size under nameof(this.Size).
    private const string node_size = "Size";

    private const string node_version = "Version";

    #endregion
  }
}
