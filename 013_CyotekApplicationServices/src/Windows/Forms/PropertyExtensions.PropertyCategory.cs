using System;
using System.Collections.Generic;
using Cyotek.ApplicationServices.PropertySystem;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  partial class PropertyExtensions
  {
    #region Public Methods

    /// <summary>
    /// Adds a new localized property to an existing category
    /// </summary>
    /// <typeparam name="T">The data type of the property to add.</typeparam>
    /// <param name="owner">The category the property will be added to.</param>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="textKey">The key to the localized UI text of the property.</param>
    /// <param name="mnemonic">The mnemonic used to indicate a shortcut key for the property. Use &quot;\0&quot; to indicate no mnemonic</param>
    /// <param name="defaultValue">The default value of the property.</param>
    /// <returns>The created property.</returns>
    public static IProperty<T> AddLocalizedProperty<T>(this IPropertyCategory owner, string name, string textKey, char mnemonic, T defaultValue)
    {
      // Properties added here belong to the category itself, not to any of its groups. The key
      // rules are the same as for group properties.
      return AddLocalizedProperty(owner.Properties, name, textKey, mnemonic, defaultValue);
    }


    /// <summary>
    /// Adds a new localized property to an existing category
    /// </summary>
    /// <typeparam name="T">The data type of the property to add. This must be a comparable struct.</typeparam>
    /// <param name="owner">The category the property will be added to.</param>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="textKey">The key to the localized UI text of the property.</param>
    /// <param name="mnemonic">The mnemonic used to indicate a shortcut key for the property. Use &quot;\0&quot; to indicate no mnemonic</param>
    /// <param name="defaultValue">The default value of the property.</param>
    /// <param name="minimum">The minimum supported value of the property.</param>
    /// <param name="maximum">The maximum supported value of the property.</param>
    /// <returns>The created property.</returns>
    public static ScalarProperty<T> AddLocalizedProperty<T>(this IPropertyCategory owner, string name, string textKey, char mnemonic, T defaultValue, T minimum, T maximum)
      where T : struct, IComparable<T>, IEquatable<T>
    {
      // Range values are not validated against each other or against the default.
      return AddLocalizedProperty(owner.Properties, name, textKey, mnemonic, defaultValue, minimum, maximum);
    }

    /// <summary>
    /// Adds a new localized property to a category
    /// </summary>
    /// <typeparam name="T">The data type of the property to add. This must be a comparable struct.</typeparam>
    /// <param name="owner">The category the property will be added to.</param>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="textKey">The key to the localized UI text of the property.</param>
    /// <param name="mnemonic">The mnemonic used to indicate a shortcut key for the property. Use &quot;\0&quot; to indicate no mnemonic</param>
    /// <param name="defaultValue">The default value of the property.</param>
    /// <param name="canAddItemPredicate">The predicate used to filter items.</param>
    /// <returns>The created property.</returns>
    public static EnumProperty<T> AddLocalizedProperty<T>(this IPropertyCategory owner, string name, string textKey, char mnemonic, T defaultValue, Predicate<T> canAddItemPredicate)
      where T : struct
    {
      // The predicate filters enum members and does not check the default value.
      return AddLocalizedProperty(owner.Properties, name, textKey, mnemonic, defaultValue, canAddItemPredicate);
    }

    /// <summary>
    /// Adds a new localized property to a category
    /// </summary>
    /// <typeparam name="T">The data type of the property to add.</typeparam>
    /// <param name="owner">The category the property will be added to.</param>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="mnemonic">The mnemonic used to indicate a shortcut key for the property. Use &quot;\0&quot; to indicate no mnemonic</param>
    /// <param name="defaultValue">The default value of the property.</param>
    /// <returns>The created property.</returns>
    public static IProperty<T> AddLocalizedProperty<T>(this IPropertyCategory owner, string name, char mnemonic, T defaultValue)
    {
      // The caption key becomes "Property." followed by the name, the same as for group-level
      // properties with that name.
      return AddLocalizedProperty(owner.Properties, name, mnemonic, defaultValue);
    }

    /// <summary>
    /// Adds a new localized property to a category.
    /// </summary>
    /// <param name="owner">The category the property will be added to.</param>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="mnemonic">The mnemonic used to indicate a shortcut key for the property. Use &quot;\0&quot; to indicate no mnemonic</param>
    /// <param name="defaultValue">The default value of the property.</param>
    /// <param name="items">The items to add to the property.</param>
    /// <returns>The created property.</returns>
    public static StringSelectProperty AddLocalizedProperty(this IPropertyCategory owner, string name, char mnemonic, string defaultValue, IEnumerable<Windows.Forms.PropertySystem.SelectPropertyItem<string>> items)
    {
      // Equivalent to the collection overload: the same "Property." + name key and the same
      // copying of the items.
      return AddProperty(owner.Properties, name, TranslationProvider.Translate("Property." + name, mnemonic), defaultValue, new Windows.Forms.PropertySystem.SelectPropertyItemCollection<string>(items));
    }

    /// <summary>
    /// Adds a new localized property to a category.
    /// </summary>
    /// <param name="owner">The category the property will be added to.</param>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="mnemonic">The mnemonic used to indicate a shortcut key for the property. Use &quot;\0&quot; to indicate no mnemonic</param>
    /// <param name="defaultValue">The default value of the property.</param>
    /// <param name="items">The items to add to the property.</param>
    /// <returns>The created property.</returns>
    public static IntegerSelectProperty AddLocalizedProperty(this IPropertyCategory owner, string name, char mnemonic, int defaultValue, IEnumerable<Windows.Forms.PropertySystem.SelectPropertyItem<int>> items)
    {
      // The items are copied twice, first into the wrapper collection and then into the property's
      // Items.
      return AddProperty(owner.Properties, name, TranslationProvider.Translate("Property." + name, mnemonic), defaultValue, new Windows.Forms.PropertySystem.SelectPropertyItemCollection<int>(items));
    }

    /// <summary>
    /// Adds a new localized property to a category.
    /// </summary>
    /// <param name="owner">The category the property will be added to.</param>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="textKey">The key to the localized UI text of the property.</param>
    /// <param name="mnemonic">The mnemonic used to indicate a shortcut key for the property. Use &quot;\0&quot; to indicate no mnemonic</param>
    /// <param name="defaultValue">The default value of the property.</param>
    /// <param name="items">The items to add to the property.</param>
    /// <returns>The created property.</returns>
    public static StringSelectProperty AddLocalizedProperty(this IPropertyCategory owner, string name, string textKey, char mnemonic, string defaultValue, IEnumerable<Windows.Forms.PropertySystem.SelectPropertyItem<string>> items)
    {
      // The explicit key is translated without a prefix.
      return AddProperty(owner.Properties, name, TranslationProvider.Translate(textKey, mnemonic), defaultValue, new Windows.Forms.PropertySystem.SelectPropertyItemCollection<string>(items));
    }

    /// <summary>
    /// Adds a new localized property to a category.
    /// </summary>
    /// <param name="owner">The category the property will be added to.</param>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="textKey">The key to the localized UI text of the property.</param>
    /// <param name="mnemonic">The mnemonic used to indicate a shortcut key for the property. Use &quot;\0&quot; to indicate no mnemonic</param>
    /// <param name="defaultValue">The default value of the property.</param>
    /// <param name="items">The items to add to the property.</param>
    /// <returns>The created property.</returns>
    public static IntegerSelectProperty AddLocalizedProperty(this IPropertyCategory owner, string name, string textKey, char mnemonic, int defaultValue, IEnumerable<Windows.Forms.PropertySystem.SelectPropertyItem<int>> items)
    {
      // The default value is not checked against the choices.
      return AddProperty(owner.Properties, name, TranslationProvider.Translate(textKey, mnemonic), defaultValue, new Windows.Forms.PropertySystem.SelectPropertyItemCollection<int>(items));
    }

    /// <summary>
    /// Adds a new localized property to an existing category
    /// </summary>
    /// <typeparam name="T">The data type of the property to add. This must be a comparable struct.</typeparam>
    /// <param name="owner">The category the property will be added to.</param>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="mnemonic">The mnemonic used to indicate a shortcut key for the property. Use &quot;\0&quot; to indicate no mnemonic</param>
    /// <param name="defaultValue">The default value of the property.</param>
    /// <param name="minimum">The minimum supported value of the property.</param>
    /// <param name="maximum">The maximum supported value of the property.</param>
    /// <returns>The created property.</returns>
    public static ScalarProperty<T> AddLocalizedProperty<T>(this IPropertyCategory owner, string name, char mnemonic, T defaultValue, T minimum, T maximum)
      where T : struct, IComparable<T>, IEquatable<T>
    {
      // This can throw InvalidCastException for a struct T whose property is not scalar.
      return AddLocalizedProperty(owner.Properties, name, mnemonic, defaultValue, minimum, maximum);
    }

    /// <summary>
    /// Adds a new localized property to a category
    /// </summary>
    /// <typeparam name="T">The data type of the property to add. This must be a comparable struct.</typeparam>
    /// <param name="owner">The category the property will be added to.</param>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="mnemonic">The mnemonic used to indicate a shortcut key for the property. Use &quot;\0&quot; to indicate no mnemonic</param>
    /// <param name="defaultValue">The default value of the property.</param>
    /// <param name="canAddItemPredicate">The predicate used to filter items.</param>
    /// <returns>The created property.</returns>
    public static EnumProperty<T> AddLocalizedProperty<T>(this IPropertyCategory owner, string name, char mnemonic, T defaultValue, Predicate<T> canAddItemPredicate)
      where T : struct
    {
      // The EnumProperty is constructed directly, not created through reflection.
      return AddLocalizedProperty(owner.Properties, name, mnemonic, defaultValue, canAddItemPredicate);
    }

    /// <summary>
    /// Adds a new property to a category
    /// </summary>
    /// <typeparam name="T">The data type of the property to add.</typeparam>
    /// <param name="owner">The category the property will be added to.</param>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="text">The UI text of the property.</param>
    /// <param name="defaultValue">The default value of the property.</param>
    /// <returns>The created property.</returns>
    public static IProperty<T> AddProperty<T>(this IPropertyCategory owner, string name, string text, T defaultValue)
    {
      // Throws ArgumentException for an unmapped T, and the category is left unchanged.
      return AddProperty(owner.Properties, name, text, defaultValue);
    }

    /// <summary>
    /// Adds a new property to an existing category.
    /// </summary>
    /// <typeparam name="T">The data type of the property to add. This must be a comparable struct.</typeparam>
    /// <param name="owner">The category the property will be added to.</param>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="text">The UI text of the property.</param>
    /// <param name="defaultValue">The default value of the property.</param>
    /// <param name="minimum">The minimum supported value of the property.</param>
    /// <param name="maximum">The maximum supported value of the property.</param>
    /// <returns>The created property.</returns>
    public static ScalarProperty<T> AddProperty<T>(this IPropertyCategory owner, string name, string text, T defaultValue, T minimum, T maximum)
      where T : struct, IComparable<T>, IEquatable<T>
    {
      // Forwards to the collection overload, where Minimum and Maximum are set after the default
      // value.
      return AddProperty(owner.Properties, name, text, defaultValue, minimum, maximum);
    }

    /// <summary>
    /// Adds a new property to an existing category.
    /// </summary>
    /// <typeparam name="T">The data type of the property to add. This must be a comparable struct.</typeparam>
    /// <param name="owner">The category the property will be added to.</param>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="text">The UI text of the property.</param>
    /// <param name="defaultValue">The default value of the property.</param>
    /// <param name="canAddItemPredicate">The predicate used to filter items.</param>
    /// <returns>The created property.</returns>
    public static EnumProperty<T> AddProperty<T>(this IPropertyCategory owner, string name, string text, T defaultValue, Predicate<T> canAddItemPredicate)
      where T : struct
    {
      // The text is used as given and is not translated.
      return AddProperty(owner.Properties, name, text, defaultValue, canAddItemPredicate);
    }

    /// <summary>
    /// Adds a new property to an existing category.
    /// </summary>
    /// <param name="owner">The category the property will be added to.</param>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="create">Method used to create the property.</param>
    /// <returns>The created property.</returns>
    public static IProperty AddProperty(this IPropertyCategory owner, string name, Func<IProperty> create)
    {
      // Any name set by the factory is replaced by the name argument.
      return AddProperty(owner.Properties, name, create);
    }

    /// <summary>
    /// Adds a new property to an existing category.
    /// </summary>
    /// <param name="owner">The category the property will be added to.</param>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="text">The UI text of the property.</param>
    /// <param name="defaultValue">The default value of the property.</param>
    /// <param name="items">The items to add to the property.</param>
    /// <returns>The created property.</returns>
    public static StringSelectProperty AddProperty(this IPropertyCategory owner, string name, string text, string defaultValue, Windows.Forms.PropertySystem.SelectPropertyItemCollection<string> items)
    {
      // The items are copied into the property, so the caller's collection stays independent of
      // it.
      return AddProperty(owner.Properties, name, text, defaultValue, items);
    }

    /// <summary>
    /// Adds a new property to an existing category.
    /// </summary>
    /// <param name="owner">The category the property will be added to.</param>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="text">The UI text of the property.</param>
    /// <param name="defaultValue">The default value of the property.</param>
    /// <param name="items">The items to add to the property.</param>
    /// <returns>The created property.</returns>
    public static IntegerSelectProperty AddProperty(this IPropertyCategory owner, string name, string text, int defaultValue, Windows.Forms.PropertySystem.SelectPropertyItemCollection<int> items)
    {
      // Same as the string version, with int-valued choices.
      return AddProperty(owner.Properties, name, text, defaultValue, items);
    }

    /// <summary>
    /// Adds a new property to an existing category.
    /// </summary>
    /// <param name="owner">The category the property will be added to.</param>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="text">The UI text of the property.</param>
    /// <param name="defaultValue">The default value of the property.</param>
    /// <param name="items">The items to add to the property.</param>
    /// <returns>The created property.</returns>
    public static StringSelectProperty AddProperty(this IPropertyCategory owner, string name, string text, string defaultValue, IEnumerable<Windows.Forms.PropertySystem.SelectPropertyItem<string>> items)
    {
      // The collection overload wraps the enumerable in a SelectPropertyItemCollection before
      // building the property.
      return AddProperty(owner.Properties, name, text, defaultValue, items);
    }

    /// <summary>
    /// Adds a new property to an existing category.
    /// </summary>
    /// <param name="owner">The category the property will be added to.</param>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="text">The UI text of the property.</param>
    /// <param name="defaultValue">The default value of the property.</param>
    /// <param name="items">The items to add to the property.</param>
    /// <returns>The created property.</returns>
    public static IntegerSelectProperty AddProperty(this IPropertyCategory owner, string name, string text, int defaultValue, IEnumerable<Windows.Forms.PropertySystem.SelectPropertyItem<int>> items)
    {
      // The explicit wrapping in the collection overload is what keeps this call from resolving
      // back to itself.
      return AddProperty(owner.Properties, name, text, defaultValue, items);
    }

    #endregion
  }
}
