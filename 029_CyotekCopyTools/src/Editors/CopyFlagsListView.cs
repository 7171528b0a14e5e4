/*
 * Shows each CopyFlags value as a checkbox item, sorted into four header groups, and converts
 * between the checked items and one combined CopyFlags mask. Each item keeps its flag in Tag. The
 * CopyFlags property ORs the tags of checked items when read, and checks each item whose flag is
 * set when written. Any check change marks the control dirty. LoadSettings and SaveSettings copy
 * the mask from or to a Profile and then clear that mark.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.CopyTools.Editors
{
  public class CopyFlagsListView : Cyotek.Windows.Forms.ListView, IPartialEditor
  {
    #region Constructors

    public CopyFlagsListView()
    {
      // The list is built only outside the designer, so at design time the control has no column,
      // groups or items.
      if (!this.IsDesignTime())
      {
        this.View = View.Details;
        this.ShowGroups = true;
        this.HeaderStyle = ColumnHeaderStyle.None;
        this.CheckBoxes = true;

        this.Columns.Add(Strings.COLUMN_INDEX_TAG, Strings.FlagColumnHeader);

        // All groups are added, with a key and header text, before any flag, so each group name
        // passed to AddFlag names a group that already exists.
        this.Groups.Add(Strings.CopyAttributesGroupName, Strings.CopyAttributesGroupDescription);
        this.Groups.Add(Strings.AdvancedCopyAttributesGroupName, Strings.AdvancedCopyAttributesGroupDescription);
        this.Groups.Add(Strings.SecurityGroupName, Strings.SecurityGroupDescription);
        this.Groups.Add(Strings.BackupGroupName, Strings.BackupGroupDescription);

        this.AddFlag(CopyFlags.CopyData, Strings.CopyDataName, Strings.CopyAttributesGroupName);
        this.AddFlag(CopyFlags.CopyAttributes, Strings.CopyAttributesName, Strings.CopyAttributesGroupName);
        this.AddFlag(CopyFlags.CopyTimeStamps, Strings.CopyTimeStampsName, Strings.CopyAttributesGroupName);
        this.AddFlag(CopyFlags.CopyAlternateDataStreams, Strings.CopyAlternateDataStreamsName, Strings.CopyAttributesGroupName);
        this.AddFlag(CopyFlags.CopyLinks, Strings.CopyLinksName, Strings.AdvancedCopyAttributesGroupName);
        this.AddFlag(CopyFlags.Restartable, Strings.RestartableName, Strings.AdvancedCopyAttributesGroupName);
        this.AddFlag(CopyFlags.Unbuffered, Strings.UnbufferedName, Strings.AdvancedCopyAttributesGroupName);
        this.AddFlag(CopyFlags.CopyFlat, Strings.CopyFlatName, Strings.AdvancedCopyAttributesGroupName);
        this.AddFlag(CopyFlags.SkipUnmatchedItems, Strings.SkipUnmatchedItemsName, Strings.AdvancedCopyAttributesGroupName);
        this.AddFlag(CopyFlags.FailOnSkippedItems, Strings.FailOnSkippedItemsName, Strings.AdvancedCopyAttributesGroupName);
        this.AddFlag(CopyFlags.DeleteIncorrectlyCopied, Strings.DeleteIncorrectlyCopiedName, Strings.AdvancedCopyAttributesGroupName);
        this.AddFlag(CopyFlags.CopyObjectIds, Strings.CopyObjectIdsName, Strings.AdvancedCopyAttributesGroupName);
        this.AddFlag(CopyFlags.CopySymLink, Strings.CopySymLinkName, Strings.AdvancedCopyAttributesGroupName);
        this.AddFlag(CopyFlags.DiscreteAccessControlList, Strings.DiscreteAccessControlListName, Strings.SecurityGroupName);
        this.AddFlag(CopyFlags.Backup, Strings.BackupName, Strings.BackupGroupName);
        this.AddFlag(CopyFlags.Open, Strings.OpenName, Strings.BackupGroupName);

        // Sizing runs after every item is added, so the width fits the longest flag text. The
        // single column is then found by its key and widened by a further 40 pixels.
        this.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
        this.Columns[Strings.COLUMN_INDEX_TAG].Width += 40;
      }
    }

    #endregion

    #region Properties

    /// <summary>
    /// Hidden from the property grid and from designer serialization, so designer code never adds
    /// columns on top of the ones the constructor creates. Groups and Items are hidden in the same
    /// way.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new ColumnHeaderCollection Columns => base.Columns;

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public CopyFlags CopyFlags
    {
      get
      {
        CopyFlags result;

        // Starts from no flags, so with nothing checked the result is 0. Checking the copy data
        // and copy time stamps items gives CopyData | CopyTimeStamps.
        result = 0;

        foreach (ListViewItem listViewItem in this.CheckedItems)
        {
          result |= (CopyFlags)listViewItem.Tag;
        }

        return result;
      }
      set
      {
        // Every item is visited, so flags missing from value are unchecked rather than left alone.
        // Each changed check raises OnItemChecked, which sets IsDirty.
        foreach (ListViewItem listViewItem in this.Items)
        {
          listViewItem.Checked = value.IsFlagSet((CopyFlags)listViewItem.Tag);
        }
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new ListViewGroupCollection Groups => base.Groups;

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new ListViewItemCollection Items => base.Items;

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    protected bool IsDirty { get; set; }

    #endregion

    #region Methods

    /// <summary>
    /// The flag is stored in Tag, which both CopyFlags accessors cast back, before the item is
    /// placed in the named group.
    /// </summary>
    protected void AddFlag(CopyFlags flag, string text, string groupName)
    {
      ListViewItem item;

      item = new ListViewItem();
      item.Text = text;
      item.Tag = flag;
      this.Items.Add(item);

      this.AssignGroup(item, groupName);
    }

    protected override void OnItemChecked(ItemCheckedEventArgs e)
    {
      base.OnItemChecked(e);

      this.IsDirty = true;
    }

    void IPartialEditor.LoadSettings(object settings)
    {
      // settings must be a Profile, or the cast throws. Setting CopyFlags can mark the editor
      // dirty, so IsDirty is cleared only afterwards.
      this.CopyFlags = ((Profile)settings).CopyFlags;
      this.IsDirty = false;
    }

    void IPartialEditor.SaveSettings(object settings)
    {
      ((Profile)settings).CopyFlags = this.CopyFlags;
      this.IsDirty = false;
    }

    #endregion

    #region Interfaces

    bool IPartialEditor.IsDirty => this.IsDirty;

    #endregion
  }
}
