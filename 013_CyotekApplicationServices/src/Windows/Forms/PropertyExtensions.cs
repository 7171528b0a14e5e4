using System;
using System.Collections.Generic;
using Cyotek.ApplicationServices.PropertySystem;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  public static partial class PropertyExtensions
  {
    #region Public Methods

    /// <summary>
    /// Adds a new category to an existing collection, creating the category if it doesn't already exists.
    /// </summary>
    /// <param name="owner">The collection the category will be added to.</param>
    /// <param name="id">The unique id of the category.</param>
    /// <param name="name">The unique name of the category.</param>
    /// <param name="text">The UI text of the category.</param>
    /// <returns>The created category. If the category already exists, returns the existing category.</returns>
    public static IPropertyCategory AddCategory(this IPropertyCategory owner, Guid id, string name, string text)
    {
      // Nested categories live in the owner's SubCategories collection, so this shares the same
      // lookup-by-name rule as the collection overload: an existing category with this name is
      // returned unchanged, and the id and text passed here are then ignored.
      return AddCategory(owner.SubCategories, id, name, text);
    }

    /// <summary>
    /// Adds a new category to an existing collection, creating the category if it doesn't already exists.
    /// </summary>
    /// <param name="owner">The owner.</param>
    /// <param name="id">The id.</param>
    /// <param name="name">The name.</param>
    /// <param name="text">The text.</param>
    /// <returns>The created category. If the category already exists, returns the existing category.</returns>
    public static IPropertyCategory AddCategory(this IPropertyCategoryCollection owner, Guid id, string name, string text)
    {
      IPropertyCategory result;

      // Lookup is by name only. If a category with this name already exists, it is returned as is,
      // even when its id or text differ from the arguments. Repeated calls therefore never add a
      // duplicate name, but they also never update an existing category.
      if(!owner.TryGetValue(name, out result))
      {
        // The id, name and text are only used when nothing with this name was found, so the first
        // caller to register a name decides its id and caption.
        result = new PropertyCategory(id, name, text);
        owner.Add(result);
      }

      return result;
    }

    /// <summary>
    /// Adds a new category to an existing collection, creating the category if it doesn't already exists.
    /// </summary>
    /// <param name="owner">The owner.</param>
    /// <param name="id">The id.</param>
    /// <param name="name">The name.</param>
    /// <param name="text">The text.</param>
    /// <param name="create">The create.</param>
    /// <returns>The created category. If the category already exists, returns the existing category.</returns>
    public static IPropertyCategory AddCategory(this IPropertyCategoryCollection owner, Guid id, string name, string text, Func<Guid, string, IPropertyCategory> create)
    {
      // Same lookup-by-name rule as the overload above. The create delegate is only invoked when
      // the name is missing, so any side effects in it happen at most once per name in this
      // collection.
      IPropertyCategory result;

      if(!owner.TryGetValue(name, out result))
      {
        // The delegate receives only the id and name. The text is assigned afterwards, so a
        // caption set inside create is always overwritten by the text argument.
        result = create(id, name);
        result.Text = text;
        // The category is added only after its text has been set, so the collection never holds
        // the new category with the text it had straight out of create.
        owner.Add(result);
      }

      return result;
    }

    /// <summary>
    /// Adds a new group to an existing category, creating the group if it doesn't already exists.
    /// </summary>
    /// <param name="owner">The category the group will be added to.</param>
    /// <param name="name">The unique name of the group.</param>
    /// <returns>The created group. If the group already exists, returns the existing group.</returns>
    public static IPropertyGroup AddGroup(this IPropertyCategory owner, string name)
    {
      // A group created through this overload gets an empty caption. If a group with this name
      // already exists, its current text is kept.
      return AddGroup(owner, name, string.Empty);
    }

    /// <summary>
    /// Adds a new group to an existing category, creating the group if it doesn't already exists.
    /// </summary>
    /// <param name="owner">The category the group will be added to.</param>
    /// <param name="name">The unique name of the group.</param>
    /// <param name="text">The UI text of the group.</param>
    /// <returns>The created group. If the group already exists, returns the existing group.</returns>
    public static IPropertyGroup AddGroup(this IPropertyCategory owner, string name, string text)
    {
      IPropertyGroup result;

      // Groups are matched by name within this category only. The same group name can exist in
      // different categories as separate groups.
      if(!owner.PropertyGroups.TryGetValue(name, out result))
      {
        // The text only applies to a newly created group. Calling again with the same name and
        // different text returns the first group and leaves its caption unchanged.
        result = new PropertyGroup(name, text);
        owner.PropertyGroups.Add(result);
      }

      return result;
    }

    /// <summary>
    /// Adds a new localized category to an existing collection, creating the category if it doesn't already exists.
    /// </summary>
    /// <param name="owner">The collection the category will be added to.</param>
    /// <param name="id">The unique id of the category.</param>
    /// <param name="name">The unique name of the category.</param>
    /// <returns>The created category. If the category already exists, returns the existing category.</returns>
    public static IPropertyCategory AddLocalizedCategory(this IPropertyCategory owner, Guid id, string name)
    {
      // Delegates to the collection overload, so the caption key is derived from the name, not
      // from the id.
      return AddLocalizedCategory(owner.SubCategories, id, name);
    }

    /// <summary>
    /// Adds a new localized category to an existing collection, creating the category if it doesn't already exists.
    /// </summary>
    /// <param name="owner">The collection the category will be added to.</param>
    /// <param name="id">The unique id of the category.</param>
    /// <param name="name">The unique name of the category.</param>
    /// <returns>The created category. If the category already exists, returns the existing category.</returns>
    public static IPropertyCategory AddLocalizedCategory(this IPropertyCategoryCollection owner, Guid id, string name)
    {
      IPropertyCategory result;

      // The translation below is only requested when the category is missing, so an existing
      // category keeps whatever caption it was given first.
      if(!owner.TryGetValue(name, out result))
      {
        // The translation key is "PropertyCategory." followed by the name, so a category named
        // "General" is looked up under "PropertyCategory.General". Renaming a category changes its
        // translation key as well.
        result = new PropertyCategory(id, name, TranslationProvider.Translate("PropertyCategory." + name));
        owner.Add(result);
      }

      return result;
    }

    /// <summary>
    /// Adds a new localized category to an existing collection, creating the category if it doesn't already exists.
    /// </summary>
    /// <param name="owner">The category the new category will be added to.</param>
    /// <param name="id">The unique id of the category.</param>
    /// <param name="name">The unique name of the category.</param>
    /// <param name="textKey">The key to the localized UI text of the category.</param>
    /// <returns>The created category. If the category already exists, returns the existing category.</returns>
    public static IPropertyCategory AddLocalizedCategory(this IPropertyCategory owner, Guid id, string name, string textKey)
    {
      // Unlike the name-only overload, the key is translated before the lookup, so the translation
      // is requested even when an existing category is returned and the translated text is then
      // discarded.
      return AddCategory(owner, id, name, TranslationProvider.Translate(textKey));
    }

    /// <summary>
    /// Adds a new localized category to an existing collection, creating the category if it doesn't already exists.
    /// </summary>
    /// <param name="owner">The collection the category will be added to.</param>
    /// <param name="id">The unique id of the category.</param>
    /// <param name="name">The unique name of the category.</param>
    /// <param name="textKey">The key to the localized UI text of the category.</param>
    /// <returns>The created category. If the category already exists, returns the existing category.</returns>
    public static IPropertyCategory AddLocalizedCategory(this IPropertyCategoryCollection owner, Guid id, string name, string textKey)
    {
      // The translation happens before the existence check inside AddCategory, so it runs on every
      // call, whether or not a category is created.
      return AddCategory(owner, id, name, TranslationProvider.Translate(textKey));
    }

    /// <summary>
    /// Adds a new localized category to an existing collection, creating the category if it doesn't already exists.
    /// </summary>
    /// <param name="owner">The category the new category will be added to.</param>
    /// <param name="id">The unique id of the category.</param>
    /// <param name="name">The unique name of the category.</param>
    /// <param name="textKey">The key to the localized UI text of the category.</param>
    /// <param name="create">The method used to create the category. The method takes two parameters- the <see cref="System.Guid"/> and category name.</param>
    /// <returns>The created category. If the category already exists, returns the existing category.</returns>
    public static IPropertyCategory AddLocalizedCategory(this IPropertyCategory owner, Guid id, string name, string textKey, Func<Guid, string, IPropertyCategory> create)
    {
      // Goes straight to the collection overload that takes the create delegate. Translating here
      // means the text assigned after create is the translated caption.
      return AddCategory(owner.SubCategories, id, name, TranslationProvider.Translate(textKey), create);
    }

    /// <summary>
    /// Adds a new localized category to an existing collection, creating the category if it doesn't already exists.
    /// </summary>
    /// <param name="owner">The collection the category will be added to.</param>
    /// <param name="id">The unique id of the category.</param>
    /// <param name="name">The unique name of the category.</param>
    /// <param name="textKey">The key to the localized UI text of the category.</param>
    /// <param name="create">The method used to create the category. The method takes two parameters- the <see cref="System.Guid"/> and category name.</param>
    /// <returns>The created category. If the category already exists, returns the existing category.</returns>
    public static IPropertyCategory AddLocalizedCategory(this IPropertyCategoryCollection owner, Guid id, string name, string textKey, Func<Guid, string, IPropertyCategory> create)
    {
      // The text passed to AddCategory has already been translated, and it overwrites any caption
      // the create delegate set on a new category.
      return AddCategory(owner, id, name, TranslationProvider.Translate(textKey), create);
    }

    /// <summary>
    /// Adds a new localized group to an existing category, creating the group if it doesn't already exists.
    /// </summary>
    /// <param name="owner">The category the group will be added to.</param>
    /// <param name="name">The unique name of the group.</param>
    /// <returns>The created group. If the group already exists, returns the existing group.</returns>
    public static IPropertyGroup AddLocalizedGroup(this IPropertyCategory owner, string name)
    {
      IPropertyGroup result;

      // Matched by name within this category. The translation below is only requested when the
      // group is new.
      if(!owner.PropertyGroups.TryGetValue(name, out result))
      {
        // The translation key is "PropertyGroup." followed by the name, for example
        // "PropertyGroup.Display". This prefix is distinct from the category prefix, so a category
        // and a group can share a name without sharing a caption.
        result = new PropertyGroup(name, TranslationProvider.Translate("PropertyGroup." + name));
        owner.PropertyGroups.Add(result);
      }

      return result;
    }

    /// <summary>
    /// Adds a new property to an existing collection.
    /// </summary>
    /// <typeparam name="T">The data type of the property to add.</typeparam>
    /// <param name="owner">The collection to add the property to.</param>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="mnemonic">The mnemonic used to indicate a shortcut key for the property. Use &quot;\0&quot; to indicate no mnemonic</param>
    /// <param name="defaultValue">The default value of the property.</param>
    /// <returns>The created property.</returns>
    public static IProperty<T> AddLocalizedProperty<T>(this IPropertyCollection owner, string name, char mnemonic, T defaultValue)
    {
      // The translation key is "Property." followed by the name, for example "Property.ShowGrid".
      // The mnemonic is handed to the translator together with the key, and "\0" means no
      // mnemonic.
      return AddProperty(owner, name, TranslationProvider.Translate("Property." + name, mnemonic), defaultValue);
    }

    /// <summary>
    /// Adds a new property to an existing collection.
    /// </summary>
    /// <typeparam name="T">The data type of the property to add.</typeparam>
    /// <param name="owner">The collection to add the property to.</param>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="textKey">The key to the localized UI text of the property.</param>
    /// <param name="mnemonic">The mnemonic used to indicate a shortcut key for the property. Use &quot;\0&quot; to indicate no mnemonic</param>
    /// <param name="defaultValue">The default value of the property.</param>
    /// <returns>The created property.</returns>
    public static IProperty<T> AddLocalizedProperty<T>(this IPropertyCollection owner, string name, string textKey, char mnemonic, T defaultValue)
    {
      // An explicit textKey lets several properties share a caption or use a key that doesn't
      // follow the "Property." + name scheme. The property's own name is still the name argument.
      return AddProperty(owner, name, TranslationProvider.Translate(textKey, mnemonic), defaultValue);
    }

    /// <summary>
    /// Adds a new property to an existing collection.
    /// </summary>
    /// <typeparam name="T">The data type of the property to add. This must be a comparable struct.</typeparam>
    /// <param name="owner">The collection to add the property to.</param>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="mnemonic">The mnemonic used to indicate a shortcut key for the property. Use &quot;\0&quot; to indicate no mnemonic</param>
    /// <param name="defaultValue">The default value of the property.</param>
    /// <param name="minimum">The minimum supported value of the property.</param>
    /// <param name="maximum">The maximum supported value of the property.</param>
    /// <returns>The created property.</returns>
    public static ScalarProperty<T> AddLocalizedProperty<T>(this IPropertyCollection owner, string name, char mnemonic, T defaultValue, T minimum, T maximum)
      where T : struct, IComparable<T>, IEquatable<T>
    {
      // Uses the same "Property." + name key as the unbounded overload. The range is passed
      // through unchecked, so nothing here ensures that minimum <= defaultValue <= maximum.
      return AddProperty(owner, name, TranslationProvider.Translate("Property." + name, mnemonic), defaultValue, minimum, maximum);
    }

    /// <summary>
    /// Adds a new property to an existing collection.
    /// </summary>
    /// <typeparam name="T">The data type of the property to add. This must be a comparable struct.</typeparam>
    /// <param name="owner">The collection to add the property to.</param>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="textKey">The key to the localized UI text of the property.</param>
    /// <param name="mnemonic">The mnemonic used to indicate a shortcut key for the property. Use &quot;\0&quot; to indicate no mnemonic</param>
    /// <param name="defaultValue">The default value of the property.</param>
    /// <param name="minimum">The minimum supported value of the property.</param>
    /// <param name="maximum">The maximum supported value of the property.</param>
    /// <returns>The created property.</returns>
    public static ScalarProperty<T> AddLocalizedProperty<T>(this IPropertyCollection owner, string name, string textKey, char mnemonic, T defaultValue, T minimum, T maximum)
      where T : struct, IComparable<T>, IEquatable<T>
    {
      return AddProperty(owner, name, TranslationProvider.Translate(textKey, mnemonic), defaultValue, minimum, maximum);
    }

    /// <summary>
    /// Adds a new property to an existing collection.
    /// </summary>
    /// <typeparam name="T">The data type of the property to add. This must be a comparable struct.</typeparam>
    /// <param name="owner">The collection to add the property to.</param>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="mnemonic">The mnemonic used to indicate a shortcut key for the property. Use &quot;\0&quot; to indicate no mnemonic</param>
    /// <param name="defaultValue">The default value of the property.</param>
    /// <param name="canAddItemPredicate">The predicate used to filter items.</param>
    /// <returns>The created property.</returns>
    public static EnumProperty<T> AddLocalizedProperty<T>(this IPropertyCollection owner, string name, char mnemonic, T defaultValue, Predicate<T> canAddItemPredicate)
      where T : struct
    {
      // The predicate goes to EnumProperty, which uses it to filter the enum members offered. The
      // default value is not tested against it here.
      return AddProperty(owner, name, TranslationProvider.Translate("Property." + name, mnemonic), defaultValue, canAddItemPredicate);
    }

    /// <summary>
    /// Adds a new property to an existing collection.
    /// </summary>
    /// <typeparam name="T">The data type of the property to add. This must be a comparable struct.</typeparam>
    /// <param name="owner">The collection to add the property to.</param>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="textKey">The key to the localized UI text of the property.</param>
    /// <param name="mnemonic">The mnemonic used to indicate a shortcut key for the property. Use &quot;\0&quot; to indicate no mnemonic</param>
    /// <param name="defaultValue">The default value of the property.</param>
    /// <param name="canAddItemPredicate">The predicate used to filter items.</param>
    /// <returns>The created property.</returns>
    public static EnumProperty<T> AddLocalizedProperty<T>(this IPropertyCollection owner, string name, string textKey, char mnemonic, T defaultValue, Predicate<T> canAddItemPredicate)
      where T : struct
    {
      return AddProperty(owner, name, TranslationProvider.Translate(textKey, mnemonic), defaultValue, canAddItemPredicate);
    }

    /// <summary>
    /// Adds a new property to an existing collection.
    /// </summary>
    /// <param name="owner">The collection to add the property to.</param>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="mnemonic">The mnemonic used to indicate a shortcut key for the property. Use &quot;\0&quot; to indicate no mnemonic</param>
    /// <param name="defaultValue">The default value of the property.</param>
    /// <param name="items">The items to add to the property.</param>
    /// <returns>The created property.</returns>
    public static StringSelectProperty AddLocalizedProperty(this IPropertyCollection owner, string name, char mnemonic, string defaultValue, IEnumerable<Windows.Forms.PropertySystem.SelectPropertyItem<string>> items)
    {
      // Items are copied into a new collection before the property is built, so any enumerable
      // works, and it is enumerated once here.
      return AddProperty(owner, name, TranslationProvider.Translate("Property." + name, mnemonic), defaultValue, new Windows.Forms.PropertySystem.SelectPropertyItemCollection<string>(items));
    }

    /// <summary>
    /// Adds a new property to an existing collection.
    /// </summary>
    /// <param name="owner">The collection to add the property to.</param>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="mnemonic">The mnemonic used to indicate a shortcut key for the property. Use &quot;\0&quot; to indicate no mnemonic</param>
    /// <param name="defaultValue">The default value of the property.</param>
    /// <param name="items">The items to add to the property.</param>
    /// <returns>The created property.</returns>
    public static IntegerSelectProperty AddLocalizedProperty(this IPropertyCollection owner, string name, char mnemonic, int defaultValue, IEnumerable<Windows.Forms.PropertySystem.SelectPropertyItem<int>> items)
    {
      // Same as the string overload but for integer-valued choices. The default value is not
      // checked against the items.
      return AddProperty(owner, name, TranslationProvider.Translate("Property." + name, mnemonic), defaultValue, new Windows.Forms.PropertySystem.SelectPropertyItemCollection<int>(items));
    }

    /// <summary>
    /// Adds a new property to an existing collection.
    /// </summary>
    /// <param name="owner">The collection to add the property to.</param>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="textKey">The key to the localized UI text of the property.</param>
    /// <param name="mnemonic">The mnemonic used to indicate a shortcut key for the property. Use &quot;\0&quot; to indicate no mnemonic</param>
    /// <param name="defaultValue">The default value of the property.</param>
    /// <param name="items">The items to add to the property.</param>
    /// <returns>The created property.</returns>
    public static StringSelectProperty AddLocalizedProperty(this IPropertyCollection owner, string name, string textKey, char mnemonic, string defaultValue, IEnumerable<Windows.Forms.PropertySystem.SelectPropertyItem<string>> items)
    {
      return AddProperty(owner, name, TranslationProvider.Translate(textKey, mnemonic), defaultValue, new Windows.Forms.PropertySystem.SelectPropertyItemCollection<string>(items));
    }

    /// <summary>
    /// Adds a new property to an existing collection.
    /// </summary>
    /// <param name="owner">The collection to add the property to.</param>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="textKey">The key to the localized UI text of the property.</param>
    /// <param name="mnemonic">The mnemonic used to indicate a shortcut key for the property. Use &quot;\0&quot; to indicate no mnemonic</param>
    /// <param name="defaultValue">The default value of the property.</param>
    /// <param name="items">The items to add to the property.</param>
    /// <returns>The created property.</returns>
    public static IntegerSelectProperty AddLocalizedProperty(this IPropertyCollection owner, string name, string textKey, char mnemonic, int defaultValue, IEnumerable<Windows.Forms.PropertySystem.SelectPropertyItem<int>> items)
    {
      return AddProperty(owner, name, TranslationProvider.Translate(textKey, mnemonic), defaultValue, new Windows.Forms.PropertySystem.SelectPropertyItemCollection<int>(items));
    }

    /// <summary>
    /// Adds a new group to an existing category, creating the group if it doesn't already exists.
    /// </summary>
    /// <param name="owner">The category the group will be added to.</param>
    /// <param name="name">The unique name of the group.</param>
    /// <param name="textKey">The key to the localized UI text of the group.</param>
    /// <returns>The created group. If the group already exists, returns the existing group.</returns>
    public static IPropertyGroup AddLocalizedPropertyGroup(this IPropertyCategory owner, string name, string textKey)
    {
      // The key is translated on every call, but if a group with this name already exists the
      // translation is discarded and the existing caption is kept.
      return AddGroup(owner, name, TranslationProvider.Translate(textKey));
    }

    /// <summary>
    /// Adds a new group to an existing category, creating the group if it doesn't already exists.
    /// </summary>
    /// <param name="owner">The category the group will be added to.</param>
    /// <param name="name">The unique name of the group.</param>
    /// <param name="textKey">The key to the localized UI text of the group.</param>
    /// <param name="mnemonic">The mnemonic used to indicate a shortcut key for the property. Use &quot;\0&quot; to indicate no mnemonic</param>
    /// <returns>The created group. If the group already exists, returns the existing group.</returns>
    public static IPropertyGroup AddLocalizedPropertyGroup(this IPropertyCategory owner, string name, string textKey, char mnemonic)
    {
      // The mnemonic is only used to build the caption text. Groups created this way have no
      // separate mnemonic setting.
      return AddGroup(owner, name, TranslationProvider.Translate(textKey, mnemonic));
    }

    /// <summary>
    /// Adds a new property to an existing collection.
    /// </summary>
    /// <typeparam name="T">The data type of the property to add.</typeparam>
    /// <param name="owner">The collection to add the property to.</param>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="text">The UI text of the property.</param>
    /// <param name="defaultValue">The default value of the property.</param>
    /// <param name="canAddItemPredicate">The predicate used to filter items.</param>
    /// <returns>The created property.</returns>
    public static EnumProperty<T> AddProperty<T>(this IPropertyCollection owner, string name, string text, T defaultValue, Predicate<T> canAddItemPredicate)
      where T : struct
    {
      // Unlike AddCategory and AddGroup, the property methods do no lookup by name. Whether a
      // duplicate name is rejected or stored twice depends on owner.Add.
      EnumProperty<T> result;

      // Built directly rather than through CreateProperty, so T need not be an enum for this line
      // to compile. The false argument is passed as given, the same as in the select property
      // constructors below.
      result = new EnumProperty<T>(name, defaultValue, false, text, canAddItemPredicate);
      owner.Add(result);

      return result;
    }

    /// <summary>
    /// Adds a new property to an existing collection.
    /// </summary>
    /// <typeparam name="T">The data type of the property to add.</typeparam>
    /// <param name="owner">The collection to add the property to.</param>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="text">The UI text of the property.</param>
    /// <param name="defaultValue">The default value of the property.</param>
    /// <returns>The created property.</returns>
    public static IProperty<T> AddProperty<T>(this IPropertyCollection owner, string name, string text, T defaultValue)
    {
      IProperty<T> result;

      // CreateProperty throws ArgumentException for any T it has no mapping for, and it does so
      // before anything is added to the owner, so a failed call leaves the collection unchanged.
      result = CreateProperty(name, text, defaultValue);
      owner.Add(result);

      return result;
    }

    /// <summary>
    /// Adds a new property to an existing collection.
    /// </summary>
    /// <param name="owner">The collection to add the property to.</param>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="create">Method used to create the property.</param>
    /// <returns>The created property.</returns>
    public static IProperty AddProperty(this IPropertyCollection owner, string name, Func<IProperty> create)
    {
      IProperty result;

      // The name is assigned after create returns, so any name the factory set is always replaced
      // by the name argument.
      result = create();
      result.Name = name;

      // The property is added only after it has been named, so the collection never sees it with
      // the factory's name.
      owner.Add(result);

      return result;
    }

    /// <summary>
    /// Adds a new property to an existing collection.
    /// </summary>
    /// <typeparam name="T">The data type of the property to add. This must be a comparable struct.</typeparam>
    /// <param name="owner">The collection to add the property to.</param>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="text">The UI text of the property.</param>
    /// <param name="defaultValue">The default value of the property.</param>
    /// <param name="minimum">The minimum supported value of the property.</param>
    /// <param name="maximum">The maximum supported value of the property.</param>
    /// <returns>The created property.</returns>
    public static ScalarProperty<T> AddProperty<T>(this IPropertyCollection owner, string name, string text, T defaultValue, T minimum, T maximum)
      where T : struct, IComparable<T>, IEquatable<T>
    {
      ScalarProperty<T> result;

      // CreateProperty casts the property built for T to ScalarProperty<T>. A T that
      // CreateProperty knows but whose property is not a ScalarProperty<T> fails with
      // InvalidCastException before anything is added.
      result = CreateProperty(name, text, defaultValue, minimum, maximum);
      owner.Add(result);

      return result;
    }

    /// <summary>
    /// Adds a new property to an existing collection.
    /// </summary>
    /// <param name="owner">The collection to add the property to.</param>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="text">The UI text of the property.</param>
    /// <param name="defaultValue">The default value of the property.</param>
    /// <param name="items">The items to add to the property.</param>
    /// <returns>The created property.</returns>
    public static StringSelectProperty AddProperty(this IPropertyCollection owner, string name, string text, string defaultValue, Windows.Forms.PropertySystem.SelectPropertyItemCollection<string> items)
    {
      StringSelectProperty result;

      result = new StringSelectProperty(name, defaultValue, false, text);
      // The items are copied into the property's own Items, so later changes to the passed
      // collection do not reach the property.
      result.Items.AddRange(items);

      // Added to the owner only after the items are filled, so the property is never in the
      // collection with an empty choice list.
      owner.Add(result);

      return result;
    }

    /// <summary>
    /// Adds a new property to an existing collection.
    /// </summary>
    /// <param name="owner">The collection to add the property to.</param>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="text">The UI text of the property.</param>
    /// <param name="defaultValue">The default value of the property.</param>
    /// <param name="items">The items to add to the property.</param>
    /// <returns>The created property.</returns>
    public static IntegerSelectProperty AddProperty(this IPropertyCollection owner, string name, string text, int defaultValue, Windows.Forms.PropertySystem.SelectPropertyItemCollection<int> items)
    {
      IntegerSelectProperty result;

      result = new IntegerSelectProperty(name, defaultValue, false, text);
      // Same order as the string version: items are copied in before the property is added.
      result.Items.AddRange(items);

      owner.Add(result);

      return result;
    }

    /// <summary>
    /// Adds a new property to an existing collection.
    /// </summary>
    /// <param name="owner">The collection to add the property to.</param>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="text">The UI text of the property.</param>
    /// <param name="defaultValue">The default value of the property.</param>
    /// <param name="items">The items to add to the property.</param>
    /// <returns>The created property.</returns>
    public static StringSelectProperty AddProperty(this IPropertyCollection owner, string name, string text, string defaultValue, IEnumerable<Windows.Forms.PropertySystem.SelectPropertyItem<string>> items)
    {
      // Wraps the enumerable in a collection so this call resolves to the overload taking
      // SelectPropertyItemCollection instead of calling itself.
      return AddProperty(owner, name, text, defaultValue, new Windows.Forms.PropertySystem.SelectPropertyItemCollection<string>(items));
    }

    /// <summary>
    /// Adds a new property to an existing collection.
    /// </summary>
    /// <param name="owner">The collection to add the property to.</param>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="text">The UI text of the property.</param>
    /// <param name="defaultValue">The default value of the property.</param>
    /// <param name="items">The items to add to the property.</param>
    /// <returns>The created property.</returns>
    public static IntegerSelectProperty AddProperty(this IPropertyCollection owner, string name, string text, int defaultValue, IEnumerable<Windows.Forms.PropertySystem.SelectPropertyItem<int>> items)
    {
      // The explicit collection type picks the collection overload. Passing the enumerable through
      // unwrapped would select this same method and recurse forever.
      return AddProperty(owner, name, text, defaultValue, new Windows.Forms.PropertySystem.SelectPropertyItemCollection<int>(items));
    }

    /// <summary>
    /// Creates a property from the specified type.
    /// </summary>
    /// <typeparam name="T">The object to create a property for.</typeparam>
    /// <returns>The new property.</returns>
    public static IProperty<T> CreateProperty<T>()
    {
      IProperty<T> result;
      Type type;

      // Only exact type matches are used, so subclasses and nullable versions of these types are
      // not matched and fall through to the exception.
      type = typeof(T);

      if(type == typeof(bool))
      {
        result = (IProperty<T>)new BooleanProperty();
      }
      else if(type == typeof(int))
      {
        result = (IProperty<T>)new IntegerProperty();
      }
      else if(type == typeof(string))
      {
        result = (IProperty<T>)new StringProperty();
      }
      else if(type == typeof(string[]))
      {
        result = (IProperty<T>)new StringArrayProperty();
      }
      else if(type.IsEnum)
      {
        // EnumProperty<T> has a struct constraint that an unconstrained T can't satisfy at compile
        // time, so the closed type is built by reflection. This needs a public parameterless
        // constructor on the closed type.
        result = (IProperty<T>)Activator.CreateInstance(typeof(EnumProperty<>).MakeGenericType(type));
      }
      else if(type == typeof(System.Drawing.Color))
      {
        result = (IProperty<T>)new ColorProperty();
      }
      else if(type == typeof(System.Drawing.Font))
      {
        result = (IProperty<T>)new FontProperty();
      }
      else if(type == typeof(byte))
      {
        result = (IProperty<T>)new ByteProperty();
      }
      else if(type == typeof(short))
      {
        result = (IProperty<T>)new ShortProperty();
      }
      else if(type == typeof(double))
      {
        result = (IProperty<T>)new DoubleProperty();
      }
      else if(type == typeof(float))
      {
        result = (IProperty<T>)new FloatProperty();
      }
      else if(type == typeof(long))
      {
        result = (IProperty<T>)new LongProperty();
      }
      else
      {
        // The exception names "T" as the parameter because the type argument is the faulty input.
        // Font is a reference type, so only the overloads without a struct constraint can reach
        // it.
        throw new ArgumentException(string.Format("'{0}' is not a supported property", type.Name), "T");
      }

      return result;
    }

    /// <summary>
    /// Creates a property from the specified type, name, value and description.
    /// </summary>
    /// <typeparam name="T">The object to create a property for.</typeparam>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="text">The UI text of the property.</param>
    /// <param name="defaultValue">The default value of the property.</param>
    /// <returns>The new property.</returns>
    public static IProperty<T> CreateProperty<T>(string name, string text, T defaultValue)
    {
      IProperty<T> result;

      // The defaults set by each property's parameterless constructor are overwritten here for
      // name, text and default value only.
      result = CreateProperty<T>();
      result.Name = name;
      result.Text = text;
      result.DefaultValue = defaultValue;

      return result;
    }

    /// <summary>
    /// Creates a property from the specified type, name, value and description.
    /// </summary>
    /// <typeparam name="T">The object to create a property for. This must be a comparable type.</typeparam>
    /// <param name="name">The unique name of the property.</param>
    /// <param name="text">The UI text of the property.</param>
    /// <param name="defaultValue">The default value of the property.</param>
    /// <param name="minimum">The minimum allowable value for the property.</param>
    /// <param name="maximum">The maximum allowable value for the property.</param>
    /// <returns>The new property.</returns>
    public static ScalarProperty<T> CreateProperty<T>(string name, string text, T defaultValue, T minimum, T maximum)
      where T : struct, IComparable<T>, IEquatable<T>
    {
      ScalarProperty<T> result;

      // The property comes back typed as IProperty<T>, and C# won't cast that directly to
      // ScalarProperty<T>, so it goes through object first. Bool and int are among the mapped
      // structs that satisfy the constraint. If the built property is not a ScalarProperty<T>, the
      // cast throws InvalidCastException.
      result = (ScalarProperty<T>)(object)CreateProperty<T>();
      result.Name = name;
      result.Text = text;
      result.DefaultValue = defaultValue;
      // Minimum and Maximum are assigned after DefaultValue, so whatever rules the property
      // applies when these are set see the default that is already in place.
      result.Minimum = minimum;
      result.Maximum = maximum;

      return result;
    }

    /// <summary>
    /// Sets the property auto size strategy.
    /// </summary>
    /// <param name="property">The property.</param>
    /// <param name="strategy">The strategy.</param>
    /// <returns>The property.</returns>
    public static IProperty SetAutoSizeStrategy(this IProperty property, AutoSizeStrategy strategy)
    {
      // Returns the property so hint setters can be chained directly after an Add call.
      property.CustomAutoSizeStrategy = strategy;

      return property;
    }

    /// <summary>
    /// Sets the property that the property depends on.
    /// </summary>
    /// <param name="property">The property.</param>
    /// <param name="dependsOn">The property that it depends on.</param>
    /// <returns>The property.</returns>
    public static IProperty SetDependsOn(this IProperty property, IProperty dependsOn)
    {
      // Null is passed through as is. The dependency is recorded only, with no check for a
      // property depending on itself or on a property in another collection.
      property.DependsOn = dependsOn;

      return property;
    }

    /// <summary>
    /// Sets the type of the property editor.
    /// </summary>
    /// <typeparam name="T">The object to target</typeparam>
    /// <param name="property">The property.</param>
    /// <param name="editorType">Type of the property editor.</param>
    /// <returns>The property.</returns>
    public static SelectProperty<T> SetEditorType<T>(this SelectProperty<T> property, SelectPropertyEditorType editorType)
    {
      // Applies only to select properties. EditorType is not a member of IProperty, so the chain
      // type here is SelectProperty<T> rather than IProperty.
      property.EditorType = editorType;

      return property;
    }

    /// <summary>
    /// Sets the value of a property to indicate the property requires a restart to take effect.
    /// </summary>
    /// <param name="property">The property.</param>
    /// <returns>The property.</returns>
    public static IProperty SetRestartableHint(this IProperty property)
    {
      // This hint text is a fixed English string and is not passed through TranslationProvider,
      // unlike the captions. Calling it replaces any earlier HintText.
      property.HintText = "Changes to this setting will not take effect until the application has been restarted.";

      return property;
    }

    #endregion
  }
}
