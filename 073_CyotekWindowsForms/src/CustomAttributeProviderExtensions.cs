using System.ComponentModel;
using System.Reflection;

namespace Cyotek.Windows.Forms
{
  internal static class CustomAttributeProviderExtensions
  {
    #region Methods

    /// <summary>
    /// The text of the member's DescriptionAttribute, or null without one.
    /// </summary>
    public static string GetDescription(this ICustomAttributeProvider provider)
    {
      object[] attributes;

      attributes = provider.GetCustomAttributes(typeof(DescriptionAttribute), true);

      return attributes.Length != 0 ? ((DescriptionAttribute)attributes[0]).Description : null;
    }

    #endregion Methods
  }
}
