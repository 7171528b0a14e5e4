/*
 * Keeps a strip of category tabs in step with a ProfileSet and with the application's selected
 * profile group, in both directions. Bind builds a fixed general tab plus one tab per group, keyed
 * by the group's Guid, and subscribes to the set's group events so that later adds, renames,
 * removals and clears update the tabs. Selecting a tab writes the matching group to the
 * application, and the application's change event selects the matching tab. Dropping profiles on a
 * tab assigns them to that tab's group.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.CopyTools.ApplicationServices;
using Cyotek.Windows.Forms;

namespace Cyotek.CopyTools.Editors
{
  [ToolboxItem(false)]
  public class CategoriesTabStrip : TabStrip
  {
    #region Instance Fields

    /// <summary>
    /// Hooked only once, on the first Bind with a non-null set, and unhooked in Dispose.
    /// </summary>
    private ICopyToolsApplication _application;

    /// <summary>
    /// Currently bound set; its events are unhooked before it is replaced.
    /// </summary>
    private ProfileSet _profileSet;

    #endregion

    #region Constructors

    public CategoriesTabStrip()
    {
      // Allows profiles to be dropped onto tabs to change their category.
      this.AllowDrop = true;
    }

    #endregion

    #region Methods

    public void Bind(ProfileSet profileSet)
    {
      // The application handler survives rebinding, so it must not be added again on later calls.
      if (profileSet != null && _application == null)
      {
        _application = (ICopyToolsApplication)ServiceManager.Current.Application;
        _application.SelectedProfileGroupChanged += this.HandleSelectedProfileGroupChanged;
      }

      if (_profileSet != null)
      {
        _profileSet.GroupAdded -= this.HandleGroupAdded;
        _profileSet.GroupChanged -= this.HandleGroupChanged;
        _profileSet.GroupRemoved -= this.HandleGroupRemoved;
        _profileSet.GroupsCleared -= this.HandleGroupsCleared;
      }

      _profileSet = profileSet;

      if (!this.IsDisposed)
      {
        TabStripButton initial;

        initial = new TabStripButton
        {
          Text = Resources.General_DefaultCategory,
          Name = "category_general"
        };

        // Rebuilds from scratch, so the general tab is always first and the groups follow it in
        // name order.
        this.Items.Clear();

        this.Items.Add(initial);

        if (_profileSet != null)
        {
          _profileSet.GroupAdded += this.HandleGroupAdded;
          _profileSet.GroupChanged += this.HandleGroupChanged;
          _profileSet.GroupRemoved += this.HandleGroupRemoved;
          _profileSet.GroupsCleared += this.HandleGroupsCleared;

          foreach (ProfileGroup group in profileSet.Groups.OrderBy(x => x.Name))
          {
            this.AddTab(group);
          }
        }

        // The general tab has no Tag, so selecting it maps to a null group.
        this.SelectedTab = initial;
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Binding null unhooks the set's events before the application handler is released.
        this.Bind(null);

        if (_application != null)
        {
          _application.SelectedProfileGroupChanged -= this.HandleSelectedProfileGroupChanged;
          _application = null;
        }
      }

      base.Dispose(disposing);
    }

    protected override void OnDragDrop(DragEventArgs drgevent)
    {
      ToolStripItem item;

      item = this.GetItemAt(this.PointToClient(new Point(drgevent.X, drgevent.Y)));

      // Only a Profile[] dropped on a tab button with Link allowed is accepted, matching the test
      // in OnDragOver.
      if (drgevent.Data.GetDataPresent(typeof(Profile[])) && item is TabStripButton && drgevent.AllowedEffect.HasFlag(DragDropEffects.Link))
      {
        Profile[] profiles;
        ProfileGroup group;

        profiles = (Profile[])drgevent.Data.GetData(typeof(Profile[]));
        group = this.GetProfileGroup((TabStripButton)item);

        for (int i = 0; i < profiles.Length; i++)
        {
          // A drop on the general tab sets each profile's Category to null.
          profiles[i].Category = group;
        }
      }

      base.OnDragDrop(drgevent);
    }

    protected override void OnDragOver(DragEventArgs drgevent)
    {
      ToolStripItem item;

      item = this.GetItemAt(this.PointToClient(new Point(drgevent.X, drgevent.Y)));

      if (drgevent.Data.GetDataPresent(typeof(Profile[])) && item is TabStripButton && drgevent.AllowedEffect.HasFlag(DragDropEffects.Link))
      {
        drgevent.Effect = DragDropEffects.Link;
      }
      else
      {
        drgevent.Effect = DragDropEffects.None;
      }

      base.OnDragOver(drgevent);
    }

    protected override void OnMouseUp(MouseEventArgs mea)
    {
      switch (mea.Button)
      {
        // A right-click selects the tab under the pointer; other buttons are left to the base
        // class.
        case MouseButtons.Right:
          ToolStripItem item;

          item = this.GetItemAt(mea.Location);

          if (item != null && item is TabStripButton)
          {
            this.SelectedTab = (TabStripButton)item;
          }
          break;
      }

      base.OnMouseUp(mea);
    }

    /// <summary>
    /// The base handler runs first, then the new tab's group, or null for the general tab, is
    /// pushed to the application.
    /// </summary>
    protected override void OnSelectedTabChanged(SelectedTabChangedEventArgs e)
    {
      base.OnSelectedTabChanged(e);

      ((ICopyToolsApplication)ServiceManager.Current.Application).SelectedProfileGroup = this.GetProfileGroup(e.SelectedTab);
    }

    private void AddTab(ProfileGroup group)
    {
      Guid id;
      TabStripButton button;
      string name;

      id = group.Id;
      // The "b" format wraps the Guid in braces. HandleGroupRemoved and
      // HandleSelectedProfileGroupChanged build the same key to find this tab.
      name = id.ToString("b");

      // Serves both adds and renames: an existing tab only has its text updated.
      if (this.Items.ContainsKey(name))
      {
        button = (TabStripButton)this.Items[name];
      }
      else
      {
        button = new TabStripButton
        {
          Name = name,
          Tag = group.Id
        };

        this.Items.Add(button);
      }

      button.Text = group.Name;
    }

    private ProfileGroup GetProfileGroup(TabStripButton tabStripButton)
    {
      // Returns null when the Tag is not a Guid, as on the general tab.
      return tabStripButton.Tag != null && tabStripButton.Tag is Guid
        ? _profileSet.Groups[(Guid)tabStripButton.Tag]
        : null;
    }

    private void HandleGroupAdded(object sender, ProfileGroupEventArgs e)
    {
      this.AddTab(e.ProfileGroup);
    }

    private void HandleGroupChanged(object sender, ProfileGroupPropertyChangedEventArgs e)
    {
      this.AddTab(e.Group);
    }

    private void HandleGroupsCleared(object sender, EventArgs e)
    {
      // Walks backwards so that each RemoveAt leaves the indices still to visit unchanged. Every
      // TabStripButton is removed, the general tab included.
      for (int i = this.Items.Count; i > 0; i--)
      {
        if (this.Items[i - 1] is TabStripButton)
        {
          this.Items.RemoveAt(i - 1);
        }
      }
    }

    private void HandleGroupRemoved(object sender, ProfileGroupEventArgs e)
    {
      this.Items.RemoveByKey(e.ProfileGroup.Id.ToString("b"));
    }

    private void HandleSelectedProfileGroupChanged(object sender, EventArgs e)
    {
      ProfileGroup group;

      group = _application.SelectedProfileGroup;

      // A null group selects the general tab. A key with no matching tab leaves the selection as
      // it is.
      string key = group == null ? "category_general" : _application.SelectedProfileGroup.Id.ToString("b");
      ToolStripItem item = this.Items.ContainsKey(key) ? this.Items[key] : null;

      if (item is TabStripButton)
      {
        this.SelectedTab = (TabStripButton)item;
      }
    }

    #endregion
  }
}
