/*
 * Edits a string-array property as multi-line text, one entry per line. Assigning Property sets
 * the enabled state from the dependency, then loads a non-null array into Lines while
 * _updatingText is raised, so that load is not echoed back. Every later text change splits the
 * text into lines, drops blanks and duplicates, and stores the result as the new value. Attach
 * records the host and makes the box about ten text lines tall.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.ApplicationServices.PropertySystem;

namespace Cyotek.ApplicationServices.PropertySystem.Editors
{
  [ToolboxItem(false)]
  public class StringArrayPropertyEditor : TextBox, IPropertyEditor
  {
    #region Fields

    private IPropertyEditorHost _host;

    private IProperty _property;

    /// <summary>
    /// Splitting on both characters turns CRLF into two breaks. The empty piece between them is
    /// discarded by RemoveEmptyEntries.
    /// </summary>
    private readonly char[] _newLineChars = new[]
    {
      '\r',
      '\n'
    };

    /// <summary>
    /// True only while the Property setter fills Lines, so OnTextChanged skips the write-back.
    /// </summary>
    private bool _updatingText;

    #endregion Fields

    public StringArrayPropertyEditor()
    {
      this.Multiline = true;
      this.ScrollBars = ScrollBars.Both;
      this.AcceptsReturn = true;
    }

    #region Instance Properties

    public virtual IProperty Property
    {
      get { return _property; }
      set
      {
        _property = value;

        this.OnDependencyChanged();

        if (value.Value != null)
        {
          _updatingText = true;
          this.Lines = (string[])value.Value;
          _updatingText = false;
        }
      }
    }

    #endregion Instance Properties

    #region Interface IPropertyEditor

    AutoSizeStrategy IPropertyEditor.AutoSize
    {
      get { return AutoSizeStrategy.FillWidth; }
    }

    PropertyEditorFlags IPropertyEditor.Flags
    {
      get { return PropertyEditorFlags.None; }
    }

    bool IPropertyEditor.IsValid
    {
      get { return this.IsValid(); }
    }

    #endregion Interface IPropertyEditor
    #region Protected Instance Properties

    protected IPropertyEditorHost Host
    {
      get { return _host; }
      set { _host = value; }
    }

    #endregion Protected Instance Properties
    #region Interface IPropertyEditor

    void IPropertyEditor.Attach(IPropertyEditorHost host)
    {
      _host = host;
      // Height is ten measured text lines plus 6 pixels; for example, a 15-pixel line gives 156.
      this.Height = TextRenderer.MeasureText("ABC", this.Font).Height * 10 + 6;
    }

    void IPropertyEditor.DependencyChanged()
    {
      this.OnDependencyChanged();
    }
    #endregion Interface IPropertyEditor

    #region Protected Instance Methods

    protected virtual bool IsValid()
    {
      return true;
    }

    protected virtual void OnDependencyChanged()
    {
      if (_property.DependsOn != null)
      {
        bool enabled = true;
        BooleanProperty dependency = _property.DependsOn as BooleanProperty;

        if (dependency != null)
        {
          enabled = dependency.Value;
        }

        this.Enabled = enabled;
      }
      else
      {
        this.Enabled = true;
      }
    }

    protected override void OnTextChanged(EventArgs e)
    {
      base.OnTextChanged(e);

      if (!_updatingText)
      {
        // The set removes duplicates, so text of a, b, a stores two entries. The array then takes
        // the set's enumeration order, which HashSet does not define.
        HashSet<string> set = new HashSet<string>(this.Text.Split(_newLineChars, StringSplitOptions.RemoveEmptyEntries));
        string[] lines = new string[set.Count];

        set.CopyTo(lines);

        _property.Value = lines;
      }
    }

    #endregion Protected Instance Methods
  }
}
