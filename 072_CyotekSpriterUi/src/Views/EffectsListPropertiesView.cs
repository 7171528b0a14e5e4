/*
 * Lists the project's effects in a details view with checkboxes and mirrors the list's selection
 * into the application's SelectedEffects collection. A reload gives the current project to the
 * list and enables the list only when a project exists. Each selection change on an effect found
 * in the project adds or removes that effect, then clears SelectedImages.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Cyotek.ApplicationServices;

namespace Cyotek.Spriter.Ui.Views
{
  public class EffectsListPropertiesView : SpriterViewInterfaceBase
  {
    #region Constructors

    public EffectsListPropertiesView()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Methods

    protected override void OnInitialize(IViewer view)
    {
      base.OnInitialize(view);

      // Item icons come from the application's shared image list.
      this.effectsView.SmallImageList = ServiceManager.Current.Application.ApplicationImages;
    }

    protected override void OnReloadRequested()
    {
      this.effectsView.Project = this.Project;
      this.effectsView.Enabled = this.Project != null;
    }

    private void effectsView_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
    {
      System.Guid id;

      // Each item's Tag holds its effect's Guid key; the unboxing cast throws if the Tag holds
      // anything else.
      id = (System.Guid)e.Item.Tag;

      if (this.Project.Effects.ContainsKey(id))
      {
        Effect item;
        Cyotek.Collections.ObservableCollection<Effect> selectedEffects;

        item = this.Project.Effects[id];
        selectedEffects = this.Application.SelectedEffects;

        // The Contains checks keep each effect in the collection at most once, and removal runs
        // only when the effect is present.
        if (e.IsSelected && !selectedEffects.Contains(item))
        {
          // selected
          selectedEffects.Add(item);
        }
        else if (!e.IsSelected)
        {
          // unselected
          if (selectedEffects.Contains(item))
            selectedEffects.Remove(item);
        }

        // This runs on both selection and deselection; a Guid missing from Project.Effects leaves
        // both collections unchanged.
        this.Application.SelectedImages.Clear();
      }
    }

    #endregion

    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
        this.components.Dispose();

      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
      this.effectsView = new EffectsListView();
      this.SuspendLayout();
      // 
      // effectsView
      // 
      this.effectsView.CheckBoxes = true;
      this.effectsView.DisableItemCheckOnDoubleClick = true;
      this.effectsView.Dock = DockStyle.Fill;
      this.effectsView.Location = new System.Drawing.Point(0, 0);
      this.effectsView.Name = "effectsView";
      this.effectsView.Project = null;
      this.effectsView.Size = new System.Drawing.Size(333, 402);
      this.effectsView.TabIndex = 0;
      this.effectsView.UseCompatibleStateImageBehavior = false;
      this.effectsView.View = System.Windows.Forms.View.Details;
      this.effectsView.ItemSelectionChanged += this.effectsView_ItemSelectionChanged;
      // 
      // EffectsListPropertiesView
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(this.effectsView);
      this.Name = "EffectsListPropertiesView";
      this.Size = new System.Drawing.Size(333, 402);
      this.ResumeLayout(false);
    }

    private System.ComponentModel.IContainer components;
    private EffectsListView effectsView;

    #endregion
  }
}
