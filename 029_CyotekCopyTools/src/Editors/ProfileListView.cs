/*
 * A Windows Forms list view that mirrors a ProfileSet: each shown profile becomes one item whose
 * Name is its Id string, and each profile group becomes a ListViewGroup named by its Id in "b"
 * format. Bind attaches the application's group-selection and suspension handlers once, moves its
 * subscriptions to the new set, then rebuilds groups and the items that pass ShouldDisplayProfile.
 * After that the set's events keep the view in step. BindProfile both creates and refreshes a row,
 * so it can run many times for one profile. Selection changes are copied into the application's
 * selected-profile collection, and label edits rename the profile.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Cyotek.CopyTools.ApplicationServices;
using Cyotek.Windows.Forms;

namespace Cyotek.CopyTools.Editors
{
  #region Classes

  [ToolboxItem(false)]
  public class ProfileListView : Cyotek.Windows.Forms.ListView
  {
    #region Fields

    /// <summary>
    /// Fetched on the first Bind and never reset, so its handlers are attached only once.
    /// </summary>
    private ICopyToolsApplication _application;

    /// <summary>
    /// The set now shown; its events stay subscribed while it is held, and item names and RunAfter
    /// ids are resolved against it.
    /// </summary>
    private ProfileSet _profiles;

    #endregion Fields

    #region Public Methods

    /// <summary>
    /// Column order matters: BindProfile writes SubItems 1 to 3 by position and Source and
    /// Destination through ProfileListViewColumn casts, so reordering these lines breaks those
    /// writes.
    /// </summary>
    public void AddDefaultColumns()
    {
      this.Columns.Add(Resources.ProfileListView_AddDefaultColumns_Name, Resources.ProfileListView_AddDefaultColumns_Name, 160);
      this.Columns.Add(Resources.ProfileListView_AddDefaultColumns_LastRun, Resources.ProfileListView_AddDefaultColumns_LastRun, 90);
      this.Columns.Add(Resources.ProfileListView_AddDefaultColumns_Schedule, Resources.ProfileListView_AddDefaultColumns_Schedule, 120);
      this.Columns.Add(Resources.ProfileListView_AddDefaultColumns_Mode, Resources.ProfileListView_AddDefaultColumns_Mode, 180);
      this.Columns.Add(Resources.ProfileListView_AddDefaultColumns_Source, Resources.ProfileListView_AddDefaultColumns_Source, 180);
      this.Columns.Add(Resources.ProfileListView_AddDefaultColumns_Destination, Resources.ProfileListView_AddDefaultColumns_Destination, 120);

      this.ColumnSorter.SortOrder = SortOrder.Ascending;
      this.ColumnSorter.SortColumn = 0;
    }

    public virtual void Bind(ProfileSet profiles)
    {
      // Guarding on null keeps repeated Bind calls from attaching duplicate application handlers.
      if (_application == null)
      {
        _application = (ICopyToolsApplication)Cyotek.ApplicationServices.ServiceManager.Current.Application;
        _application.SelectedProfileGroupChanged += this.OnPropertyChanged;
        _application.IsSuspendedChanged += this.OnIsSuspendedChanged;
      }

      // Detaching from the old set first stops its events from updating this view, and rebinding
      // the same set removes then re-adds the handlers instead of doubling them.
      if (_profiles != null)
      {
        _profiles.ProfileChanged -= this.DefaultSet_ProfileChanged;
        _profiles.ProfileAdded -= this.DefaultSet_ProfileAdded;
        _profiles.GroupChanged -= this.DefaultSet_GroupChanged;
        _profiles.GroupAdded -= this.DefaultSet_GroupAdded;
        _profiles.ProfilesCleared -= this.DefaultSet_ProfilesCleared;
        _profiles.ProfileRemoved -= this.DefaultSet_ProfileRemoved;
        _profiles.GroupRemoved -= this.DefaultSet_GroupRemoved;
        _profiles.GroupsCleared -= this.DefaultSet_GroupsCleared;
      }

      _profiles = profiles;

      // Once disposed, only the subscriptions are swapped and the items are left as they are.
      if (!this.IsDisposed)
      {
        this.BeginUpdate();

        // Only items are cleared; existing groups stay and are reused by BindCategory through
        // their names.
        this.Items.Clear();

        if (profiles != null)
        {
          _profiles.ProfileChanged += this.DefaultSet_ProfileChanged;
          _profiles.ProfilesCleared += this.DefaultSet_ProfilesCleared;
          _profiles.GroupAdded += this.DefaultSet_GroupAdded;
          _profiles.ProfileAdded += this.DefaultSet_ProfileAdded;
          _profiles.GroupRemoved += this.DefaultSet_GroupRemoved;
          _profiles.GroupsCleared += this.DefaultSet_GroupsCleared;
          _profiles.GroupChanged += this.DefaultSet_GroupChanged;
          _profiles.ProfileRemoved += this.DefaultSet_ProfileRemoved;

          foreach (ProfileGroup category in _profiles.Groups.OrderBy(p => p.Name))
          {
            this.BindCategory(category);
          }

          // Profiles outside the selected group are skipped, or all are shown when no group is
          // selected.
          foreach (Profile profile in _profiles.Profiles.Where(this.ShouldDisplayProfile))
          {
            this.BindProfile(profile);
          }
        }

        this.EndUpdate();
        // Sorting after EndUpdate applies the ColumnSorter to the rebuilt items.
        this.Sort();
      }
    }

    /// <summary>
    /// Looks up by Id in the default Guid format, which must match the Name set in BindProfile;
    /// returns null when the profile has no row.
    /// </summary>
    public ListViewItem GetItem(Profile profile)
    {
      return Items.ContainsKey(profile.Id.ToString()) ? Items[profile.Id.ToString()] : null;
    }

    #endregion Public Methods

    #region Protected Methods

    /// <summary>
    /// Creates the group on first use and reuses it later; the header is rewritten on each call so
    /// a renamed group shows its new name.
    /// </summary>
    protected virtual void BindCategory(ProfileGroup category)
    {
      ListViewGroup group = this.GetGroup(category.Id.ToString("b"));

      if (group == null)
      {
        group = new ListViewGroup
        {
          Name = category.Id.ToString("b")
        };

        this.Groups.Add(group);
      }

      group.Header = category.Name;
    }

    protected virtual void BindProfile(Profile profile)
    {
      ProfileScheduleInfo schedule;
      ListViewItem listViewItem;
      string        stateImageKey;

      listViewItem = this.GetItem(profile);
      schedule = profile.Schedule;

      if (listViewItem == null)
      {
        listViewItem = new ListViewItem();

        listViewItem.Name = profile.Id.ToString();

        // Adds one empty subitem per column so the positional writes below always have a slot.
        for (int i = 0; i < this.Columns.Count; i++)
        {
          listViewItem.SubItems.Add(string.Empty);
        }

        this.Items.Add(listViewItem);
      }

      string scheduleText = this.GetScheduleText(profile);

      // Greyed out when the profile won't run by itself: forced manual, no frequency, or AfterTask
      // with an empty RunAfter. For example, AfterTask with Guid.Empty is grey, while AfterTask
      // pointing at a profile is not.
      if (schedule.ForceManual || (schedule.Frequency == ScheduleFrequency.None || (schedule.Frequency == ScheduleFrequency.AfterTask && schedule.RunAfter == Guid.Empty)))
      {
        listViewItem.ForeColor = SystemColors.GrayText;
      }
      else
      {
        listViewItem.ForeColor = this.ForeColor;
      }

      listViewItem.Text = profile.Name;
      // A profile that has never run shows S.NA.
      listViewItem.SubItems[1].Text = profile.LastRun?.ToString(CultureInfo.CurrentCulture) ?? S.NA;
      listViewItem.SubItems[2].Text = scheduleText;
      listViewItem.SubItems[3].Text = profile.CopyMode.GetEnumDescription();
      this.SetSubItemValue(listViewItem, ProfileListViewColumn.Source, profile?.Source);
      this.SetSubItemValue(listViewItem, ProfileListViewColumn.Destination, profile?.Destination);

      // State images are set only when a state image list exists. Cancelling, Waiting and Running
      // each map to a key; any other status shows the failed image after errors and nothing
      // otherwise.
      if (this.StateImageList != null)
      {
        switch (profile.Status)
        {
          case ProfileStatus.Cancelling:
            stateImageKey = S.CancelledImageKeyName;
            break;

          case ProfileStatus.Waiting:
            stateImageKey = S.WaitingImageKeyName;
            break;

          case ProfileStatus.Running:
            stateImageKey = S.RunningImageKeyName;
            break;

          default:
            stateImageKey = profile.CompletedWithErrors ? S.ProcessFailedImageKeyName : string.Empty;
            break;
        }

        // An empty key gives -1, which clears the state image; IndexOfKey also gives -1 for a key
        // the list lacks.
        listViewItem.StateImageIndex = string.IsNullOrEmpty(stateImageKey) ? -1 : this.StateImageList.Images.IndexOfKey(stateImageKey);
      }

      // Images are shared by cache key, so profiles with the same key reuse one generated image.
      this.AddImage(listViewItem, this.SmallImageList, profile, p => ProfileExtensions.GetCompositeImage(profile, ImageSize.Small));
      this.AddImage(listViewItem, this.LargeImageList, profile, p => ProfileExtensions.GetCompositeImage(profile, ImageSize.Large));

      // A profile with no category is taken out of any group.
      if (profile.Category != null)
      {
        this.AssignGroup(listViewItem, profile.Category.Id.ToString("b"));
      }
      else
      {
        listViewItem.Group = null;
      }
    }

    #endregion Protected Methods

    #region Private Methods

    /// <summary>
    /// Builds the image only when its key is missing from the list. The item's ImageKey is set only
    /// while empty, so an item keeps the first key it was given.
    /// </summary>
    private void AddImage(ListViewItem item, ImageList imageList, Profile profile, Func<Profile, Image> imageFunc)
    {
      if (imageList != null)
      {
        string key = ProfileImageCache.GetImageKey(profile);
        string imageKey = key;

        if (!imageList.Images.ContainsKey(imageKey))
        {
          imageList.Images.Add(imageKey, imageFunc(profile));
        }

        if (string.IsNullOrEmpty(item.ImageKey))
        {
          item.ImageKey = imageKey;
        }
      }
    }

    private string GetScheduleText(Profile profile)
    {
      string text;
      ProfileScheduleInfo schedule = profile.Schedule;

      if (schedule.ForceManual)
      {
        text = S.ScheduleTextManual;
      }
      else
      {
        switch (schedule.Frequency)
        {
          case ScheduleFrequency.None:
            text = S.ScheduleTextManual;
            break;

          case ScheduleFrequency.Once:
            text = S.ScheduleTextOnce;
            break;

          case ScheduleFrequency.Startup:
            text = S.ScheduleTextStartup;
            break;

          case ScheduleFrequency.AfterTask:
            {
              // The RunAfter target is resolved in the bound set; when RunAfter is empty or the
              // lookup gives null, the manual text is shown.
              Profile task = schedule.RunAfter != Guid.Empty ? _profiles.Profiles[schedule.RunAfter] : null;

              text = task != null ? S.ScheduleTextAfter + task.Name : S.ScheduleTextManual;
            }
            break;

          default:
            DateTime? nextRun = profile.NextRun;

            // Other frequencies show the next run time in the current culture, or the manual text
            // when no next run is known.
            text = nextRun.HasValue ? nextRun.Value.ToString(CultureInfo.CurrentCulture) : S.ScheduleTextManual;
            break;
        }
      }

      // Suffixes are added only when the profile isn't forced manual. The IgnoreSchedule copy flag
      // adds S.ScheduleFailSilently, and TrimStart removes any leading whitespace from the joined
      // text.
      if (!profile.Schedule.ForceManual)
      {
        if (profile.Schedule.RunAtStartup)
        {
          text += S.ScheduleRunAtStartup;
        }

        if (profile.Schedule.RunAtShutDown)
        {
          text += S.ScheduleRunAtShutdown;
        }

        if (CopyFlagsExtensions.IsFlagSet(profile.CopyFlags, CopyFlags.IgnoreSchedule))
        {
          text += S.ScheduleFailSilently;
        }

        text = text.TrimStart();
      }

      return text;
    }

    /// <summary>
    /// Reverses BindProfile's naming by parsing the item Name back into a Guid; a Name that is not
    /// a Guid makes the Guid constructor throw.
    /// </summary>
    private Profile GetProfile(ListViewItem item)
    {
      return _profiles.Profiles[new Guid(item.Name)];
    }

    private Profile[] GetSelectedProfiles()
    {
      System.Collections.Generic.List<Profile> result;

      result = new System.Collections.Generic.List<Profile>();

      foreach (ListViewItem item in this.SelectedItems)
      {
        result.Add(this.GetProfile(item));
      }

      return result.ToArray();
    }

    /// <summary>
    /// Rebinds every shown profile so colours, schedule text and state images are refreshed.
    /// </summary>
    private void OnIsSuspendedChanged(object sender, EventArgs e)
    {
      foreach (Profile profile in _profiles.Where(this.ShouldDisplayProfile))
      {
        this.BindProfile(profile);
      }
    }

    private void DefaultSet_GroupAdded(object sender, ProfileGroupEventArgs e)
    {
      this.BindCategory(e.ProfileGroup);
    }

    private void DefaultSet_ProfileAdded(object sender, ProfileEventArgs e)
    {
      if (this.ShouldDisplayProfile(e.Profile))
      {
        this.BindProfile(e.Profile);
      }
    }

    /// <summary>
    /// This event may be raised off the UI thread, so it is sent back through Invoke, which waits
    /// for the rebind; the other set handlers call the view directly.
    /// </summary>
    private void DefaultSet_ProfileChanged(object sender, ProfilePropertyChangedEventArgs e)
    {
      if (this.InvokeRequired)
      {
        this.Invoke(new Action<object, ProfilePropertyChangedEventArgs>(this.DefaultSet_ProfileChanged), sender, e);
      }
      else
      {
        // A changed profile outside the selected group isn't rebound, and an existing row for it
        // is left in place.
        if (this.ShouldDisplayProfile(e.Profile))
        {
          this.BindProfile(e.Profile);
        }
      }
    }

    private void DefaultSet_GroupChanged(object sender, ProfileGroupPropertyChangedEventArgs e)
    {
      this.BindCategory(e.Group);
    }

    /// <summary>
    /// Removes only the ListViewGroups; the items stay in the list.
    /// </summary>
    private void DefaultSet_GroupsCleared(object sender, EventArgs e)
    {
      this.Groups.Clear();
    }

    private void DefaultSet_GroupRemoved(object sender, ProfileGroupEventArgs e)
    {
      this.RemoveGroup(e.ProfileGroup.Id.ToString("b"));
    }

    /// <summary>
    /// Uses the same default Guid format as the item Name, and ignores profiles that have no row.
    /// </summary>
    private void DefaultSet_ProfileRemoved(object sender, ProfileEventArgs e)
    {
      Guid id = e.Profile.Id;
      string key = id.ToString();

      if (this.Items.ContainsKey(key))
      {
        this.Items.RemoveByKey(key);
      }
    }

    private void DefaultSet_ProfilesCleared(object sender, EventArgs e)
    {
      this.Items.Clear();
    }

    /// <summary>
    /// When the selected group changes, the same set is rebound so the ShouldDisplayProfile filter
    /// is applied again.
    /// </summary>
    private void OnPropertyChanged(object sender, EventArgs e)
    {
      ICopyToolsApplication ui = _application;

      if (ui != null)
      {
        if (_profiles != null)
        {
          this.Bind(_profiles);
        }
      }
    }

    /// <summary>
    /// Binding null detaches the profile-set handlers before the base dispose; the application
    /// handlers stay attached.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        this.Bind(null);
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Joins the end point's locations with ", ", so locations a and b become "a, b"; a null end
    /// point leaves the cell text null.
    /// </summary>
    private void SetSubItemValue(ListViewItem item, ProfileListViewColumn column, EndPointConfiguration endPoint)
    {
      string text = endPoint != null ? string.Join(", ", endPoint.Definition.GetLocations(endPoint)) : null;

      item.SubItems[(int)column].Text = text;
    }

    #region Overrides

    protected override void OnAfterLabelEdit(LabelEditEventArgs e)
    {
      // The name is written back only when the edit wasn't cancelled and the new label is
      // non-empty.
      if (!e.CancelEdit && !String.IsNullOrEmpty(e.Label))
      {
        ListViewItem item;
        Profile      profile;

        item = this.Items[e.Item];
        profile = this.GetProfile(item);
        profile.Name = e.Label;
      }

      base.OnAfterLabelEdit(e);
    }

    protected override void OnHandleCreated(EventArgs e)
    {
      base.OnHandleCreated(e);

      // Default columns are added at run time only, and only when none were set up before the
      // handle was created.
      if (!this.IsDesignTime())
      {
        if (this.Columns.Count == 0)
        {
          this.AddDefaultColumns();
        }
      }
    }

    protected override void OnItemDrag(ItemDragEventArgs e)
    {
      base.OnItemDrag(e);

      // The drag data is a Profile array of the current selection, offered as a link.
      DoDragDrop(this.GetSelectedProfiles(), DragDropEffects.Link);
    }

    protected override void OnItemSelectionChanged(ListViewItemSelectionChangedEventArgs e)
    {
      ICopyToolsApplication application = (ICopyToolsApplication)Cyotek.ApplicationServices.ServiceManager.Current.Application;
      Profile profile = this.GetProfile(e.Item);

      if (application != null)
      {
        SelectedProfileCollection selectedProfiles = application.SelectedProfiles;

        if (profile != null)
        {
          // Contains checks keep the application's selection free of duplicates and avoid removing
          // a profile it doesn't hold.
          if (e.IsSelected && !selectedProfiles.Contains(profile))
          {
            selectedProfiles.Add(profile);
          }
          else if (!e.IsSelected && selectedProfiles.Contains(profile))
          {
            selectedProfiles.Remove(profile);
          }
        }
      }

      base.OnItemSelectionChanged(e);
    }

    #endregion Overrides

    #endregion Private Methods

    #region Protected Methods

    /// <summary>
    /// Needs _application, so Bind must have run first; a null selected group shows every profile,
    /// otherwise Category must equal the selected group.
    /// </summary>
    protected bool ShouldDisplayProfile(Profile profile)
    {
      ProfileGroup selected = _application.SelectedProfileGroup;

      return selected == null || profile.Category == selected;
    }

    #endregion Protected Methods
  }

  #endregion Classes
}
