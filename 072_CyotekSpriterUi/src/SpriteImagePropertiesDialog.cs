namespace Cyotek.Spriter.Ui
{
  /// <summary>
  /// Edits the properties of one image of the project.
  /// </summary>
  public class SpriteImagePropertiesDialog : PropertyGridDialog
  {
    #region Constructors

    public SpriteImagePropertiesDialog(SpriterProject project, SpriteImage image)
      : base("Image Properties", image, "OK")
    {
    }

    #endregion
  }
}
