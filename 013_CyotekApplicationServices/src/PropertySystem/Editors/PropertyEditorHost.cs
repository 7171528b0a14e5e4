/*
 * Builds a WinForms panel of editor controls for a property category and stacks them vertically.
 * Bind clears the old children and creates an editor control for each property from its
 * EditorType. It wraps each non-empty property group in a GroupBox and records every control, with
 * its labels and indent level, in per-container layout state. LayoutProperties walks that state:
 * it places above, left and right labels around each editor, aligns lone left labels to the widest
 * measured one, recurses into group boxes and sizes each container to fit its content. Editors
 * report validation through IPropertyEditorHost, and value changes on properties with dependents
 * notify the dependent editors.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Cyotek.ApplicationServices.Windows.Forms;
using Cyotek.ApplicationServices.Windows.Forms.Properties;
using Cyotek.Windows.Forms;
using GroupBox = Cyotek.Windows.Forms.GroupBox;

namespace Cyotek.ApplicationServices.PropertySystem.Editors
{
  [ToolboxItem(false)]
  public class PropertyEditorHost : Panel, IPropertyEditorHost
  {
    #region Fields

    /// <summary>
    /// Maps each container control (the host itself and any group box used as a parent) to its
    /// layout state; Clear empties it, and layout is skipped while it is empty.
    /// </summary>
    private readonly IDictionary<Control, ContainerLayoutState> _containers;

    private int _indentOffset;

    private int _innerMargin;

    private ToolTip _toolTip;

    private const string _editorPropertyValueSeperator = "$(editor)";

    private int _horizontalLabelOffset;

    /// <summary>
    /// Created only when SetValidationError first receives non-empty text; disposed along with the
    /// host.
    /// </summary>
    private ToolTip _validationToolTips;

    private int _verticalLabelOffset;

    #endregion

    #region Constructors

    /// <summary>
    /// IndentOffset and InnerMargin are set through their properties, which call LayoutProperties;
    /// that is a no-op here because no container is registered yet.
    /// </summary>
    public PropertyEditorHost()
    {
      _containers = new Dictionary<Control, ContainerLayoutState>();
      IndentOffset = 20;
      InnerMargin = 2;
      HorizontalLabelOffset = 3;
      VerticalLabelOffset = 2;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Unlike IndentOffset, changing this does not trigger a layout; the new value applies at the
    /// next layout pass.
    /// </summary>
    [DefaultValue(3)]
    public int HorizontalLabelOffset
    {
      get { return _horizontalLabelOffset; }
      set { _horizontalLabelOffset = value; }
    }

    /// <summary>
    /// Pixels added per indent level, so with the default of 20 a property at level 2 starts 40
    /// pixels in.
    /// </summary>
    [DefaultValue(20)]
    public virtual int IndentOffset
    {
      get { return _indentOffset; }
      set
      {
        if (_indentOffset != value)
        {
          _indentOffset = value;
          LayoutProperties();
        }
      }
    }

    /// <summary>
    /// Extra vertical gap added below every laid-out control.
    /// </summary>
    [DefaultValue(2)]
    public virtual int InnerMargin
    {
      get { return _innerMargin; }
      set
      {
        if (_innerMargin != value)
        {
          _innerMargin = value;
          LayoutProperties();
        }
      }
    }

    /// <summary>
    /// When set before Bind, each editor whose property has a description gets that description as
    /// its tooltip.
    /// </summary>
    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ToolTip ToolTip
    {
      get { return _toolTip; }
      set { _toolTip = value; }
    }

    [DefaultValue(2)]
    public int VerticalLabelOffset
    {
      get { return _verticalLabelOffset; }
      set { _verticalLabelOffset = value; }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Clear runs first, disposing previous controls, and the host is registered as the root
    /// container before any property is bound so BindProperty finds it.
    /// </summary>
    public void Bind(IPropertyCategory category)
    {
      ContainerLayoutState container;

      Clear();

      container = new ContainerLayoutState();

      _containers.Add(this, container);

      foreach (IProperty property in category.Properties)
      {
        BindProperty(this, property);
      }

      foreach (IPropertyGroup propertyGroup in category.PropertyGroups)
      {
        // Groups with no properties are skipped, so no empty group box is created.
        if (propertyGroup.Properties.Count > 0)
        {
          BindGroup(propertyGroup);
        }
      }

      // A MaxLabelWidth of -1 marks each container's widest label as unmeasured, forcing
      // LayoutProperties to measure it again.
      _containers.Do(c => c.Value.MaxLabelWidth = -1);

      LayoutProperties();
    }

    /// <summary>
    /// Restores the editor's tooltip to the property description rather than removing it.
    /// </summary>
    protected virtual void ClearValidationError(IProperty property)
    {
      Control ctl = GetPropertyEditor(property) as Control;

      if (ctl != null)
      {
        SetValidationError(ctl, property.Description);
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        Clear();

        if (_validationToolTips != null)
        {
          _validationToolTips.Dispose();
          _validationToolTips = null;
        }
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Searches the host and its group boxes depth-first; returns null when the property has no
    /// bound editor.
    /// </summary>
    protected virtual IPropertyEditor GetPropertyEditor(IProperty property)
    {
      return InternalGetPropertyEditor(this, property);
    }

    /// <summary>
    /// After layout, if the host is taller than its parent's client area and at least as wide, it
    /// is narrowed to the client width; e.g. a 300-wide host in a 280-wide client area becomes 280.
    /// </summary>
    protected void LayoutProperties()
    {
      if (_containers.Count > 0)
      {
        LayoutProperties(this);

        if (Parent != null)
        {
          Size clientSize;

          clientSize = Parent.ClientSize;

          if (Height > clientSize.Height && Width >= clientSize.Width)
          {
            Width = clientSize.Width;
          }
        }
      }
    }

    /// <summary>
    /// The container must already be registered in _containers, or the dictionary lookup throws.
    /// </summary>
    protected virtual void LayoutProperties(Control container)
    {
      ContainerLayoutState layoutContainer;

      layoutContainer = _containers[container];

      // Measured lazily; only editors that are not self-labelled, have exactly one label, sit at
      // indent 0 and use the Left layout count. The width is 0 when none qualify.
      if (layoutContainer.MaxLabelWidth < 0)
      {
        IList<IProperty> widestProperties;

        widestProperties = (from c in layoutContainer.Editors
          let editor = c.Key as IPropertyEditor
          where editor != null && !editor.Flags.HasFlag(PropertyEditorFlags.IsSelfLabelled) && c.Value.HintLabels.Count == 1 && c.Value.IndentLevel == 0 && editor.Property.TextLayout == PropertyTextLayoutHint.Left
          select editor.Property).ToList();

        layoutContainer.MaxLabelWidth = widestProperties.Count > 0 ? widestProperties.Max(p => TextRenderer.MeasureText(p.Text, Font, Size.Empty, TextFormatFlags.HidePrefix | TextFormatFlags.NoPadding).Width) : 0;
      }

      Rectangle clientRectangle;

      clientRectangle = container.DisplayRectangle;

      int currentY;

      currentY = clientRectangle.Top + container.Padding.Top;

      foreach (KeyValuePair<Control, EditorLayout> keyValue in layoutContainer.Editors)
      {
        Control control;
        EditorLayout layout;
        int indent;
        int currentX;

        clientRectangle = container.DisplayRectangle;

        layout = keyValue.Value;

        indent = IndentOffset * layout.IndentLevel;

        currentX = clientRectangle.Left + container.Padding.Left + indent;

        control = keyValue.Key;

        IPropertyEditor editor;

        editor = control as IPropertyEditor;

        if (editor != null)
        {
          Label label;

          // An Above label sits 2 pixels left of the editor column and pushes the editor down by
          // its height plus VerticalLabelOffset.
          label = layout.FindHintLabel(PropertyTextLayoutHint.Above);

          if (label != null)
          {
            label.Location = new Point(currentX - 2, currentY);

            currentY = currentY + label.Height + VerticalLabelOffset;
          }

          label = layout.FindHintLabel(PropertyTextLayoutHint.Left);

          if (label != null)
          {
            label.PerformAutoLayout(control, currentX);

            // A lone left label shares the container's label column; e.g. MaxLabelWidth 80, label
            // width 50 and offset 3 move the editor 83 pixels right. Labels that have a partner
            // (Full layout) use only their own width.
            if (layout.HintLabels.Count == 1)
            {
              currentX = currentX + (Math.Max(layoutContainer.MaxLabelWidth, label.Width) + HorizontalLabelOffset);
            }
            else
            {
              currentX = currentX + (label.Width + HorizontalLabelOffset);
            }
          }

          AutoSizeStrategy autoSizeStrategy;

          // The property's own strategy wins unless it is the enum default, in which case the
          // editor's AutoSize is used.
          autoSizeStrategy = editor.Property.CustomAutoSizeStrategy;

          if (autoSizeStrategy == default(AutoSizeStrategy))
          {
            autoSizeStrategy = editor.AutoSize;
          }

          control.Location = new Point(currentX, currentY);

          control.PerformAutoLayout(autoSizeStrategy);

          currentX = control.Right + HorizontalLabelOffset;

          label = layout.FindHintLabel(PropertyTextLayoutHint.Right);

          if (label != null)
          {
            label.PerformAutoLayout(control, currentX);

            currentX = label.Right + HorizontalLabelOffset;
          }

          if (layout.IconLabel != null)
          {
            layout.IconLabel.PerformAutoLayout(control, currentX);
          }
        }
        else
        {
          // Only group boxes tagged with a property group are positioned and stretched. The
          // recursive layout sets the group box height before the Y advance below reads it.
          if (control is GroupBox)
          {
            if (control.Tag is IPropertyGroup)
            {
              control.Location = new Point(currentX, currentY);

              control.PerformAutoLayout(EdgeSnapOptions.Left | EdgeSnapOptions.Right);

              LayoutProperties(control);
            }
          }
        }

        // Margin.Bottom counts here, so group boxes get the 6-pixel bottom margin set in
        // BindGroup.
        currentY = currentY + (control.Height + control.Margin.Bottom + InnerMargin);
      }

      // Each container ends up 12 pixels taller than the bottom of its last control; for the host
      // this sets the panel's own height.
      container.Height = currentY + 12;
    }

    /// <summary>
    /// A new font changes text widths, so cached label widths are invalidated before relayout.
    /// </summary>
    protected override void OnFontChanged(EventArgs e)
    {
      base.OnFontChanged(e);

      _containers.Do(c => c.Value.MaxLabelWidth = -1);

      LayoutProperties();
    }

    protected override void OnResize(EventArgs eventargs)
    {
      base.OnResize(eventargs);

      LayoutProperties();
    }

    /// <summary>
    /// Shows the error as the editor's tooltip and tints text boxes and combo boxes light coral;
    /// does nothing when the property has no bound editor.
    /// </summary>
    protected virtual void SetValidationError(IProperty property, string errorText)
    {
      Control ctl = GetPropertyEditor(property) as Control;

      if (ctl != null)
      {
        SetValidationError(ctl, errorText);
        SetErrorColor(ctl, Color.LightCoral);
      }
    }

    /// <summary>
    /// The Tag holds the layout hint so EditorLayout.FindHintLabel can find the label later; the
    /// label is added to the parent immediately.
    /// </summary>
    private Label CreateLabel(Control parent, string text, PropertyTextLayoutHint layout)
    {
      Label label;

      label = new Label();
      label.AutoSize = true;
      label.AutoEllipsis = true;
      label.Text = text;
      label.Margin = Padding.Empty;
      label.Padding = Padding.Empty;
      label.Tag = layout;

      parent.Controls.Add(label);

      return label;
    }

    /// <summary>
    /// The editor type must derive from Control; otherwise, or when it is null, a warning is shown
    /// and the property is skipped. The cast and CreateInstance also require it to implement
    /// IPropertyEditor and have a parameterless constructor.
    /// </summary>
    private void BindProperty(Control parent, IProperty property)
    {
      Type type;

      type = property.EditorType;

      if (type != null)
      {
        if (typeof(Control).IsAssignableFrom(type))
        {
          IPropertyEditor editor;
          Control editorControl;

          ContainerLayoutState container;

          // Group boxes are registered as containers the first time one of their properties is
          // bound.
          if (!_containers.TryGetValue(parent, out container))
          {
            container = new ContainerLayoutState();

            _containers.Add(parent, container);
          }

          editor = (IPropertyEditor)Activator.CreateInstance(type);

          editorControl = (Control)editor;

          editor.Property = property;

          if (ToolTip != null)
          {
            if (!string.IsNullOrEmpty(property.Description))
            {
              ToolTip.SetToolTip(editorControl, property.Description);
            }
          }

          EditorLayout layout;

          layout = new EditorLayout
                                {
                                  IndentLevel = property.GetIndentLevel()
                                };

          container.Editors.Add(editorControl, layout);

          if (!string.IsNullOrEmpty(property.HintText))
          {
            Label hintLabel;
            Image image;

            // The hint text is not drawn; it becomes the tooltip of an icon label sized to the
            // image, placed after the editor by layout.
            image = Resources.ImageResource6;

            hintLabel = new Label
                            {
                              Image = image,
                              ImageAlign = ContentAlignment.MiddleCenter,
                              AutoSize = false,
                              Size = image.Size
                            };

            parent.Controls.Add(hintLabel);

            layout.IconLabel = hintLabel;

            SetValidationError(hintLabel, property.HintText);
          }

          if (!editor.Flags.HasFlag(PropertyEditorFlags.IsSelfLabelled))
          {
            string text;
            string left;
            string above;
            string right;

            text = property.Text;
            right = left = above = null;

            switch (property.TextLayout)
            {
              case PropertyTextLayoutHint.Full:

                int i;

                // Full layout splits the text around the case-insensitive marker. For "Retry
                // $(editor) times" i is 6, so left is "Retry" (the character before the marker is
                // dropped) and right is "times". Text starting with the marker yields only a right
                // label, and text without it becomes an Above label.
                i = text.IndexOf("$(editor)", StringComparison.OrdinalIgnoreCase);

                if (i > 0)
                {
                  left = text.Substring(0, i - 1).Trim();
                  right = text.Substring(i + "$(editor)".Length).Trim();
                }
                else if (i == 0)
                {
                  right = text.Substring("$(editor)".Length).Trim();
                }
                else
                {
                  above = text;
                }
                break;

              case PropertyTextLayoutHint.Above:
                above = text;
                break;

              case PropertyTextLayoutHint.Left:
                left = text;
                break;

              case PropertyTextLayoutHint.Right:
                right = text;
                break;
            }

            if (!string.IsNullOrEmpty(above))
            {
              Label label;

              label = CreateLabel(parent, text, PropertyTextLayoutHint.Above);

              layout.HintLabels.Add(label);
            }

            if (!string.IsNullOrEmpty(left))
            {
              Label label;

              label = CreateLabel(parent, left, PropertyTextLayoutHint.Left);

              layout.HintLabels.Add(label);
            }

            parent.Controls.Add(editorControl);

            if (!string.IsNullOrEmpty(right))
            {
              Label label;

              label = CreateLabel(parent, right, PropertyTextLayoutHint.Right);

              layout.HintLabels.Add(label);
            }
          }
          else
          {
            parent.Controls.Add(editorControl);
          }

          // Attaching passes the host so the editor can report validation through
          // IPropertyEditorHost.
          editor.Attach(this);

          // The description starts out as the editor's validation tooltip; ClearValidationError
          // later restores this same text.
          if (!string.IsNullOrEmpty(property.Description))
          {
            SetValidationError(editorControl, property.Description);
          }

          // Only properties with dependents are wired up, so PropertyValueChanged fires just for
          // values that others depend on.
          if (property.HasDependents())
          {
            property.ValueChanged += PropertyValueChanged;
          }
        }
        else
        {
          MessageWindow.Show(string.Format(Strings.PropertyNotControl, property.Name, type.FullName), MessageBoxIcon.Warning);
        }
      }
      else
      {
        MessageWindow.Show(string.Format(Strings.Binding_Uuknown, property.Name), MessageBoxIcon.Warning);
      }
    }

    /// <summary>
    /// The group box is registered in the host's state with a default layout, then its properties
    /// are bound with the group box as parent, giving it its own container state. Borders are
    /// dropped when the group has no text.
    /// </summary>
    private void BindGroup(IPropertyGroup propertyItem)
    {
      ContainerLayoutState controlItem;

      controlItem = _containers[this];

      GroupBox groupBox = new GroupBox
                          {
                            Text = propertyItem.Text,
                            Borders = string.IsNullOrEmpty(propertyItem.Text) ? default(Border3DSide) : Border3DSide.All
                          };

      groupBox.Width = ClientSize.Width;
      groupBox.Margin = new Padding(0, 0, 0, 6);

      groupBox.Tag = propertyItem;
      groupBox.Image = propertyItem.LargeImage;
      controlItem.Editors.Add(groupBox, new EditorLayout());

      foreach (IProperty property in propertyItem.Properties)
      {
        BindProperty(groupBox, property);
      }

      Controls.Add(groupBox);
    }

    /// <summary>
    /// Calls DependencyChanged on each dependent's editor; dependents with no bound editor are
    /// skipped.
    /// </summary>
    private void PropertyValueChanged(object sender, EventArgs eventArgs)
    {
      foreach (IProperty dependent in ((IProperty)sender).GetDependents())
      {
        IPropertyEditor editor;

        editor = GetPropertyEditor(dependent);

        if (editor == null)
        {
          continue;
        }

        editor.DependencyChanged();
      }
    }

    /// <summary>
    /// Only the host's direct children are walked; index 0 is taken each pass because Remove shifts
    /// the remaining controls down.
    /// </summary>
    private void Clear()
    {
      _containers.Clear();

      if (_validationToolTips != null)
      {
        _validationToolTips.RemoveAll();
      }

      while (Controls.Count > 0)
      {
        Control ctl;

        ctl = Controls[0];

        IPropertyEditor editor = ctl as IPropertyEditor;

        if (editor != null)
        {
          editor.Property.ValueChanged -= PropertyValueChanged;
        }

        Controls.Remove(ctl);

        ctl.Dispose();
      }
    }

    /// <summary>
    /// Editors are matched by reference to the property, and group boxes are searched recursively;
    /// the first match ends the search.
    /// </summary>
    private IPropertyEditor InternalGetPropertyEditor(Control control, IProperty property)
    {
      IPropertyEditor result;

      result = null;

      foreach (Control ctl in control.Controls)
      {
        IPropertyEditor editor = ctl as IPropertyEditor;

        // return the editor for the target
        if (editor != null && editor.Property == property)
        {
          result = editor;
          break;
        }

        if (ctl is GroupBox)
        {
          if (ctl.Tag is IPropertyGroup)
          {
            result = InternalGetPropertyEditor(ctl, property);
            if (result != null)
            {
              break;
            }
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Only text boxes and combo boxes are recoloured; other editors keep their colour.
    /// </summary>
    private void SetErrorColor(Control control, Color backColor)
    {
      TextBoxBase tx;

      tx = control as TextBoxBase;

      if (tx != null || control is ComboBox)
      {
        control.BackColor = backColor;
      }
    }

    /// <summary>
    /// Empty text never creates the tooltip component; once it exists, empty text is passed through
    /// and replaces the previous tooltip.
    /// </summary>
    private void SetValidationError(Control control, string errorText)
    {
      if (_validationToolTips == null && !string.IsNullOrEmpty(errorText))
      {
        _validationToolTips = new ToolTip();
      }

      if (_validationToolTips != null)
      {
        _validationToolTips.SetToolTip(control, errorText);
      }
    }

    /// <summary>
    /// Interface calls route to the protected virtual overloads, so subclasses can override
    /// validation display.
    /// </summary>
    void IPropertyEditorHost.ClearValidationError(IProperty property)
    {
      ClearValidationError(property);
    }

    void IPropertyEditorHost.SetValidationError(IProperty property, string errorText)
    {
      SetValidationError(property, errorText);
    }

    #endregion

    /// <summary>
    /// Holds one container's controls with their layouts, plus the cached widest left-label width,
    /// where -1 means not yet measured.
    /// </summary>
    private class ContainerLayoutState
    {
      #region Fields

      private readonly IDictionary<Control, EditorLayout> _controls;

      private int _widestProperty;

      #endregion

      #region Constructors

      public ContainerLayoutState()
      {
        _controls = new Dictionary<Control, EditorLayout>();
      }

      #endregion

      #region Properties

      public IDictionary<Control, EditorLayout> Editors
      {
        get { return _controls; }
      }

      public int MaxLabelWidth
      {
        get { return _widestProperty; }
        set { _widestProperty = value; }
      }
      #endregion

    }

    /// <summary>
    /// Layout data for one control: its text labels, an optional hint icon label and the indent
    /// level used to offset it.
    /// </summary>
    private class EditorLayout
    {
      #region Fields

      private readonly List<Label> _labels;
      private Label _hintLabel;
      private int _indentLevel;

      #endregion

      #region Constructors

      public EditorLayout()
      {
        _labels = new List<Label>();
      }

      #endregion

      #region Properties

      /// <summary>
      /// Gets or sets the hint label associated with this property.
      /// </summary>
      /// <value>
      /// A <see cref="Label"/> that the hint is associated with, or <see langword="null"/> if no label has been assigned.
      /// </value>
      public Label IconLabel
      {
        get { return _hintLabel; }
        set { _hintLabel = value; }
      }

      /// <summary>
      /// Gets or sets the indention level used for alignment when displaying controls.
      /// </summary>
      /// <value>
      /// An <see cref="int"/> that represents the indent level. The default value is 0;
      /// </value>
      public int IndentLevel
      {
        get { return _indentLevel; }
        set { _indentLevel = value; }
      }

      /// <summary>
      /// Gets all the labels associated with this property.
      /// </summary>
      /// <value>
      /// A list of <see cref="Label"/> controls.
      /// </value>
      public List<Label> HintLabels
      {
        get { return _labels; }
      }

      #endregion

      #region Methods

      /// <summary>
      /// Finds the label used for the specified layout.
      /// </summary>
      /// <param name="layout">The layout for which to find the label.</param>
      /// <returns>A <see cref="Label"/>, or <c>null</c> if no label uses the layout.</returns>
      public Label FindHintLabel(PropertyTextLayoutHint layout)
      {
        Label result;

        result = null;

        foreach (Label label in _labels)
        {
          PropertyTextLayoutHint tag;

          object t;

          t = label.Tag;

          // Labels whose Tag is not a layout hint are ignored, and the first label with a matching
          // hint wins.
          if (t is PropertyTextLayoutHint)
          {
            tag = (PropertyTextLayoutHint)t;

            if (tag == layout)
            {
              result = label;
              break;
            }
          }
        }

        return result;
      }

      #endregion
    }
  }
}
