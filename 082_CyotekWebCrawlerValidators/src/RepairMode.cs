namespace Cyotek.Web.Crawler.Validators
{
  /// <summary>
  /// The values are fixed explicitly, so a stored or compared number keeps its meaning. None means
  /// nothing to repair, while NotAvailable means repairs exist but are not performed.
  /// </summary>
  public enum RepairMode
  {
    /// <summary>
    /// There are no repair options
    /// </summary>
    None = 0,

    /// <summary>
    /// The crawler has the option of performing repairs, but the user can skip doing so
    /// </summary>
    Optional = 1,

    /// <summary>
    /// Repairs must be performed
    /// </summary>
    Required = 2,

    /// <summary>
    /// The crawler does not perform any repairs
    /// </summary>
    NotAvailable = 3,

    // names the crawler UI (077) uses for these values
    AllowClose = Optional,
    NoClose = Required,
    ForceClose = NotAvailable
  }
}
