/*
 * Shows a tree of property categories with one editor per category, loading values through a load
 * delegate and saving edited values through a save delegate. When the dialog is shown, every
 * subcategory under Options is registered recursively and the stored or first category is
 * selected. SelectCategory builds each editor on first use, loads that category's values before
 * binding, caches the editor and shows only that one. OK and Apply walk the whole tree and save
 * each writable dirty property. Properties flagged HideEditor are skipped on both load and save.
 */
using System;
using System.Collections.Generic;
using Cyotek.ApplicationServices.PropertySystem.Editors;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  public partial class OptionsDialog : ApplicationDialog
  {
    #region Fields

    /// <summary>
    /// Filled only by AddCategoryNodes when the dialog is shown, keyed by category Id; a duplicate
    /// Id makes Dictionary.Add throw.
    /// </summary>
    private readonly IDictionary<Guid, IPropertyCategory> _categories;

    /// <summary>
    /// Keyed by the Id of the category actually edited, which can be a first subcategory rather
    /// than the one selected; entries are disposed in Dispose.
    /// </summary>
    private readonly IDictionary<Guid, Control> _categoryEditors;

    private IPropertyCategory _activeCategory;

    private Action _applyNotificationAction;

    private LoadPropertyValueDelegate _loadAction;

    private IPropertyCategory _options;

    private SavePropertyValueDelegate _saveAction;

    /// <summary>
    /// Guid.Empty means no choice, so OnShown falls back to the first subcategory.
    /// </summary>
    private Guid _selectedCategory;

    private bool _showOptionsPanel;

    private IContainer components;

    private Button pbtnOk;

    private Button pbtnCancel;

    private Button pbtnApply;

    private ToolTip _tooltip;

    #endregion

    #region Constructors

    /// <summary>
    /// Leaves Options and the delegates null; they can be assigned through the properties before
    /// the dialog is shown.
    /// </summary>
    protected OptionsDialog()
    {
      InitializeComponent();

      _categories = new Dictionary<Guid, IPropertyCategory>();
      _categoryEditors = new Dictionary<Guid, Control>();

      _showOptionsPanel = true;
    }

    protected OptionsDialog(IApplication application, IPropertyCategory category, LoadPropertyValueDelegate loadPropertyValueDelegate, SavePropertyValueDelegate savePropertyValueDelegate, Action applyNotificationAction)
      : base(application)
    {
      InitializeComponent();

      _saveAction = savePropertyValueDelegate;
      _categoryEditors = new Dictionary<Guid, Control>();
      _options = category;
      _applyNotificationAction = applyNotificationAction;
      _loadAction = loadPropertyValueDelegate;
      _showOptionsPanel = true;
      _categories = new Dictionary<Guid, IPropertyCategory>();
    }

    #endregion

    #region Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Action ApplyNotificationAction
    {
      get { return _applyNotificationAction; }
      set { _applyNotificationAction = value; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public LoadPropertyValueDelegate LoadAction
    {
      get { return _loadAction; }
      set { _loadAction = value; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IPropertyCategory Options
    {
      get { return _options; }
      set { _options = value; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public SavePropertyValueDelegate SaveAction
    {
      get { return _saveAction; }
      set { _saveAction = value; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Guid SelectedCategory
    {
      get { return _selectedCategory; }
      set
      {
        // Before the dialog is shown no categories are registered, so the lookup in SelectCategory
        // finds nothing and the stored id is selected later by OnShown.
        if (!_selectedCategory.Equals(value))
        {
          _selectedCategory = value;

          SelectCategory(value);
        }
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool ShowOptionsPanel
    {
      get { return _showOptionsPanel; }
      set { _showOptionsPanel = value; }
    }

    protected IPropertyCategory ActiveCategory
    {
      get { return _activeCategory; }
      set { _activeCategory = value; }
    }

    #endregion

    #region Methods

    protected virtual void ApplyChanges()
    {
      // Without a save delegate nothing is saved and no notification is raised.
      if (_saveAction != null)
      {
        bool changed;

        BeginAction();

        changed = ApplyChanges(_options);

        EndAction();

        // The notification runs once per apply, and only when at least one property was written.
        if (changed && _applyNotificationAction != null)
        {
          _applyNotificationAction();
        }
      }
    }

    /// <summary>
    /// Returns true if any property in this category or any descendant was saved; clearing IsDirty
    /// stops a later Apply from saving the same value again.
    /// </summary>
    protected bool ApplyChanges(IPropertyCategory category)
    {
      List<IProperty> properties;
      int index;
      IProperty property;
      bool result;

      result = false;
      properties = GetProperties(category);

      for (index = 0; index < properties.Count; index++)
      {
        property = properties[index];

        if (!property.IsReadOnly && property.IsDirty)
        {
          _saveAction(property);

          property.IsDirty = false;

          result = true;
        }
      }

      foreach (IPropertyCategory child in category.SubCategories)
      {
        // Each child is visited even after a change was found, so every subtree is saved.
        if (ApplyChanges(child))
        {
          result = true;
        }
      }

      return result;
    }

    protected Control CreateCategoryEditor(IPropertyCategory category)
    {
      PropertyEditorHost host;

      AddCategoryUiElement(category);

      // Starts hidden and takes the host's client width so the left and right anchors stretch it;
      // SelectCategory decides when it becomes visible.
      host = new PropertyEditorHost
      {
        Visible = false,
        Tag = category,
        Width = GetCategoryEditorHost(category).ClientSize.Width,
        Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
        ToolTip = _tooltip
      };
      host.Bind(category);

      return host;
    }

    protected virtual void HostCategoryEditor(IPropertyCategory category, Control control)
    {
      GetCategoryEditorHost(category).Controls.Add(control);
    }

    protected virtual void OnCategorySelected(IPropertyCategory category)
    {
    }

    protected override void OnFormInitialized(EventArgs e)
    {
      int top;
      const int spacing = 6;
      Size size;
      int right;

      base.OnFormInitialized(e);

      // With the designer sizes (784x461 client, 75x23 buttons, spacing 6): right is 772 and top
      // is 426, so Apply sits at 697, Cancel at 616 and OK at 535.
      size = ClientSize;
      right = size.Width - spacing * 2;
      top = size.Height - (pbtnApply.Height + spacing * 2);

      pbtnCancel.Left = right - (pbtnApply.Width + pbtnCancel.Width + spacing);
      pbtnCancel.Top = top;

      pbtnApply.Left = right - pbtnApply.Width;
      pbtnApply.Top = top;

      pbtnOk.Left = right - (pbtnOk.Width + pbtnCancel.Width + pbtnApply.Width + spacing * 2);
      pbtnOk.Top = top;
    }

    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);

      // The root category itself is never registered; only its descendants appear.
      if (_options != null && _options.SubCategories.Count != 0)
      {
        AddCategoryNodes(_options.SubCategories);

        if (_selectedCategory == Guid.Empty)
        {
          _selectedCategory = _options.SubCategories[0].Id;
        }

        SelectCategory(_selectedCategory);
      }
    }

    protected void SelectCategory(Guid id)
    {
      IPropertyCategory category;

      _categories.TryGetValue(id, out category);

      // ActiveCategory keeps the looked-up category even when a subcategory's editor is shown in
      // its place below.
      if (_activeCategory != category)
      {
        _activeCategory = category;

        OnCategorySelected(category);

        if (category.Properties.Count == 0)
        {
          // A category with no properties and no groups acts as a heading, so its first
          // subcategory's editor is shown instead.
          if (category.PropertyGroups.Count == 0 && category.SubCategories.Count != 0)
          {
            category = category.SubCategories[0];
          }
        }

        if (!_categoryEditors.TryGetValue(category.Id, out Control editor))
        {
          // Values are loaded only when the editor is first built, before Bind, so revisiting a
          // category keeps unsaved edits.
          if (_loadAction != null)
          {
            List<IProperty> properties;
            int index;

            properties = GetProperties(category);

            for (index = 0; index < properties.Count; index++)
            {
              _loadAction(properties[index]);
            }
          }

          editor = CreateCategoryEditor(category);

          HostCategoryEditor(category, editor);

          _categoryEditors.Add(category.Id, editor);
        }

        // Hides every cached editor except the chosen one; null entries are skipped.
        foreach (Control control in _categoryEditors.Values)
        {
          if (control != null)
          {
            if (control != editor)
            {
              control.Hide();
            }
            else
            {
              control.Show();
            }
          }
        }
      }
    }

    /// <summary>
    /// Registers depth first, each parent before its children.
    /// </summary>
    private void AddCategoryNodes(IEnumerable<IPropertyCategory> collection)
    {
      foreach (IPropertyCategory category in collection)
      {
        _categories.Add(category.Id, category);

        AddCategoryUiElement(category);

        AddCategoryNodes(category.SubCategories);
      }
    }

    private List<IProperty> GetProperties(IPropertyCategory category)
    {
      List<IProperty> result;

      result = new List<IProperty>();
      result.AddRange(GetProperties(category.Properties));

      foreach (IPropertyGroup group in category.PropertyGroups)
      {
        result.AddRange(GetProperties(group.Properties));
      }

      return result;
    }

    /// <summary>
    /// Yields lazily; properties flagged HideEditor are neither loaded nor saved.
    /// </summary>
    private IEnumerable<IProperty> GetProperties(IPropertyCollection categoryProperties)
    {
      IProperty property;
      int propertyIndex;

      propertyIndex = 0;
      while (propertyIndex < categoryProperties.Count)
      {
        property = categoryProperties[propertyIndex];

        if ((property.Flags & PropertyFlags.HideEditor) == 0)
        {
          yield return property;
        }

        propertyIndex++;
      }
    }

    /// <summary>
    /// OK and Apply share this handler and both save first; DialogResult.None keeps the dialog open
    /// after Apply.
    /// </summary>
    private void OnButtonsClick(object sender, EventArgs e)
    {
      ApplyChanges();

      DialogResult = sender == pbtnOk
        ? DialogResult.OK : DialogResult.None;
    }

    private void OnHelpButtonClicked(object sender, CancelEventArgs e)
    {
      CancelEventArgs args;
      IHelpLink activeOption;

      args = e;
      // Cancelling suppresses the form's default help behaviour so help for the active category is
      // shown instead.
      args.Cancel = true;

      activeOption = _activeCategory;
      if (activeOption != null)
      {
        Application.ShowHelp(activeOption);
      }
    }

    #endregion

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }

        // Editors are disposed here explicitly; null and already disposed entries are skipped.
        foreach (Control editor in _categoryEditors.Values.Where(e => e != null && !e.IsDisposed))
        {
          editor.Dispose();
        }
      }

      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Button and form text come from string resources; Cancel has no click handler and only sets
    /// DialogResult.Cancel, so no changes are saved.
    /// </summary>
    private void InitializeComponent()
    {
      components = new Container();

      pbtnOk = new Button();
      pbtnApply = new Button();
      pbtnCancel = new Button();
      _tooltip = new ToolTip(components);
      SuspendLayout();

      // pbtnOk
      pbtnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      pbtnOk.Location = new Point(535, 426);
      pbtnOk.Name = "pbtnOk";
      pbtnOk.Size = new Size(75, 23);
      pbtnOk.TabIndex = 1000;
      pbtnOk.Text = StringResourceLoader.LookupString(10313);
      pbtnOk.UseVisualStyleBackColor = true;

      // pbtnApply
      pbtnApply.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      pbtnApply.Location = new Point(697, 426);
      pbtnApply.Name = "pbtnApply";
      pbtnApply.Size = new Size(75, 23);
      pbtnApply.TabIndex = 1002;
      pbtnApply.Text = StringResourceLoader.LookupString(10648);
      pbtnApply.UseVisualStyleBackColor = true;

      // pbtnCancel
      pbtnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      pbtnCancel.DialogResult = DialogResult.Cancel;
      pbtnCancel.Location = new Point(616, 426);
      pbtnCancel.Name = "pbtnCancel";
      pbtnCancel.Size = new Size(75, 23);
      pbtnCancel.TabIndex = 1001;
      pbtnCancel.Text = StringResourceLoader.LookupString(9979);
      pbtnCancel.UseVisualStyleBackColor = true;

      // OptionsDialog
      AcceptButton = pbtnOk;
      AutoScaleDimensions = new SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      CancelButton = pbtnCancel;
      ClientSize = new Size(784, 461);
      Controls.Add(pbtnOk);
      Controls.Add(pbtnApply);
      Controls.Add(pbtnCancel);
      FormBorderStyle = FormBorderStyle.Sizable;
      HelpButton = true;
      Name = StringResourceLoader.LookupString(9876);
      SizeGripStyle = SizeGripStyle.Show;
      Text = StringResourceLoader.LookupString(10740);

      this.HelpButtonClicked += OnHelpButtonClicked;

      pbtnOk.Click += OnButtonsClick;
      pbtnApply.Click += OnButtonsClick;

      ResumeLayout(false);
    }

    #endregion
  }
}
