using System.Diagnostics;
using System.Drawing;

namespace Cyotek.ApplicationServices.PropertySystem
{
  /// <summary>
  /// Represents a property category
  /// </summary>
  [DebuggerDisplay("Name = {Name}")]
  public class PropertyCategory : IPropertyCategory, IHelpLink
  {
    #region Fields

    private string _helpTopic;
    private string _helpUrl;
    private string _name;
    private System.Guid _id;
    private Image _largeImage;
    private IPropertyCategory _parent;
    private PropertyGroupCollection _propertyGroups;
    private PropertyCategoryCollection _subCategories;
    private PropertyCollection _properties;
    private string _text;
    #endregion

    #region Public Constructors


    /// <summary>
    /// Initializes a new instance of the <see cref="PropertyCategory" /> class.
    /// </summary>
    public PropertyCategory()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PropertyCategory" /> class.
    /// </summary>
    /// <param name="name">The name.</param>
    public PropertyCategory(string name)
      : this(name, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PropertyCategory" /> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="text">The text.</param>
    public PropertyCategory(string name, string text)
      : this(System.Guid.NewGuid(), name, text)
    {
      _name = name;
      _text = text;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PropertyCategory" /> class.
    /// </summary>
    /// <param name="id">The id.</param>
    /// <param name="name">The name.</param>
    /// <param name="text">The text.</param>
    public PropertyCategory(System.Guid id, string name, string text)
      : this()
    {
      // Only this constructor and the protected Id setter assign the id. The two-argument
      // constructor passes a new Guid on every call, so categories with equal names never share an
      // id.
      _id = id;
      _name = name;
      _text = text;
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets or sets the help topic
    /// </summary>
    /// <value>
    /// The help topic.
    /// </value>
    public string HelpTopic
    {
      get
      {
        return _helpTopic;
      }
      set
      {
        _helpTopic = value;
      }
    }

    /// <summary>
    /// Gets or sets the help URI
    /// </summary>
    /// <value>
    /// The help URI.
    /// </value>
    public string HelpUri
    {
      get
      {
        return _helpUrl;
      }
      set
      {
        _helpUrl = value;
      }
    }

    /// <summary>
    /// Gets the id
    /// </summary>
    /// <value>
    /// The id.
    /// </value>
    public System.Guid Id
    {
      get
      {
        return _id;
      }
      // Callers can only read Id and Name; only derived classes may change them after
      // construction.
      protected set
      {
        _id = value;
      }
    }

    /// <summary>
    /// Gets or sets the large image
    /// </summary>
    /// <value>
    /// The large image.
    /// </value>
    public Image LargeImage
    {
      get
      {
        return _largeImage;
      }
      set
      {
        _largeImage = value;
      }
    }

    /// <summary>
    /// Gets the name
    /// </summary>
    /// <value>
    /// The name.
    /// </value>
    public string Name
    {
      get
      {
        return _name;
      }
      protected set
      {
        _name = value;
      }
    }

    /// <summary>
    /// Gets or sets the parent
    /// </summary>
    /// <value>
    /// The parent.
    /// </value>
    public IPropertyCategory Parent
    {
      get
      {
        return _parent;
      }
      // Changing the parent leaves the lazily created collections untouched, because their owner
      // is this category rather than its parent.
      set
      {
        _parent = value;
      }
    }

    /// <summary>
    /// Gets the properties
    /// </summary>
    /// <value>
    /// The properties.
    /// </value>
    public PropertyCollection Properties
    {
      get
      {
        // Created on first read with this category as owner. There is no setter, so every later
        // read returns that same instance.
        return _properties ?? (_properties = new PropertyCollection(this));
      }
    }

    /// <summary>
    /// Gets the property groups.
    /// </summary>
    /// <value>
    /// The property groups.
    /// </value>
    public PropertyGroupCollection PropertyGroups
    {
      get
      {
        // This follows the same lazy pattern as Properties: the field stays null until the first
        // read, and then the collection is owned by this category.
        return _propertyGroups ?? (_propertyGroups = new PropertyGroupCollection(this));
      }
    }

    /// <summary>
    /// Gets the sub categories
    /// </summary>
    /// <value>
    /// The sub categories.
    /// </value>
    public PropertyCategoryCollection SubCategories
    {
      get
      {
        // This is created on first read and owned by this category. This class never assigns
        // Parent on sub-categories added to it.
        return _subCategories ?? (_subCategories = new PropertyCategoryCollection(this));
      }
    }

    /// <summary>
    /// Gets or sets the text
    /// </summary>
    /// <value>
    /// The text.
    /// </value>
    public string Text
    {
      get
      {
        return _text;
      }
      set
      {
        _text = value;
      }
    }

    #endregion

    #region IPropertyCategory Interface

    System.Guid IPropertyCategory.Id
    {
      get
      {
        return _id;
      }
    }

    /// <summary>
    /// These interface members return the same lazily created collections, so reading them through
    /// IPropertyCategory also creates them.
    /// </summary>
    IPropertyCollection IPropertyCategory.Properties
    {
      get
      {
        return this.Properties;
      }
    }

    IPropertyGroupCollection IPropertyCategory.PropertyGroups
    {
      get
      {
        return this.PropertyGroups;
      }
    }

    IPropertyCategoryCollection IPropertyCategory.SubCategories
    {
      get
      {
        return this.SubCategories;
      }
    }

    #endregion
  }
}
