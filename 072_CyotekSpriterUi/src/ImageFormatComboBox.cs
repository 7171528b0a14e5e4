/*
 * Lists the SpriteImageFormat values that FileFormat reports as writable, filling the list only on
 * first focus or first assignment of ImageFormat. Each item carries its format in Tag, which
 * ImageFormat reads back.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.Spriter.Ui
{
  public class ImageFormatComboBox : ImageComboBox
  {
    #region  Constructors

    public ImageFormatComboBox()
    {
      this.DropDownStyle = ComboBoxStyle.DropDownList;
    }

    #endregion

    #region  Methods

    protected override void OnGotFocus(EventArgs e)
    {
      base.OnGotFocus(e);

      this.PopulateItemsIfRequired();
    }

    #endregion

    #region  Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual SpriteImageFormat ImageFormat
    {
      get
      {
        // With nothing selected the format falls back to Png.
        return this.SelectedItem == null ? SpriteImageFormat.Png : (SpriteImageFormat) ((ImageComboItem) this.SelectedItem).Tag;
      }
      set
      {
        // Populating first lets the setter work before the control ever gets focus.
        this.PopulateItemsIfRequired();
        this.SelectedItem = this.FindItemByTag(value);
      }
    }

    private void PopulateItemsIfRequired()
    {
      // An empty list is the only sign that population is needed, so later calls do nothing.
      if (this.Items.Count == 0)
      {
        foreach (SpriteImageFormat imageFormat in Enum.GetValues(typeof (SpriteImageFormat)))
        {
          if (FileFormat.IsFormatWritable(imageFormat))
          {
            // Text is the enum description, image index -1, and Tag the format value.
            this.Items.Add(new ImageComboItem(imageFormat.GetEnumDescription(), -1, imageFormat));
          }
        }

        // Sorting after adding orders items by their description text.
        this.Sorted = true;
      }
    }

    #endregion
  }
}
