namespace Cyotek
{
  /// <summary>
  /// Messages of the CSV parser and the encryption helpers.
  /// </summary>
  internal static class StringResources
  {
    #region Constants

    public const string EncryptedMessageNullOrEmpty = "The encrypted message cannot be null or empty.";

    public const string UnclosedQuotes = "The data ended inside a quoted field.";

    public const string UnparseableCharacter = "Unexpected character '{0}' after a quoted field.";

    #endregion
  }
}
