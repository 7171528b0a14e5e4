using System;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Provides data for <see cref="CommandBuilder.OptionDialogInitializing" />
  /// event.
  /// </summary>
  public class OptionDialogInitializationEventArgs : EventArgs
  {
    #region Fields

    /// <summary>
    /// Always created by the protected constructor, but the public setter may replace it with null.
    /// </summary>
    private SettingsCategoryCollection _categories;

    private string _name;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the
    /// <see cref="OptionDialogInitializationEventArgs" /> class.
    /// </summary>
    /// <param name="name">The name.</param>
    public OptionDialogInitializationEventArgs(string name)
      : this()
    {
      // Calls the protected constructor first, so Categories starts as an empty collection ready
      // for handlers to add to.
      _name = name;
    }

    /// <summary>
    /// Prevents a default instance of the
    /// <see cref="OptionDialogInitializationEventArgs" /> class from being
    /// created.
    /// </summary>
    protected OptionDialogInitializationEventArgs()
    {
      // Handlers add categories to this shared collection; every handler sees the same instance
      // unless one replaces it.
      _categories = new SettingsCategoryCollection();
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Gets or sets the categories.
    /// </summary>
    public SettingsCategoryCollection Categories
    {
      get { return _categories; }
      set { _categories = value; }
    }

    /// <summary>
    /// Gets or sets the name.
    /// </summary>
    public string Name
    {
      get { return _name; }
      // Set only at construction from outside, so handlers cannot change which dialog is named.
      protected set { _name = value; }
    }

    #endregion Properties
  }
}
