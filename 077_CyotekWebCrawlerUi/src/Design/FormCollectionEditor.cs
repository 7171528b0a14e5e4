/*
 * Collection editor for a project's form list: items are shown in a two-column list view, edited
 * through one reused embedded FormEditor, and enabled or disabled with their check boxes.
 * ReadSettings works on a clone of the project's forms, so edits reach the project only when
 * WriteSettings copies them back.
 */
using System;
using Cyotek.Collections;
using Cyotek.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui.Design
{
  using Resources = Cyotek.Web.Crawler.Ui.Properties.Resources;

  public class FormCollectionEditor : CollectionEditorBase<FormCollection, Form>
  {
    #region Fields

    private FormEditor _formEditor;

    #endregion

    #region Constructors

    public FormCollectionEditor()
    {
      this.HelpText = Resources.Help_Forms;
      this.HelpTopic = HelpTopics.Configuration_Forms;
    }

    #endregion

    #region Methods

    public override void ReadSettings()
    {
      base.ReadSettings();

      this.Collection = this.Settings.Forms.Clone();
    }

    public override void WriteSettings()
    {
      FormCollection target;
      FormCollection source;

      base.WriteSettings();

      target = this.Collection;
      source = this.Settings.Forms;

      // Updates to the project's collection are locked while it is cleared and refilled with a
      // Clone of each edited item. An update is flagged pending before the lock is disposed.
      using (IDeferredObservable updates = source.LockUpdates())
      {
        source.Clear();

        for (int i = 0; i < target.Count; i++)
        {
          source.Add(target[i].Clone());
        }

        updates.IsUpdatePending = true;
      }
    }

    protected override System.Windows.Forms.Control CreateEmbeddedEditor()
    {
      // A new editor is built only when none exists or the old one has been disposed, and its
      // Project is set only then.
      if (this._formEditor == null || this._formEditor.IsDisposed)
      {
        this._formEditor = new FormEditor
        {
          Project = this.Settings
        };
      }

      return this._formEditor;
    }

    protected override void EditItem(Form item)
    {
      // Assumes CreateEmbeddedEditor has already created _formEditor.
      this._formEditor.Form = item;
    }

    protected override void InitializeListView(System.Windows.Forms.ListView control)
    {
      System.Windows.Forms.ListView.ColumnHeaderCollection columns;

      columns = control.Columns;
      columns.Add(new System.Windows.Forms.ColumnHeader
      {
        Text = Resources.ColumnCaption_FormUri,
        Width = 240
      });

      columns.Add(new System.Windows.Forms.ColumnHeader
      {
        Text = Resources.GlobalCaption_Values,
        Width = 180
      });
    }

    protected override void OnItemChecked(CollectionEditorItemCheckedEventArgs<Form> e)
    {
      base.OnItemChecked(e);

      // The check box is the item's Enabled flag; UpdateItem reads that flag back to choose the
      // disabled or valid image.
      e.Item.Enabled = e.Checked;
    }

    private string GetImageKey(Form item)
    {
      string imageKey;

      imageKey = !item.Enabled ? ImageKeyDisabled : ImageKeyValid;

      return imageKey;
    }

    protected override void UpdateItem(System.Windows.Forms.ListViewItem displayItem, Form item)
    {
      displayItem.ImageKey = this.GetImageKey(item);
      // SubItems[1] is the second column, added by InitializeListView.
      displayItem.SubItems[1].Text = item.Parameters.ToString('&');
      displayItem.Checked = item.Enabled;
      displayItem.Text = item.Uri;
    }

    #endregion
  }
}
