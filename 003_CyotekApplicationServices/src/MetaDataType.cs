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
  }
}
