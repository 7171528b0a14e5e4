namespace Cyotek.ApplicationServices {
  /// <summary>
  /// Sequential values rather than bit flags, so members must not be combined.
  /// </summary>
  public enum MetaDataType {
    None = 0,
    Name = 0x0001,
    Title = 0x0002,
    Description = 0x0003,
    Icon = 0x0004,
    // Members the callers of both framework generations use (same-meaning names share a value).
    WindowCaption = Title,
    WindowDescription = Description,
    WindowIcon = Icon,
    Image = 0x0005,
    SmallImageKey = 0x0006,
    Id = 0x0007,
    Key = 0x0008,
    Resource = 0x0009
  }
}
