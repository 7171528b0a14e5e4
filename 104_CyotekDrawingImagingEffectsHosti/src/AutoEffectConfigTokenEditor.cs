/*
 * Builds an editing UI from an effect's config token by reflection and copies the edited values
 * back. Initialize takes the token's readable, writable properties that carry a
 * DesignHintAttribute and orders them by OrderIndex. It wraps each value in a typed UiSetting,
 * places the settings in category groups and binds those groups to the designer-created host
 * control. Apply walks the same groups, saves any dirty editor, converts each setting's value to
 * the property's type and writes it onto the token. Initialize must run before Apply, because
 * Apply reads the _groups field that Initialize fills.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using Cyotek.Windows.Forms.IndirectUi;

namespace Cyotek.Drawing.Imaging.Effects.Hosting
{
  public partial class AutoEffectConfigTokenEditor : EffectConfigTokenEditor
  {
    #region Instance Fields

    /// <summary>
    /// Filled by Initialize and read back by Apply; it stays null until Initialize has run.
    /// </summary>
    private UiSettingGroupCollection _groups;

    #endregion

    #region Constructors

    public AutoEffectConfigTokenEditor()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Properties

    public override EffectLayoutHint LayoutHint
    {
      get { return EffectLayoutHint.FitClient; }
    }

    #endregion

    #region Methods

    protected override void Apply(EffectConfigToken token)
    {
      base.Apply(token);

      Type properties;

      properties = token.GetType();

      foreach (UiSettingGroup group in _groups)
      {
        foreach (UiSetting setting in group.Settings)
        {
          PropertyInfo property;

          // Initialize named each setting after its property, so looking up the setting name finds
          // the property the value came from.
          property = properties.GetProperty(setting.Name);
          // Pending edits are committed first so that the Value read below reflects what the user
          // typed.
          if (setting.Editor.IsDirty)
          {
            setting.Editor.Save();
          }
          object value;

          // Mirrors the switch in Initialize: each type code casts to the UiSetting subclass
          // created for it. For example, a Byte property came from an IntegerUiSetting, and its
          // int Value is narrowed back to byte.
          switch (Type.GetTypeCode(property.PropertyType))
          {
            case TypeCode.Boolean:
              value = ((BooleanUiSetting)setting).Value;
              break;
            case TypeCode.Byte:
              value = (byte)((IntegerUiSetting)setting).Value;
              break;
            case TypeCode.Int16:
              value = (short)((IntegerUiSetting)setting).Value;
              break;
            case TypeCode.Int32:
              value = ((IntegerUiSetting)setting).Value;
              break;
            case TypeCode.String:
              value = ((StringUiSetting)setting).Value;
              break;
            case TypeCode.Object:
              if (property.PropertyType == typeof(Color))
              {
                value = ((ColorUiSetting)setting).Value;
              }
              else if (property.PropertyType == typeof(Font))
              {
                value = ((FontUiSetting)setting).Value;
              }
              else
              {
                throw new ArgumentException(string.Format("Type '{0}' is not supported for automatic binding.", property.PropertyType.FullName));
              }
              break;
            default:
              throw new ArgumentException(string.Format("Type '{0}' is not supported for automatic binding.", property.PropertyType.FullName));
          }

          property.SetValue(token, value);
        }
      }
    }

    protected override void Initialize(EffectConfigToken token)
    {
      base.Initialize(token);

      SortedList<int, PropertyInfo> properties;

      // Keys are OrderIndex values, so the loop follows hint order rather than declaration order;
      // a property with OrderIndex 2 comes before one with 5.
      properties = BuildPropertyList(token);

      _groups = new UiSettingGroupCollection();

      UiSettingGroup group = null;

      foreach (KeyValuePair<int, PropertyInfo> pair in properties)
      {
        PropertyInfo property;
        DesignHintAttribute attribute;

        property = pair.Value;
        attribute = property.GetAttribute<DesignHintAttribute>();

        string displayText;

        displayText = string.IsNullOrEmpty(attribute.DisplayText) ? property.Name : attribute.DisplayText;

        UiSetting setting;
        object value;

        value = property.GetValue(token, null);

        // A new group starts whenever the category differs from the previous property's category.
        // Sorted categories A, A, B, A therefore produce three groups, with A appearing twice.
        if (group == null || group.Name != attribute.Category)
        {
          group = new UiSettingGroup(attribute.Category, attribute.Category);
          // A group with empty text is given the fallback caption Properties.
          if (string.IsNullOrEmpty(group.Text))
          {
            group.Text = "Properties";
          }
          _groups.Add(group);
        }

        switch (Type.GetTypeCode(property.PropertyType))
        {
          case TypeCode.Boolean:
            setting = new BooleanUiSetting
                        {
                          Value = (bool)value
                        };
            break;
          case TypeCode.Byte:
            // Byte values are bounded to the 0 to 255 range of the type, while Int16 and Int32
            // values are widened to int with no explicit Minimum or Maximum set.
            setting = new IntegerUiSetting
                        {
                          Minimum = 0,
                          Maximum = 255,
                          Value = (byte)value
                        };
            break;
          case TypeCode.Int16:
          case TypeCode.Int32:
            setting = new IntegerUiSetting
                        {
                          Value = Convert.ToInt32(value)
                        };
            break;
          case TypeCode.String:
            setting = new StringUiSetting
                        {
                          Value = Convert.ToString(value)
                        };
            break;
          case TypeCode.Object:
            if (property.PropertyType == typeof(Color))
            {
              setting = new ColorUiSetting
                          {
                            Value = (Color)value
                          };
            }
            else if (property.PropertyType == typeof(Font))
            {
              setting = new FontUiSetting
                          {
                            Value = (Font)value
                          };
            }
            else
            {
              throw new ArgumentException(string.Format("Type '{0}' is not supported for automatic binding.", property.PropertyType.FullName));
            }
            break;
          default:
            throw new ArgumentException(string.Format("Type '{0}' is not supported for automatic binding.", property.PropertyType.FullName));
        }

        // Name links the setting back to its property in Apply. Text is the caption and falls back
        // to the property name when the hint has no display text.
        setting.Name = property.Name;
        setting.Text = displayText;

        group.Settings.Add(setting);
      }

      // Hands the finished groups to the host control, which raises SettingChanged on edits.
      this.host.Bind(_groups);
    }

    /// <summary>
    /// Collects only readable, writable properties that have a DesignHintAttribute. SortedList.Add
    /// throws ArgumentException if two of them share an OrderIndex.
    /// </summary>
    private static SortedList<int, PropertyInfo> BuildPropertyList(EffectConfigToken token)
    {
      SortedList<int, PropertyInfo> properties;

      properties = new SortedList<int, PropertyInfo>();

      foreach (PropertyInfo info in token.GetType().GetProperties())
      {
        if (info.CanRead && info.CanWrite)
        {
          DesignHintAttribute attribute;

          attribute = info.GetAttribute<DesignHintAttribute>();

          if (attribute != null)
          {
            properties.Add(attribute.OrderIndex, info);
          }
        }
      }

      return properties;
    }

    /// <summary>
    /// Each edit notifies the effect host through UpdateToken, but values reach the token only when
    /// Apply runs.
    /// </summary>
    private void Host_SettingChanged(object sender, EventArgs e)
    {
      this.UpdateToken();
    }

    #endregion

  }
}
