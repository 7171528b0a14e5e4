using System;
using System.Collections.Generic;
using Cyotek.ApplicationServices.PropertySystem;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  partial class PropertyExtensions
  {
    #region Public Methods

    /// <summary>
    /// Adds a new localized property to an existing group
    /// </summary>
    /// <typeparam name="T">The data type of the property to add.</typeparam>
    /// <param name="owner">The group the property will be added to.</param>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="textKey">The key to the localized UI text of the property.</param>
    /// <param name="mnemonic">The mnemonic used to indicate a shortcut key for the property. Use &quot;\0&quot; to indicate no mnemonic</param>
    /// <param name="defaultValue">The default value of the property.</param>
    /// <returns>The created property.</returns>
    public static IProperty<T> AddLocalizedProperty<T>(this IPropertyGroup owner, string name, string textKey, char mnemonic, T defaultValue)
    {
      // Groups store properties in their own Properties collection. Every group overload forwards
      // to the collection version, so the translation-key rules are the same ones used there.
      return AddLocalizedProperty(owner.Properties, name, textKey, mnemonic, defaultValue);
    }


    /// <summary>
    /// Adds a new localized property to an existing group
    /// </summary>
    /// <typeparam name="T">The data type of the property to add. This must be a comparable struct.</typeparam>
    /// <param name="owner">The group the property will be added to.</param>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="textKey">The key to the localized UI text of the property.</param>
    /// <param name="mnemonic">The mnemonic used to indicate a shortcut key for the property. Use &quot;\0&quot; to indicate no mnemonic</param>
    /// <param name="defaultValue">The default value of the property.</param>
    /// <param name="minimum">The minimum supported value of the property.</param>
    /// <param name="maximum">The maximum supported value of the property.</param>
    /// <returns>The created property.</returns>
    public static ScalarProperty<T> AddLocalizedProperty<T>(this IPropertyGroup owner, string name, string textKey, char mnemonic, T defaultValue, T minimum, T maximum)
      where T : struct, IComparable<T>, IEquatable<T>
    {
      // The range is passed through unchecked. The cast to ScalarProperty<T> in CreateProperty can
      // still throw for a struct T whose property is not scalar.
      return AddLocalizedProperty(owner.Properties, name, textKey, mnemonic, defaultValue, minimum, maximum);
    }

    /// <summary>
    /// Adds a new localized property to a group
    /// </summary>
    /// <typeparam name="T">The data type of the property to add. This must be a comparable struct.</typeparam>
    /// <param name="owner">The group the property will be added to.</param>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="textKey">The key to the localized UI text of the property.</param>
    /// <param name="mnemonic">The mnemonic used to indicate a shortcut key for the property. Use &quot;\0&quot; to indicate no mnemonic</param>
    /// <param name="defaultValue">The default value of the property.</param>
    /// <param name="canAddItemPredicate">The predicate used to filter items.</param>
    /// <returns>The created property.</returns>
    public static EnumProperty<T> AddLocalizedProperty<T>(this IPropertyGroup owner, string name, string textKey, char mnemonic, T defaultValue, Predicate<T> canAddItemPredicate)
      where T : struct
    {
      // Forwards to the collection overload, which passes the predicate to EnumProperty, where it
      // filters the enum members offered. The default value is not tested against the predicate.
      return AddLocalizedProperty(owner.Properties, name, textKey, mnemonic, defaultValue, canAddItemPredicate);
    }

    /// <summary>
    /// Adds a new localized property to a group
    /// </summary>
    /// <typeparam name="T">The data type of the property to add.</typeparam>
    /// <param name="owner">The group the property will be added to.</param>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="mnemonic">The mnemonic used to indicate a shortcut key for the property. Use &quot;\0&quot; to indicate no mnemonic</param>
    /// <param name="defaultValue">The default value of the property.</param>
    /// <returns>The created property.</returns>
    public static IProperty<T> AddLocalizedProperty<T>(this IPropertyGroup owner, string name, char mnemonic, T defaultValue)
    {
      // The caption key becomes "Property." followed by the name. Properties keep this prefix
      // whether they sit in a group or directly in a category, so the same name gives the same
      // caption in both places.
      return AddLocalizedProperty(owner.Properties, name, mnemonic, defaultValue);
    }

    /// <summary>
    /// Adds a new localized property to a group.
    /// </summary>
    /// <param name="owner">The group the property will be added to.</param>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="mnemonic">The mnemonic used to indicate a shortcut key for the property. Use &quot;\0&quot; to indicate no mnemonic</param>
    /// <param name="defaultValue">The default value of the property.</param>
    /// <param name="items">The items to add to the property.</param>
    /// <returns>The created property.</returns>
    public static StringSelectProperty AddLocalizedProperty(this IPropertyGroup owner, string name, char mnemonic, string defaultValue, IEnumerable<Windows.Forms.PropertySystem.SelectPropertyItem<string>> items)
    {
      // Builds the caption itself instead of forwarding to the collection helper, but it uses the
      // same "Property." + name key, so the result is the same.
      return AddProperty(owner.Properties, name, TranslationProvider.Translate("Property." + name, mnemonic), defaultValue, new Windows.Forms.PropertySystem.SelectPropertyItemCollection<string>(items));
    }

    /// <summary>
    /// Adds a new localized property to a group.
    /// </summary>
    /// <param name="owner">The group the property will be added to.</param>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="mnemonic">The mnemonic used to indicate a shortcut key for the property. Use &quot;\0&quot; to indicate no mnemonic</param>
    /// <param name="defaultValue">The default value of the property.</param>
    /// <param name="items">The items to add to the property.</param>
    /// <returns>The created property.</returns>
    public static IntegerSelectProperty AddLocalizedProperty(this IPropertyGroup owner, string name, char mnemonic, int defaultValue, IEnumerable<Windows.Forms.PropertySystem.SelectPropertyItem<int>> items)
    {
      // The items enumerable is copied into a new collection, and then copied again into the
      // property's own Items.
      return AddProperty(owner.Properties, name, TranslationProvider.Translate("Property." + name, mnemonic), defaultValue, new Windows.Forms.PropertySystem.SelectPropertyItemCollection<int>(items));
    }

    /// <summary>
    /// Adds a new localized property to a group.
    /// </summary>
    /// <param name="owner">The group the property will be added to.</param>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="textKey">The key to the localized UI text of the property.</param>
    /// <param name="mnemonic">The mnemonic used to indicate a shortcut key for the property. Use &quot;\0&quot; to indicate no mnemonic</param>
    /// <param name="defaultValue">The default value of the property.</param>
    /// <param name="items">The items to add to the property.</param>
    /// <returns>The created property.</returns>
    public static StringSelectProperty AddLocalizedProperty(this IPropertyGroup owner, string name, string textKey, char mnemonic, string defaultValue, IEnumerable<Windows.Forms.PropertySystem.SelectPropertyItem<string>> items)
    {
      // The textKey is translated as given, with no prefix added.
      return AddProperty(owner.Properties, name, TranslationProvider.Translate(textKey, mnemonic), defaultValue, new Windows.Forms.PropertySystem.SelectPropertyItemCollection<string>(items));
    }

    /// <summary>
    /// Adds a new localized property to a group.
    /// </summary>
    /// <param name="owner">The group the property will be added to.</param>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="textKey">The key to the localized UI text of the property.</param>
    /// <param name="mnemonic">The mnemonic used to indicate a shortcut key for the property. Use &quot;\0&quot; to indicate no mnemonic</param>
    /// <param name="defaultValue">The default value of the property.</param>
    /// <param name="items">The items to add to the property.</param>
    /// <returns>The created property.</returns>
    public static IntegerSelectProperty AddLocalizedProperty(this IPropertyGroup owner, string name, string textKey, char mnemonic, int defaultValue, IEnumerable<Windows.Forms.PropertySystem.SelectPropertyItem<int>> items)
    {
      // The default value is not required to appear among the items.
      return AddProperty(owner.Properties, name, TranslationProvider.Translate(textKey, mnemonic), defaultValue, new Windows.Forms.PropertySystem.SelectPropertyItemCollection<int>(items));
    }

    /// <summary>
    /// Adds a new localized property to an existing group
    /// </summary>
    /// <typeparam name="T">The data type of the property to add. This must be a comparable struct.</typeparam>
    /// <param name="owner">The group the property will be added to.</param>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="mnemonic">The mnemonic used to indicate a shortcut key for the property. Use &quot;\0&quot; to indicate no mnemonic</param>
    /// <param name="defaultValue">The default value of the property.</param>
    /// <param name="minimum">The minimum supported value of the property.</param>
    /// <param name="maximum">The maximum supported value of the property.</param>
    /// <returns>The created property.</returns>
    public static ScalarProperty<T> AddLocalizedProperty<T>(this IPropertyGroup owner, string name, char mnemonic, T defaultValue, T minimum, T maximum)
      where T : struct, IComparable<T>, IEquatable<T>
    {
      // The "Property." + name key is used as with the other name-only overloads.
      return AddLocalizedProperty(owner.Properties, name, mnemonic, defaultValue, minimum, maximum);
    }

    /// <summary>
    /// Adds a new localized property to a group
    /// </summary>
    /// <typeparam name="T">The data type of the property to add. This must be a comparable struct.</typeparam>
    /// <param name="owner">The group the property will be added to.</param>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="mnemonic">The mnemonic used to indicate a shortcut key for the property. Use &quot;\0&quot; to indicate no mnemonic</param>
    /// <param name="defaultValue">The default value of the property.</param>
    /// <param name="canAddItemPredicate">The predicate used to filter items.</param>
    /// <returns>The created property.</returns>
    public static EnumProperty<T> AddLocalizedProperty<T>(this IPropertyGroup owner, string name, char mnemonic, T defaultValue, Predicate<T> canAddItemPredicate)
      where T : struct
    {
      // Forwards to the collection overload, which builds the EnumProperty directly rather than
      // going through CreateProperty.
      return AddLocalizedProperty(owner.Properties, name, mnemonic, defaultValue, canAddItemPredicate);
    }

    /// <summary>
    /// Adds a new property to a group
    /// </summary>
    /// <typeparam name="T">The data type of the property to add.</typeparam>
    /// <param name="owner">The group the property will be added to.</param>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="text">The UI text of the property.</param>
    /// <param name="defaultValue">The default value of the property.</param>
    /// <returns>The created property.</returns>
    public static IProperty<T> AddProperty<T>(this IPropertyGroup owner, string name, string text, T defaultValue)
    {
      // The group holds no lookup by name for properties, so repeated calls with the same name go
      // to Properties.Add each time.
      return AddProperty(owner.Properties, name, text, defaultValue);
    }

    /// <summary>
    /// Adds a new property to an existing group.
    /// </summary>
    /// <typeparam name="T">The data type of the property to add. This must be a comparable struct.</typeparam>
    /// <param name="owner">The group the property will be added to.</param>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="text">The UI text of the property.</param>
    /// <param name="defaultValue">The default value of the property.</param>
    /// <param name="minimum">The minimum supported value of the property.</param>
    /// <param name="maximum">The maximum supported value of the property.</param>
    /// <returns>The created property.</returns>
    public static ScalarProperty<T> AddProperty<T>(this IPropertyGroup owner, string name, string text, T defaultValue, T minimum, T maximum)
      where T : struct, IComparable<T>, IEquatable<T>
    {
      // Throws before adding anything if T has no scalar property mapping in CreateProperty.
      return AddProperty(owner.Properties, name, text, defaultValue, minimum, maximum);
    }

    /// <summary>
    /// Adds a new property to an existing group.
    /// </summary>
    /// <typeparam name="T">The data type of the property to add. This must be a comparable struct.</typeparam>
    /// <param name="owner">The group the property will be added to.</param>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="text">The UI text of the property.</param>
    /// <param name="defaultValue">The default value of the property.</param>
    /// <param name="canAddItemPredicate">The predicate used to filter items.</param>
    /// <returns>The created property.</returns>
    public static EnumProperty<T> AddProperty<T>(this IPropertyGroup owner, string name, string text, T defaultValue, Predicate<T> canAddItemPredicate)
      where T : struct
    {
      // The text is used as given and is not translated.
      return AddProperty(owner.Properties, name, text, defaultValue, canAddItemPredicate);
    }

    /// <summary>
    /// Adds a new property to an existing group.
    /// </summary>
    /// <param name="owner">The group the property will be added to.</param>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="create">Method used to create the property.</param>
    /// <returns>The created property.</returns>
    public static IProperty AddProperty(this IPropertyGroup owner, string name, Func<IProperty> create)
    {
      // The create delegate's result is renamed to name before it is added to the group.
      return AddProperty(owner.Properties, name, create);
    }

    /// <summary>
    /// Adds a new property to an existing group.
    /// </summary>
    /// <param name="owner">The group the property will be added to.</param>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="text">The UI text of the property.</param>
    /// <param name="defaultValue">The default value of the property.</param>
    /// <param name="items">The items to add to the property.</param>
    /// <returns>The created property.</returns>
    public static StringSelectProperty AddProperty(this IPropertyGroup owner, string name, string text, string defaultValue, Windows.Forms.PropertySystem.SelectPropertyItemCollection<string> items)
    {
      // Resolves to the collection overload that takes SelectPropertyItemCollection, which copies
      // the items.
      return AddProperty(owner.Properties, name, text, defaultValue, items);
    }

    /// <summary>
    /// Adds a new property to an existing group.
    /// </summary>
    /// <param name="owner">The group the property will be added to.</param>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="text">The UI text of the property.</param>
    /// <param name="defaultValue">The default value of the property.</param>
    /// <param name="items">The items to add to the property.</param>
    /// <returns>The created property.</returns>
    public static IntegerSelectProperty AddProperty(this IPropertyGroup owner, string name, string text, int defaultValue, Windows.Forms.PropertySystem.SelectPropertyItemCollection<int> items)
    {
      // Same as the string version, with int-valued choices.
      return AddProperty(owner.Properties, name, text, defaultValue, items);
    }

    /// <summary>
    /// Adds a new property to an existing group.
    /// </summary>
    /// <param name="owner">The group the property will be added to.</param>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="text">The UI text of the property.</param>
    /// <param name="defaultValue">The default value of the property.</param>
    /// <param name="items">The items to add to the property.</param>
    /// <returns>The created property.</returns>
    public static StringSelectProperty AddProperty(this IPropertyGroup owner, string name, string text, string defaultValue, IEnumerable<Windows.Forms.PropertySystem.SelectPropertyItem<string>> items)
    {
      // The collection overload wraps the enumerable in a SelectPropertyItemCollection before
      // building the property.
      return AddProperty(owner.Properties, name, text, defaultValue, items);
    }

    /// <summary>
    /// Adds a new property to an existing group.
    /// </summary>
    /// <param name="owner">The group the property will be added to.</param>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="text">The UI text of the property.</param>
    /// <param name="defaultValue">The default value of the property.</param>
    /// <param name="items">The items to add to the property.</param>
    /// <returns>The created property.</returns>
    public static IntegerSelectProperty AddProperty(this IPropertyGroup owner, string name, string text, int defaultValue, IEnumerable<Windows.Forms.PropertySystem.SelectPropertyItem<int>> items)
    {
      // Forwards to the collection overload. Its explicit wrapping of the enumerable is what
      // prevents that call from recursing.
      return AddProperty(owner.Properties, name, text, defaultValue, items);
    }

    #endregion
  }
}
