/*
 * Holds one output template: a text body plus a RepeatMode value such as Once or PerImage. Both
 * settable properties hand the field, new value and property name to the inherited
 * UpdateAssignment, and Clone yields an independent copy.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Cyotek.Core;

namespace Cyotek.Spriter
{
  public class Template : PropertyNotificationObject, ICloneable
  {
    #region Instance Fields

    private TemplateRepeatMode _repeatMode;

    private string _text;

    #endregion

    #region Instance Properties

    [Category("Template")]
    public TemplateRepeatMode RepeatMode
    {
      get
      {
        return _repeatMode;
      }
      set
      {
        UpdateAssignment(ref _repeatMode, value, nameof(RepeatMode));
      }
    }

    [Category("Template")]
    public string Text
    {
      get
      {
        return _text;
      }
      set
      {
        UpdateAssignment(ref _text, value, nameof(Text));
      }
    }

    #endregion

    #region Instance Methods

    /// <summary>
    /// Copies both values into a new Template, and strings are immutable, so the copy shares no
    /// mutable state. It is virtual so derived types can return their own type.
    /// </summary>
    public virtual Template Clone()
    {
      return new Template
             {
               Text = Text,
               RepeatMode = RepeatMode
             };
    }

    /// <summary>
    /// A null or empty Text falls back to the base representation.
    /// </summary>
    public override string ToString()
    {
      return !string.IsNullOrEmpty(Text) ? Text : base.ToString();
    }

    #endregion

    #region Interface Implementations

    #region ICloneable

    object ICloneable.Clone()
    {
      return Clone();
    }

    #endregion

    #endregion
  }
}
