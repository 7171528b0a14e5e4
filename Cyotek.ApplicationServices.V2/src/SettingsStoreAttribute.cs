using System;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Names a settings store implementation and the file extension it reads and writes.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class, Inherited = false)]
  public sealed class SettingsStoreAttribute : Attribute
  {
    #region Constructors

    public SettingsStoreAttribute(string name, string extension)
    {
      this.Name = name;
      this.Extension = extension;
    }

    #endregion

    #region Properties

    public string Extension { get; }

    public string Name { get; }

    #endregion
  }
}
