/*
 * An observable list of profile groups that always passes on each member's property changes as a
 * ProfileGroupChanged event. OnCollectionChanged hooks a group's PropertyChanged on insert and
 * unhooks it on removal. The handler wraps the group and the property name and raises the event
 * through the handler list kept under a static key. Groups can be found by name or by id, or
 * created and added by name.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Cyotek.Collections;

namespace Cyotek.CopyTools
{
  public class ProfileGroupCollection : ObservableCollection<ProfileGroup>
  {
    #region Constants

    private static readonly object _profileGroupChangedEvent = new object();

    #endregion Constants

    #region Events

    [Category("Property Changed")]
    public event EventHandler<ProfileGroupPropertyChangedEventArgs> ProfileGroupChanged
    {
      add { base.Events.AddHandler(_profileGroupChangedEvent, value); }
      remove { base.Events.RemoveHandler(_profileGroupChangedEvent, value); }
    }
    #endregion Events

    #region Properties

    public ProfileGroup this[string name]
    {
      // The match is case-sensitive and invariant, and it throws if two groups share the name.
      // Contains(string) is case-insensitive, so with a group named "Backup" it reports "backup"
      // as present while this indexer returns null.
      get { return this.SingleOrDefault(e => e.Name.Equals(name, StringComparison.InvariantCulture)); }
    }

    public ProfileGroup this[Guid id]
    {
      get { return this.SingleOrDefault(e => e.Id == id); }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// The new group gets a fresh id from its constructor. Duplicate names are accepted here,
    /// though the name indexer then throws on lookup.
    /// </summary>
    public ProfileGroup Add(string name)
    {
      ProfileGroup profileGroup;

      profileGroup = new ProfileGroup();
      profileGroup.Name = name;

      this.Add(profileGroup);

      return profileGroup;
    }

    public bool Contains(string name)
    {
      return this.Any(e => e.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase));
    }

    protected override void OnCollectionChanged(ObservableCollectionChangedEventArgs<ProfileGroup> e)
    {
      switch (e.ChangeType)
      {
        case ChangeType.Insert:
          // Unlike the profile collection, hooking here does not depend on a flag, so every
          // inserted group is wired.
          e.Item.PropertyChanged += this._profileGroup_PropertyChanged;
          break;
        case ChangeType.Remove:
          e.Item.PropertyChanged -= this._profileGroup_PropertyChanged;
          break;
      }

      base.OnCollectionChanged(e);
    }

    protected virtual void OnProfileGroupChanged(ProfileGroupPropertyChangedEventArgs e)
    {
      EventHandler<ProfileGroupPropertyChangedEventArgs> handler;

      handler = (EventHandler<ProfileGroupPropertyChangedEventArgs>)this.Events[_profileGroupChangedEvent];
      if (handler != null)
      {
        handler(this, e);
      }
    }

    private void _profileGroup_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      ProfileGroup profileGroup;

      profileGroup = sender as ProfileGroup;
      // Notifications from a group no longer in the collection are dropped.
      if (profileGroup != null && this.Contains(profileGroup))
      {
        this.OnProfileGroupChanged(new ProfileGroupPropertyChangedEventArgs(profileGroup, e.PropertyName));
      }
    }
    #endregion Methods
  }
}
