namespace Cyotek.WebCopy
{
  internal static class Constants
  {
    #region Nested Types

    internal static class Wizards
    {
      #region Static Fields

      /// <summary>
      /// Name of the wizard value that the summary page sets and the New Project Wizard command reads after Finish.
      /// </summary>
      public static readonly string WebsiteInformationHideKey = LocalizedText.gb(7516);

      #endregion
    }

    #endregion
  }
}
