namespace Cyotek.Security.Cryptography
{
  /// <summary>
  /// Combines hash codes: hash = hash * 23 + value's hash.
  /// </summary>
  public static class Hash
  {
    #region Static Methods

    public static int HashObject(int hash, object value)
    {
      return HashValue(hash, value?.GetHashCode() ?? 0);
    }

    public static int HashValue(int hash, int value)
    {
      unchecked
      {
        return hash * 23 + value;
      }
    }

    #endregion
  }
}
