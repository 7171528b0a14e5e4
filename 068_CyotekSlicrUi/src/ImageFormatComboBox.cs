/*
 * Fills itself once with every slice image format that FileFormat reports as writable, except
 * Default, showing each format's enum description and keeping the value in the item's Tag. Value
 * reads the selected Tag back, giving Default when nothing is selected, and fills the list before
 * selecting, so it works before the control is created.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Cyotek.IO;
using Cyotek.Windows.Forms;

namespace Cyotek.Slicr.Ui
{
  /// <summary>
  /// Drop-down list of the slice image formats that can be written.
  /// </summary>
  public class ImageFormatComboBox : ImageComboBox
  {
    #region Constructors

    public ImageFormatComboBox()
    {
      // As a drop-down list, SelectedItem is either null or one of the listed items.
      this.DropDownStyle = ComboBoxStyle.DropDownList;
    }

    #endregion

    #region Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public SliceImageFormat Value
    {
      get { return this.SelectedItem == null ? SliceImageFormat.Default : (SliceImageFormat)((ImageComboItem)this.SelectedItem).Tag; }
      set
      {
        this.PopulateItemsIfRequired();
        this.SelectedItem = this.FindItemByTag(value);
      }
    }

    #endregion

    #region Methods

    protected override void OnCreateControl()
    {
      base.OnCreateControl();

      this.PopulateItemsIfRequired();
    }

    private void PopulateItemsIfRequired()
    {
      if (this.Items.Count == 0)
      {
        // Enum.GetValues returns aliased members more than once, so the FindItemByTag check keeps
        // each value to a single item.
        foreach (SliceImageFormat format in Enum.GetValues(typeof(SliceImageFormat)))
        {
          if (format != SliceImageFormat.Default && FileFormat.IsFormatWritable(format) && this.FindItemByTag(format) == null)
          {
            this.Items.Add(new ImageComboItem(format.GetEnumDescription(), -1, format));
          }
        }

        // This is set after the items are added, so the list shows in description order.
        this.Sorted = true;
      }
    }

    #endregion
  }
}
