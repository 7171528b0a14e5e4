using System;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.ApplicationServices.PropertySystem.Editors;

namespace Cyotek.ApplicationServices.PropertySystem
{
  /// <summary>
  /// Represents a simple text label in a property editor.
  /// </summary>
  public class LabelProperty : Property
  {
    #region Instance Fields

    private Color _backColor;
    private BorderStyle _borderStyle;
    private Color _foreColor;
    private Padding _padding;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="LabelProperty"/> class.
    /// </summary>
    public LabelProperty()
      : this(null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="LabelProperty"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    public LabelProperty(string name)
      : this(name, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="LabelProperty"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="labelText">The label text.</param>
    public LabelProperty(string name, string labelText)
      : base(name, null, false, labelText)
    {
      // SpanColumns lets the label take the whole row, because it has no separate caption and
      // value parts.
      this.Flags = PropertyFlags.SpanColumns;
      this.BorderStyle = BorderStyle.None;
      this.Padding = Padding.Empty;
      this.BackColor = Color.Empty;
      this.ForeColor = Color.Empty;
      // The earlier Padding.Empty is replaced here, so a new label starts with 3 pixels of padding
      // on every side.
      this.Padding = new Padding(3);
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the background color for the control.
    /// </summary>
    /// <returns>
    /// A <see cref="Color"/> that represents the background color of the control.
    /// </returns>
    public Color BackColor
    {
      get
      {
        return _backColor;
      }

      set
      {
        _backColor = value;
      }
    }

    /// <summary>
    /// The border style.
    /// </summary>
    public BorderStyle BorderStyle
    {
      get
      {
        return _borderStyle;
      }

      set
      {
        _borderStyle = value;
      }
    }

    /// <summary>
    /// Gets or sets the foreground color (typically the color of the text) of the control.
    /// </summary>
    /// <returns>
    /// The foreground <see cref="Color"/> of the control.
    /// </returns>
    public Color ForeColor
    {
      get
      {
        return _foreColor;
      }

      set
      {
        _foreColor = value;
      }
    }

    /// <summary>
    /// The padding.
    /// </summary>
    public Padding Padding
    {
      get
      {
        return _padding;
      }

      set
      {
        _padding = value;
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Gets the type of the editor used to modify the property value.
    /// </summary>
    /// <returns>
    /// The type of the editor used to modify the property value.
    /// </returns>
    protected override Type GetEditorType()
    {
      // The text is shown through this editor type.
      return typeof(LabelPropertyEditor);
    }

    /// <summary>
    /// Loads this property value from the specified settings store
    /// </summary>
    /// <param name="storage">The settings store.</param>
    protected override void Load(ISettingsKey storage)
    {
      // A label holds no setting, so loading one always throws NotSupportedException; callers must
      // skip label entries.
      throw new NotSupportedException(StringResourceLoader.LookupString(16134));
    }

    /// <summary>
    /// Saves this property value to the specified settings store
    /// </summary>
    /// <param name="storage">The settings store.</param>
    protected override void Save(ISettingsKey storage)
    {
      // Saving throws for the same reason: a label has no value to write to the store.
      throw new NotSupportedException(StringResourceLoader.LookupString(16277));
    }

    #endregion
  }
}
