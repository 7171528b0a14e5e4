/*
 * Result values None, Open and Untitled for opening files; the enum carries no behaviour.
 */
namespace Cyotek.ApplicationServices.Windows.Forms
{
  public enum OpenFileResult
  {
    #region  Fields 

    None,

    Open,

    Untitled

    #endregion
  }
}
