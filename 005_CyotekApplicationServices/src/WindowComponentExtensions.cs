/*
 * Copies identity and display data between component definitions and window components.
 * ApplyMetaData fills a definition from its type's MetaDataAttribute entries, and ApplyDefinition
 * copies a definition onto a window.
 */
using System;
using System.Drawing;
using System.Reflection;

namespace Cyotek.ApplicationServices
{
  internal static class WindowComponentExtensions
  {
    #region Methods

    public static void ApplyDefinition(this IWindowComponent target, IVisualComponentDefinition<Guid> definition)
    {
      // TypeId is always overwritten, while icon, name and caption are filled only where the
      // window has none, so existing values are kept. IsDirty is then cleared, and the cast throws
      // if target does not implement IChanged.
      target.TypeId = definition.TypeId;

      if (target.Icon == null)
        target.Icon = definition.Icon;

      if (string.IsNullOrEmpty(target.Name))
        target.Name = definition.Name;

      if (string.IsNullOrEmpty(target.Caption))
        target.Caption = definition.Title;

      ((IChanged)target).IsDirty = false;
    }

    public static void ApplyMetaData<T>(this IVisualComponentDefinition<T> target)
      where T : IEquatable<T>
    {
      Type type;

      type = target.Type;

      object[] attributes;

      // Only attributes declared directly on the type are read. Repeated attributes of the same
      // kind overwrite earlier ones in order, and MetaDataType values not listed below are
      // ignored.
      attributes = type.GetCustomAttributes(typeof(MetaDataAttribute), false);

      for (int i = 0; i < attributes.Length; i++)
      {
        bool isLocalizable;
        MetaDataAttribute attribute;

        attribute = (MetaDataAttribute)attributes[i];
        isLocalizable = TranslationProvider.IsLocalizable(type);

        switch (attribute.Type)
        {
          case MetaDataType.Id:
            target.Name = attribute.Value;
            break;

          case MetaDataType.Title:
            target.Title = isLocalizable ? TranslationProvider.Translate(@attribute.Value) : attribute.Value;
            break;

          case MetaDataType.Description:
            target.Description = isLocalizable ? TranslationProvider.Translate(@attribute.Value) : attribute.Value;
            break;

          case MetaDataType.Resource:
            target.Icon = AssemblyHelpers.GetIcon(type.Assembly, attribute.Value, false);
            break;
        }
      }
    }

    #endregion
  }
}
