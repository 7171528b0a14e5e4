/*
 * Shows crawler Rule entries in a checkable, reorderable details view and edits them through
 * EditRuleDialog. The dialog receives the Project, the owning Collection and FeatureSupport, plus
 * the rule itself when editing. Each row shows the rule's pattern, its Component and Options as
 * enum descriptions, and an icon derived from Enabled and Options.
 */
using System;
using System.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui
{
  [global::System.ComponentModel.ToolboxItem(true)]
  public class RulesListView : CollectionListViewBase<RuleCollection, Rule>
  {
    #region Instance Fields

    private global::System.ComponentModel.IContainer components;

    private global::System.Windows.Forms.ColumnHeader _checkedDisplayItemHeader;

    private global::System.Windows.Forms.ColumnHeader _patternDisplayItemHeader;

    private global::System.Windows.Forms.ColumnHeader _testsDisplayItemHeader;

    #endregion

    #region Constructors

    public RulesListView() : this((global::System.ComponentModel.IContainer)null)
    {
    }

    public RulesListView(global::System.ComponentModel.IContainer container)
    {
      if ((global::System.Object)container != null)
        container.Add((global::System.ComponentModel.IComponent)this);

      this.InitializeComponent();
    }

    #endregion

    #region Methods

    protected override Rule OnRequestAddItem()
    {
      Rule result;
      EditRuleDialog dialog;

      // Dispose runs in the finally block, so the dialog is released even if Run throws.
      dialog = new EditRuleDialog(this.Project, this.Collection, this.FeatureSupport);

      try
      {
        result = dialog.Run() ? dialog.Rule : null;
      }
      finally
      {
        if ((object)dialog != null)
          dialog.Dispose();
      }

      return result;
    }

    protected override Boolean OnRequestEditItem(Rule item)
    {
      Boolean result;
      EditRuleDialog dialog;

      dialog = new EditRuleDialog(this.Project, item, this.Collection, this.FeatureSupport);

      try
      {
        result = dialog.Run();
      }
      finally
      {
        if ((object)dialog != null)
          dialog.Dispose();
      }

      return result;
    }

    protected override void UpdateDisplayItem(ListViewItem displayItem, Rule item)
    {
      displayItem.Checked = item.Enabled;
      displayItem.Text = item.Pattern;
      // Subitem indices follow the AddRange order in InitializeComponent, not header creation
      // order. The pattern is the item text, index 1 sits under the "Component" header and index 2
      // under the "Active" header.
      displayItem.SubItems[1].Text = item.Component.GetEnumDescription();
      displayItem.SubItems[2].Text = item.Options.GetEnumDescription();

      if (this.SmallImageList != null)
      {
        // Icon precedence: a disabled rule always shows Exclude.png. Otherwise Embed wins, so
        // Follow|Embed shows Embed.png. Follow or Download without Embed shows Include.png, and
        // none of the three flags shows Exclude.png.
        if (!item.Enabled)
          displayItem.ImageKey = "Exclude.png";
        else
        {
          if ((item.Options & RuleOption.Embed) == RuleOption.Embed)
            displayItem.ImageKey = "Embed.png";
          else
          {
            if ((item.Options & RuleOption.Follow) == RuleOption.Follow || (item.Options & RuleOption.Download) == RuleOption.Download)
              displayItem.ImageKey = "Include.png";
            else
              displayItem.ImageKey = "Exclude.png";
          }
        }
      }
    }

    /// <summary>
    /// Headers are created in one order, but the AddRange call fixes the column order as Pattern,
    /// Component, Active.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new global::System.ComponentModel.Container();
      this._checkedDisplayItemHeader = new global::System.Windows.Forms.ColumnHeader();
      this._testsDisplayItemHeader = new global::System.Windows.Forms.ColumnHeader();
      this._patternDisplayItemHeader = new global::System.Windows.Forms.ColumnHeader();
      this.SuspendLayout();
      // 
      // this._checkedDisplayItemHeader
      // 
      this._checkedDisplayItemHeader.Text = "Active";
      this._checkedDisplayItemHeader.Width = 100;
      // 
      // this._testsDisplayItemHeader
      // 
      this._testsDisplayItemHeader.Text = "Component";
      this._testsDisplayItemHeader.Width = 100;
      // 
      // _patternDisplayItemHeader
      // 
      this._patternDisplayItemHeader.Text = "Pattern";
      this._patternDisplayItemHeader.Width = 120;
      // 
      // RulesListView
      // 
      this.AllowDrop = true;
      this.CheckBoxes = true;
      this.Columns.AddRange(new global::System.Windows.Forms.ColumnHeader[] {
        this._patternDisplayItemHeader,
        this._testsDisplayItemHeader,
        this._checkedDisplayItemHeader});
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
