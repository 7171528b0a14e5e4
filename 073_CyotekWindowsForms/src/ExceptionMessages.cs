namespace Cyotek.Windows.Forms
{
  internal static class ExceptionMessages
  {
    #region Properties

    public static string TreeView_MultipleKeyMatches => Properties.Resources.TreeView_MultipleKeyMatches;

    #endregion Properties
  }
}
