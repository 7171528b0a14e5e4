namespace Cyotek.CLI
{
  /// <summary>
  /// Text used by the console runner.
  /// </summary>
  internal static class Resources
  {
    #region Constants

    public const string BooleanFalse = "No";

    public const string BooleanTrue = "Yes";

    public const string NoSuitableConstructorAvailable = "The options type has no public constructor that accepts a CommandLineTokenizer.";

    #endregion
  }
}
