/*
 * Holds the resource path of the image-properties command icon, nested as
 * Icons.Commands.ImageProps16.
 */
namespace Cyotek.GifAnimator.ApplicationServices
{
  internal partial class ImageResources
  {
    #region Nested Types

    /// <summary>
    /// Names of the command icons.
    /// </summary>
    internal static class Icons
    {
      internal static class Commands
      {
        /// <summary>
        /// The path is relative and uses forward slashes.
        /// </summary>
        public const string ImageProps16 = "Icons/Commands/ImageProps16.png";
      }
    }

    #endregion
  }
}
