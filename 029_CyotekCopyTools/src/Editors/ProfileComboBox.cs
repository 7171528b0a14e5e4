/*
 * Shows profiles in a selection-only image combo box. Each profile is wrapped in an image item
 * that carries its name and small icon, with the profile itself as the Tag. The Items and
 * SelectedItem properties hide the base ones and translate between profiles and these wrapper
 * items. Assigning Items rebuilds the list and raises AddingItem once per profile, so handlers can
 * cancel individual entries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.CopyTools.Editors
{
  public class ProfileComboBox : ImageComboBox
  {
    #region Constants

    /// <summary>
    /// Key for this event in the control's shared Events handler list.
    /// </summary>
    private static readonly object EventKey_AddingItem = new object();

    #endregion Constants

    #region Events

    [Category("Property Changed")]
    public event EventHandler<ProfileCancelEventArgs> AddingItem
    {
      add => this.Events.AddHandler(EventKey_AddingItem, value);
      remove => this.Events.RemoveHandler(EventKey_AddingItem, value);
    }

    #endregion Events

    #region Constructors

    public ProfileComboBox()
    {
      // DropDownList makes the box selection-only, and the DefaultValue on DropDownStyle matches
      // this setting.
      this.DropDownStyle = ComboBoxStyle.DropDownList;
    }

    #endregion Constructors

    #region Public Properties

    [DefaultValue(typeof(ComboBoxStyle), "DropDownList")]
    public override ComboBoxStyle DropDownStyle
    {
      get => base.DropDownStyle;
      set => base.DropDownStyle = value;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IEnumerable<Profile> Items
    {
      // Reads back the Tag of each wrapper item, so the sequence follows the list's current order
      // and leaves out any cancelled profiles.
      get => base.Items.Cast<ImageComboItem>().Select(s => s.Tag).Cast<Profile>();
      set => this.LoadItems(value);
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Profile SelectedItem
    {
      get => (base.SelectedItem as ImageComboItem)?.Tag as Profile;
      set
      {
        if (value == null)
        {
          // A null value clears the selection instead of searching for a matching item.
          this.SelectedIndex = -1;
        }
        else
        {
          base.SelectedItem = this.FindItemByTag(value);
        }
      }
    }

    #endregion Public Properties

    #region Protected Methods

    protected virtual void OnAddingItem(ProfileCancelEventArgs e)
    {
      EventHandler<ProfileCancelEventArgs> handler;

      handler = (EventHandler<ProfileCancelEventArgs>)this.Events[EventKey_AddingItem];

      handler?.Invoke(this, e);
    }
    #endregion Protected Methods

    #region Private Methods
    private void LoadItems(IEnumerable<Profile> profiles)
    {
      ProfileCancelEventArgs e;
      ObjectCollection items;

      items = base.Items;

      // BeginUpdate and EndUpdate bracket the rebuild so the list is not redrawn for each added
      // item.
      this.BeginUpdate();

      // Existing entries are dropped first, so assigning Items replaces the list instead of
      // appending to it.
      items.Clear();

      foreach (Profile profile in profiles)
      {
        ImageComboItem item;

        // A fresh args object for each profile means one handler's cancel never carries over to
        // the next profile.
        this.OnAddingItem(e = new ProfileCancelEventArgs(profile));

        if (!e.Cancel)
        {
          item = new ImageComboItem
          {
            Text = profile.Name,
            Image = profile.GetSmallImage(),
            Tag = profile,
          };

          items.Add(item);
        }
      }

      this.EndUpdate();
    }
    #endregion Private Methods
  }
}
