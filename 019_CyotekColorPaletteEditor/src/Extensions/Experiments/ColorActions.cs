using Cyotek.ApplicationServices;

namespace Cyotek.ColorPaletteEditor.Extensions.Experiments
{
  /// <summary>
  /// The application actions the blend view answers: the sync colour command asks the view to take
  /// the selected colour.
  /// </summary>
  internal static class ColorActions
  {
    #region Constants

    public const ApplicationAction ColorChanged = ApplicationAction.SyncColors;

    #endregion
  }
}
