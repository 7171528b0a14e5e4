namespace Cyotek
{
  /// <summary>
  /// Provides additional <see cref="System.DateTime"/> creation methods.
  /// </summary>
  public static class DateTimeFactory
  {
    #region Static Methods

    /// <summary>
    /// Creates a <see cref="System.DateTime"/> from a Unix time-stamp.
    /// </summary>
    /// <param name="timeStamp">The time stamp.</param>
    public static System.DateTime FromUnixMilliseconds(long timeStamp)
    {
      System.DateTime dateTime;

      // The DateTime is created with Kind Unspecified, not Utc, so callers must treat the result
      // as UTC themselves. Negative time stamps give dates before 1970.
      dateTime = new System.DateTime(1970, 1, 1);

      return dateTime.AddMilliseconds(timeStamp);
    }

    #endregion
  }
}
