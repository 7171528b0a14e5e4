/*
 * Lets an editor set or clear a validation error message for a given property.
 */
namespace Cyotek.ApplicationServices
{
  public interface IPropertyEditorHost
  {
    #region  Methods

    void ClearValidationError(IProperty property);

    void SetValidationError(IProperty property, string errorText);
    #endregion
  }
}
