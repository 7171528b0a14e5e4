using System.Diagnostics;
using System.Drawing;

namespace Cyotek.ApplicationServices.PropertySystem
{
  /// <summary>
  /// Represents a group of properties within a category
  /// </summary>
  [DebuggerDisplay("Name = {Name}")]
  public class PropertyGroup : IPropertyGroup
  {
    #region Fields
    private IPropertyCategory _parent;
    private PropertyCollection _properties;
    private Image _largeImage;
    private string _name;
    private string _text;

    #endregion

    #region Public Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="PropertyGroup" /> class.
    /// </summary>
    public PropertyGroup()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PropertyGroup" /> class.
    /// </summary>
    /// <param name="name">The name.</param>
    public PropertyGroup(string name)
      : this(name, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PropertyGroup" /> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="text">The text.</param>
    public PropertyGroup(string name, string text)
      : this(name, text, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PropertyGroup" /> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="text">The text.</param>
    /// <param name="largeImage">The large image.</param>
    public PropertyGroup(string name, string text, Image largeImage)
      : this()
    {
      this.Name = name;
      this.Text = text;
      this.LargeImage = largeImage;
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets or sets the large image.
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
    /// Gets or sets the name.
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
      set
      {
        _name = value;
      }
    }

    /// <summary>
    /// Gets or sets the parent.
    /// </summary>
    /// <value>
    /// The parent.
    /// </value>
    public virtual IPropertyCategory Parent
    {
      // Overrides should call the base setter to keep the collection owner in step with the
      // parent.
      get
      {
        return _parent;
      }
      set
      {
        // The group's properties are owned by the parent category, not by the group, so an
        // existing collection's owner follows the new parent. A collection not yet created picks
        // up Parent when first read.
        _parent = value;

        if (_properties != null)
        {
          _properties.Owner = value;
        }
      }
    }

    /// <summary>
    /// Gets the properties.
    /// </summary>
    /// <value>
    /// The properties.
    /// </value>
    public IPropertyCollection Properties
    {
      get
      {
        // The owner is whatever Parent is at the first read and may be null; setting Parent later
        // updates it.
        return _properties ?? (_properties = new PropertyCollection(this.Parent));
      }
      set
      {
        // Only PropertyCollection instances are accepted; any other IPropertyCollection throws
        // InvalidCastException. The assigned collection's owner is not changed here, and null
        // makes the next read create a fresh one.
        _properties = (PropertyCollection)value;
      }
    }

    /// <summary>
    /// Gets or sets the text.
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
  }
}
