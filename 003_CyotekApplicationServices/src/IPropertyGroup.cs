/*
 * A named group of properties inside a category, with display text, a parent category and a large
 * image.
 */
namespace Cyotek.ApplicationServices
{
  public interface IPropertyGroup
  {
    #region  Properties

    System.Drawing.Image LargeImage { get; set; }

    string Name { get; set; }

    IPropertyCategory Parent { get; set; }

    IPropertyCollection Properties { get; }

    string Text { get; set; }
    #endregion
  }
}
