// Image names of the FTP add-in (the generated resource class is not in the part).
namespace Cyotek.SitemapCreator.Addins.Ftp.Resources
{
  internal static class R
  {
    #region Nested Types

    internal static class ImageResources
    {
      #region Constants

      public const string Images_Ftp_Icon_16px_png = "Ftp-Icon-16px.png";

      #endregion
    }

    #endregion
  }
}
