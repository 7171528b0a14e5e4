/*
 * Shows a project's templates in an owner-drawn list and keeps that list in step with the project
 * through its added, removed and changed template events. Each list item stores the template's Id
 * as a string key. SelectedTemplate turns that key back into a Guid to look up the template, and
 * GetTemplateItem uses the same key to find the item for a template. Setting Project only hooks
 * the events. ReloadTemplates is what fills the list and raises SelectionChanged.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.Collections;
using Cyotek.ExceptionHandler;
using Cyotek.Slicr.Resources;
using Cyotek.Windows.Forms;

namespace Cyotek.Slicr.ApplicationServices
{
  public partial class TemplateListEditor : UserControl
  {
    #region Constants

    /// <summary>
    /// Key for this event's handler in the control's Events list.
    /// </summary>
    private static readonly object _selectionChangedEvent = new object();

    #endregion

    #region Fields

    private SlicrProject _project;

    #endregion

    #region Constructors

    public TemplateListEditor()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Properties

    [Category("Property Changed")]
    public event EventHandler<TemplateEventArgs> SelectionChanged
    {
      add { this.Events.AddHandler(_selectionChangedEvent, value); }
      remove { this.Events.RemoveHandler(_selectionChangedEvent, value); }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual SlicrProject Project
    {
      get { return this._project; }
      // The list is not rebuilt here, so call ReloadTemplates after assigning a project to show
      // its existing templates.
      set
      {
        this._project = value;

        if (value != null)
        {
          value.TemplateAdded += this.TemplateAddedHandler;
          value.TemplateRemoved += this.TemplateRemovedHandler;
          value.TemplateChanged += this.TemplateChangedHandler;
        }
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Template SelectedTemplate
    {
      // Gives null when there is no project or nothing is selected, so callers must check for
      // null.
      get
      {
        if (this.Project != null && this.listBoxTemplates.SelectedIndex != -1)
        {
          string selectedKey;

          selectedKey = ((ImageComboItem)this.listBoxTemplates.SelectedItem).Key;
          // The key must parse as a Guid because AddTemplate always stores template.Id.ToString().
          return this.Project.Templates[new Guid(selectedKey)];
        }

        return null;
      }
    }

    #endregion

    #region Methods

    public void ReloadTemplates()
    {
      // BeginUpdate and EndUpdate stop the list redrawing once for every item added.
      this.listBoxTemplates.BeginUpdate();
      this.listBoxTemplates.Items.Clear();

      if (this.Project != null)
      {
        foreach (Template template in this.Project.Templates)
        {
          this.AddTemplate(template);
        }
      }

      this.listBoxTemplates.EndUpdate();

      // Raised even when the list ends up empty, so listeners get a null template and can clear
      // their state.
      this.OnSelectionChanged(new TemplateEventArgs(this.SelectedTemplate));
    }

    protected ImageComboItem GetTemplateItem(Template template)
    {
      return this.listBoxTemplates.FindItemByKey(template.Id.ToString());
    }

    protected override void OnLoad(System.EventArgs e)
    {
      base.OnLoad(e);

      // The image is added under the key "Template", which is the ImageKey that AddTemplate gives
      // every item.
      this.imageListIcons.Images.Add(nameof(Template), SlicrImages.TemplateSmall);
    }

    protected override void OnResize(System.EventArgs e)
    {
      base.OnResize(e);

      // With margin 3 and a client size of 404x168, the list becomes 398 wide and
      // 168-(16+23+6)=123 high. Edit is placed at (326,142), Remove at (248,142) and Add at
      // (170,142), each right-aligned with a 3-pixel gap. Any exception skips the rest of this
      // layout.
      try
      {
        int margin;

        margin = this.listBoxTemplates.Left;
        this.listBoxTemplates.Width = this.ClientSize.Width - (this.listBoxTemplates.Left + margin);
        this.listBoxTemplates.Height = this.ClientSize.Height - (this.listBoxTemplates.Top + this.buttonAdd.Height + margin * 2);
        this.buttonEdit.Location = new System.Drawing.Point(this.ClientSize.Width - (this.buttonEdit.Width + margin), this.ClientSize.Height - (this.buttonEdit.Height + margin));
        this.buttonRemove.Location = new System.Drawing.Point(this.buttonEdit.Left - (this.buttonRemove.Width + margin), this.ClientSize.Height - (this.buttonRemove.Height + margin));
        this.buttonAdd.Location = new System.Drawing.Point(this.buttonRemove.Left - (this.buttonAdd.Width + margin), this.ClientSize.Height - (this.buttonAdd.Height + margin));
      }
      catch
      {
        // just bail out
      }
    }

    protected virtual void OnSelectionChanged(TemplateEventArgs e)
    {
      EventHandler<TemplateEventArgs> handler;

      handler = (EventHandler<TemplateEventArgs>)this.Events[_selectionChangedEvent];

      if (handler != null)
      {
        handler.Invoke(this, e);
      }
    }

    private void AddTemplate(Template template)
    {
      ImageComboItem item;

      // The Id key lets a renamed template still be found.
      item = new ImageComboItem { Text = template.Name, ImageKey = nameof(Template), Key = template.Id.ToString() };
      this.listBoxTemplates.Items.Add(item);
    }

    private void TemplateAddedHandler(object sender, TemplateEventArgs e)
    {
      this.AddTemplate(e.Template);
    }

    private void TemplateChangedHandler(object sender, TemplateEventArgs e)
    {
      ImageComboItem item;
      item = this.GetTemplateItem(e.Template);

      // Null means the template has no list item, and then nothing is changed.
      if (item != null)
      {
        item.Text = e.Template.Name;
        // Changing Text alone does not redraw the owner-drawn list, so it is invalidated to show
        // the new name.
        this.listBoxTemplates.Invalidate();
      }
    }

    private void TemplateRemovedHandler(object sender, TemplateEventArgs e)
    {
      ImageComboItem item;
      item = this.GetTemplateItem(e.Template);

      if (item != null)
      {
        this.listBoxTemplates.Items.Remove(item);
      }
    }

    #endregion
  }
}
