using System;
using System.ComponentModel;

namespace Cyotek
{
  /// <summary>
  /// Specifies whether an item can be localized.
  /// </summary>
  [AttributeUsage(AttributeTargets.All)]
  public sealed class LocalizableAttribute : Attribute
  {
    #region Fields

    /// <summary>
    /// Specifies that an item can be localized.
    /// </summary>
    private readonly bool _isLocalizable;

    /// <summary>
    /// The internal localization key
    /// </summary>
    private readonly string _localizationKey;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="LocalizableAttribute" /> class.
    /// </summary>
    /// <param name="isLocalizable">Indicates whether an item can be localized.</param>
    public LocalizableAttribute(bool isLocalizable)
    {
      // The key stays null, which IsDefaultAttribute treats as empty.
      this._isLocalizable = isLocalizable;
    }

    /// <summary>
    /// Initializes a new instance of the <see
    /// cref="LocalizableAttribute"/> class.
    /// </summary>
    public LocalizableAttribute(bool isLocalizable,
                                string localizationKey)
    {
      this._isLocalizable = isLocalizable;
      this._localizationKey = localizationKey;
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Gets a value indicating whether the class or member supports localization.
    /// </summary>
    public bool IsLocalizable
    {
      get { return this._isLocalizable; }
    }

    /// <summary>
    /// Gets a the key to use for localization. If <c>null</c> or empty, the object name should
    /// be used
    /// </summary>
    public string LocalizationKey
    {
      get { return this._localizationKey; }
    }

    #endregion Properties

    #region Public Methods

    /// <summary>
    /// Returns a value indicating whether this instance is equal to a specified object.
    /// </summary>
    /// <returns>
    /// true if <paramref
    /// name="obj"/> is equal to this instance;
    /// otherwise, false.
    /// </returns>
    /// <param name="obj">
    /// An <see cref="T:System.Object"/> to compare to this instance.
    /// </param>
    public override bool Equals(object obj)
    {
      bool result;
      LocalizableAttribute attribute;

      attribute = obj as LocalizableAttribute;
      // Keys compare ordinally and null equals only null, so an empty key and a null key are not
      // equal here.
      result = attribute != null
          && attribute.IsLocalizable == this._isLocalizable
          && attribute.LocalizationKey == this._localizationKey;

      return result;
    }

    /// <summary>
    /// Returns the hash code for this instance.
    /// </summary>
    /// <returns>
    /// A 32-bit signed integer that is the hash code for this instance.
    /// </returns>
    public override int GetHashCode()
    {
      // Uses the base attribute hash, not the two fields compared in Equals.
      return base.GetHashCode();
    }

    /// <summary>
    /// When overridden in a derived class, returns whether the value of the given object is the
    /// default value for the attribute.
    /// </summary>
    /// <returns>
    /// true if the value of the object is the default value for this attribute; otherwise, false.
    /// </returns>
    public override bool IsDefaultAttribute()
    {
      // The default is "not localizable, no key"; either a true flag or a key makes it
      // non-default.
      return !this._isLocalizable && string.IsNullOrEmpty(this._localizationKey);
    }

    #endregion Public Methods
  }
}
