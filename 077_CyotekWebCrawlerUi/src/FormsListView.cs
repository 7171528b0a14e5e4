/*
 * Shows the crawler's Form entries in a checkable, reorderable details view with URI and parameter
 * columns. It opens EditFormDialog against the current Project to create or edit an entry, and
 * mirrors each entry's Enabled state in the row's check box and optional icon.
 */
using System;
using System.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui
{
  [global::System.ComponentModel.ToolboxItem(true)]
  public class FormsListView : CollectionListViewBase<FormCollection, Form>
  {
    #region Instance Fields

    private global::System.ComponentModel.IContainer components;

    private global::System.Windows.Forms.ColumnHeader _parametersDisplayItemHeader;

    private global::System.Windows.Forms.ColumnHeader _uriDisplayItemHeader;

    #endregion

    #region Constructors

    public FormsListView() : this((global::System.ComponentModel.IContainer)null)
    {
    }

    public FormsListView(global::System.ComponentModel.IContainer container)
    {
      // A supplied container gets the control added to it; the parameterless constructor passes
      // null, so nothing is registered then.
      if ((global::System.Object)container != null)
        container.Add((global::System.ComponentModel.IComponent)this);

      this.InitializeComponent();
    }

    #endregion

    #region Methods

    protected override Form OnRequestAddItem()
    {
      Form result;

      // A cancelled dialog yields null instead of the dialog's Form.
      using (EditFormDialog dialog = new EditFormDialog(this.Project))
        result = dialog.Run() ? dialog.Form : null;

      return result;
    }

    protected override Boolean OnRequestEditItem(Form item)
    {
      using (EditFormDialog dialog = new EditFormDialog(this.Project, item))
        return dialog.Run();
    }

    protected override void UpdateDisplayItem(ListViewItem displayItem, Form item)
    {
      displayItem.Checked = item.Enabled;
      displayItem.Text = item.Uri;
      // Index 1 exists because InitializeComponent adds two columns; parameters are joined with
      // '&'.
      displayItem.SubItems[1].Text = item.Parameters.ToString('&');

      // Without an image list, ImageKey is left untouched.
      if (this.SmallImageList != null)
        displayItem.ImageKey = item.Enabled ? @"Positive.png" : @"Negative.png";
    }

    private void InitializeComponent()
    {
      this.components = new global::System.ComponentModel.Container();
      this._uriDisplayItemHeader = new global::System.Windows.Forms.ColumnHeader();
      this._parametersDisplayItemHeader = new global::System.Windows.Forms.ColumnHeader();
      this.SuspendLayout();
      // 
      // this._uriDisplayItemHeader
      // 
      this._uriDisplayItemHeader.Text = "URI";
      this._uriDisplayItemHeader.Width = 180;
      // 
      // _parametersDisplayItemHeader
      // 
      this._parametersDisplayItemHeader.Text = "Parameters";
      this._parametersDisplayItemHeader.Width = 240;
      // 
      // FormsListView
      // 
      this.AllowDrop = true;
      this.CheckBoxes = true;
      this.Columns.AddRange(new global::System.Windows.Forms.ColumnHeader[] {
        this._uriDisplayItemHeader,
        this._parametersDisplayItemHeader});
      this.DisableItemCheckOnDoubleClick = true;
      this.FullRowSelect = true;
      this.HideSelection = false;
      this.View = global::System.Windows.Forms.View.Details;
      this.AllowRowReorder = true;
      this.ResumeLayout(false);
    }

    #endregion
  }
}
