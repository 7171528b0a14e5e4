/*
 * Shows a project's effects as a checkable details list with name, prefix and suffix columns, and
 * keeps it in step with the project through event handlers. Setting Project unhooks the handlers
 * from the old project and from the application's selected-effects collection, reloads the rows,
 * then hooks the new ones. The list then follows adds, removes, clears, property edits and
 * selection changes. Each row carries the effect's Guid in Tag and its "N"-formatted id as its
 * key, so LoadEffect updates an existing row instead of adding a duplicate. Ticking a box writes
 * back to the effect's Enabled flag, and the Delete action runs the remove-effect command.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.Collections;
using Cyotek.Spriter.ApplicationServices;
using Cyotek.Spriter.Ui.Commands;

namespace Cyotek.Spriter.Ui
{
  public class EffectsListView : global::Cyotek.Windows.Forms.ListView, IActionProcessor
  {
    #region Fields

    private SpriterProject _project;

    /// <summary>
    /// Set while LoadEffect fills a row, so that assigning Checked there is not pushed back into
    /// the effect by OnItemChecked.
    /// </summary>
    private bool _suppressEvents;

    private IContainer components;

    private ColumnHeader columnHeader1;

    private ColumnHeader columnHeader2;

    private ColumnHeader columnHeader3;

    #endregion Fields

    #region Constructors

    public EffectsListView()
    {
      this.InitializeComponent();
    }

    public EffectsListView(IContainer container)
    {
      container.Add(this);

      this.InitializeComponent();
    }

    #endregion Constructors

    #region Properties

    public SpriterProject Project
    {
      get
      {
        return _project;
      }
      set
      {
        // Assigning the same project again does nothing, which avoids subscribing the handlers
        // twice.
        if (!ReferenceEquals(_project, value))
        {
          ISpriterApplication application;

          application = (ISpriterApplication)ServiceManager.Current.Application;

          if (_project != null)
          {
            application.SelectedEffects.CollectionChanged -= this.SelectedEffectsCollectionChangedHandler;
            _project.Effects.CollectionChanged -= this.EffectsCollectionChanged;
            _project.Effects.ItemPropertyChanged -= this.ItemPropertyChanged;
          }

          _project = value;

          // Runs after the old handlers are removed and before the new ones are added; with a null
          // project it only clears the list.
          LoadEffects();

          if (_project != null)
          {
            // The shared effects menu is assigned only when no menu of either kind has already
            // been set.
            if (this.ContextMenuStrip == null && this.ContextMenu == null)
            {
              this.ContextMenuStrip = (ContextMenuStrip)ServiceManager.Current.Application.ContextMenus[Resources.CMenu_Effects];
            }

            _project.Effects.CollectionChanged += this.EffectsCollectionChanged;
            _project.Effects.ItemPropertyChanged += this.ItemPropertyChanged;
            application.SelectedEffects.CollectionChanged += this.SelectedEffectsCollectionChangedHandler;
          }
        }
      }
    }

    #endregion Properties

    #region Methods

    protected override void OnItemActivate(EventArgs e)
    {
      base.OnItemActivate(e);

      ListViewItem item;

      item = this.FocusedItem;

      if (item != null)
      {
        ProjectHelpers.ShowPropertiesDialog(this.GetEffect(item));
      }
    }

    protected override void OnItemChecked(ItemCheckedEventArgs e)
    {
      base.OnItemChecked(e);

      // Rows without a Tag are skipped, and the write-back happens only while the control has
      // focus and no load is in progress.
      if (e.Item.Tag != null && !this._suppressEvents && this.Focused)
      {
        this.GetEffect(e.Item).Enabled = e.Item.Checked;
      }
    }

    public virtual Effect GetEffect(ListViewItem item)
    {
      // Tag holds the effect's Guid, which is used to index the project's effects.
      return this.Project.Effects[(Guid)item.Tag];
    }

    protected virtual ListViewItem GetListViewItem(Effect effect)
    {
      // Linear search over the rows; returns null when no row matches the effect's id.
      return this.Items.Cast<ListViewItem>().FirstOrDefault(i => (Guid)i.Tag == effect.Id);
    }

    protected virtual void LoadEffect(Effect effect)
    {
      string itemKey;
      string imageKey;
      Guid id;

      this._suppressEvents = true;

      itemKey = effect.Id.ToString("N");
      imageKey = effect.DefinitionName;
      id = effect.Id;

      ListViewItem item;

      // Rows are keyed by the id as 32 hex digits without hyphens, so reloading an effect reuses
      // its row.
      if (this.Items.ContainsKey(itemKey))
      {
        item = this.Items[itemKey];
      }
      else
      {
        item = new ListViewItem();

        // A new item already has one subitem for its text, so three columns give four subitems and
        // indexes 1 and 2 exist for prefix and suffix.
        for (int i = 0; i < this.Columns.Count; i++)
        {
          item.SubItems.Add(string.Empty);
        }

        this.Items.Add(item);
      }

      item.Tag = effect.Id;
      // Without a definition the text is left as it was, which is empty for a new row.
      if (effect.Definition != null)
      {
        item.Text = effect.ToString();
      }
      item.Name = itemKey;
      // Falls back to "-1" when there is no small image list or no image named after the
      // definition.
      item.ImageKey = this.SmallImageList == null || !this.SmallImageList.Images.ContainsKey(imageKey) ? "-1" : imageKey;

      item.SubItems[1].Text = effect.ClassPrefix;
      item.SubItems[2].Text = effect.ClassSuffix;

      item.Checked = effect.Enabled;
      this._suppressEvents = false;
    }

    protected virtual void LoadEffects()
    {
      // Suspends redrawing while all rows are rebuilt.
      this.BeginUpdate();

      this.Items.Clear();

      if (this.Project != null)
      {
        foreach (Effect templateEffect in this.Project.Effects)
        {
          this.LoadEffect(templateEffect);
        }
      }

      this.EndUpdate();
    }

    protected virtual void SelectedEffectsCollectionChangedHandler(object sender, ObservableCollectionChangedEventArgs<Effect> e)
    {
      // Mirrors the application's selection: an added effect selects its row, a removed one
      // deselects it, and either way the row is scrolled into view.
      switch (e.ChangeType)
      {
        case ChangeType.ItemAdded:
        case ChangeType.ItemRemoved:
          ListViewItem item;

          item = GetListViewItem(e.Item);

          if (item != null)
          {
            item.Selected = e.ChangeType == ChangeType.ItemAdded;
            item.EnsureVisible();
          }
          break;
        case ChangeType.Cleared:
          this.SelectedItems.Clear();
          break;
      }
    }

    private void EffectsCollectionChanged(object sender, ObservableCollectionChangedEventArgs<Effect> e)
    {
      switch (e.ChangeType)
      {
        case ChangeType.ItemAdded:
          // Goes through LoadEffect, which updates the row in place if its key already exists.
          LoadEffect(e.Item);
          break;
        case ChangeType.ItemRemoved:
          ListViewItem item;

          item = GetListViewItem(e.Item);

          if (item != null)
          {
            this.Items.Remove(item);
          }
          break;
        case ChangeType.Cleared:
          this.Items.Clear();
          break;
      }
    }

    private void ItemPropertyChanged(object sender, PropertyChangedEventArgs<Effect> e)
    {
      // Any property change rebuilds the whole row from the effect.
      LoadEffect(e.Item);
    }

    /// <summary>
    /// Only Delete is handled; any other action returns false.
    /// </summary>
    bool IActionProcessor.Execute(ApplicationAction action)
    {
      bool handled;

      handled = false;

      switch (action)
      {
        case ApplicationAction.Delete:
          ServiceManager.Current.CommandManager[typeof(RemoveEffectCommand)].Execute(CommandSource.Action);
          handled = true;
          break;
      }

      return handled;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Columns are added in the order Name, Prefix, Suffix, matching the subitem indexes LoadEffect
    /// writes.
    /// </summary>
    private void InitializeComponent()
    {
      this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
      this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
      this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
      this.SuspendLayout();
      // 
      // columnHeader1
      // 
      this.columnHeader1.Text = "Name";
      this.columnHeader1.Width = 240;
      // 
      // columnHeader3
      // 
      this.columnHeader3.Text = "Prefix";
      this.columnHeader3.Width = 120;
      // 
      // columnHeader2
      // 
      this.columnHeader2.Text = "Suffix";
      this.columnHeader2.Width = 120;
      // 
      // EffectsListView
      // 
      this.CheckBoxes = true;
      this.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader3,
            this.columnHeader2});
      this.DisableItemCheckOnDoubleClick = true;
      this.FullRowSelect = true;
      this.View = System.Windows.Forms.View.Details;
      this.ResumeLayout(false);
    }

    #endregion Methods
  }
}
