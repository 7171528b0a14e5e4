/*
 * Immutable value that bundles a found profile item with its type and the item that owns it; only
 * code in this assembly can build one, since the constructor is internal.
 */
namespace Cyotek.Net.Ftp.Profiles
{
  using System;

  public readonly struct FindInfo
  {
    #region Constructors

    internal FindInfo(FtpProfileItemType type, FtpProfileItem item, FtpProfileItem owner)
    {
      _type = type;
      _item = item;
      _owner = owner;
    }

    #endregion

    #region Properties

    public FtpProfileItem Item
    {
      get { return _item; }
    }

    public FtpProfileItem Owner
    {
      get { return _owner; }
    }

    public FtpProfileItemType Type
    {
      get { return _type; }
    }

    #endregion

    #region Fields

    private readonly FtpProfileItem _item;

    private readonly FtpProfileItem _owner;

    private readonly FtpProfileItemType _type;

    #endregion
  }
}
