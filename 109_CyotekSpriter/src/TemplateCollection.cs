/*
 * An ordered, observable list of Template objects, with two lazily built shared defaults: one for
 * CSS output and one for HTML output. Each default is created on first read, filled with a Once
 * template followed by a PerImage template taken from SpriterStrings, and cached in a static
 * field, so later reads return the same instance. Clone builds a new collection with the same
 * element name and cloned items.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Cyotek.Collections;

namespace Cyotek.Spriter
{
  public class TemplateCollection : ObservableCollection<Template>, ICloneable
  {
    #region Static Fields

    private static TemplateCollection _cssDefault;

    private static TemplateCollection _htmlDefault;

    #endregion

    #region Instance Fields

    /// <summary>
    /// Set once by the constructors and defaults to "templates"; in this code it is only carried
    /// over by Clone.
    /// </summary>
    private readonly string _elementName;

    #endregion

    #region Constructors

    public TemplateCollection()
      : this("templates")
    {
    }

    protected TemplateCollection(string elementName)
    {
      _elementName = elementName;
    }

    #endregion

    #region Static Properties

    public static TemplateCollection CssDefault
    {
      get
      {
        TemplateCollection result;

        result = _cssDefault;

        // Only the first read builds the collection. The cached instance is shared, so edits made
        // through it are seen by every later caller.
        if (result == null)
        {
          result = new CssTemplateCollection();

          result.Add(new Template
                     {
                       Text = SpriterStrings.CssCommentTemplate,
                       RepeatMode = TemplateRepeatMode.Once
                     });
          result.Add(new Template
                     {
                       Text = SpriterStrings.CssRepeatingSpriteTemplate,
                       RepeatMode = TemplateRepeatMode.PerImage
                     });

          _cssDefault = result;
        }

        return result;
      }
    }

    public static TemplateCollection HtmlDefault
    {
      get
      {
        TemplateCollection result;

        result = _htmlDefault;

        if (result == null)
        {
          result = new HtmlTemplateCollection();

          result.Add(new Template
                     {
                       Text = SpriterStrings.HtmlBodyTemplate,
                       RepeatMode = TemplateRepeatMode.Once
                     });
          result.Add(new Template
                     {
                       Text = SpriterStrings.HtmlThumbnailTemplate,
                       RepeatMode = TemplateRepeatMode.PerImage
                     });

          _htmlDefault = result;
        }

        return result;
      }
    }

    #endregion

    #region Instance Methods

    /// <summary>
    /// Deep copy: each Template is cloned, so editing items in the copy leaves the source,
    /// including a shared default, untouched.
    /// </summary>
    public TemplateCollection Clone()
    {
      TemplateCollection result;

      result = new TemplateCollection(_elementName);

      foreach (Template item in this)
      {
        result.Add(item.Clone());
      }

      return result;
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
