/*
 * An observable list of profiles that can pass on each member's property changes as one
 * collection-level ProfileChanged event. When event binding is on, OnCollectionChanged hooks a
 * profile's PropertyChanged on insert and unhooks it on removal. The handler wraps the profile and
 * the property name and raises ProfileChanged through the handler list stored under a static key.
 * With binding off, which is the default, nothing in this class raises ProfileChanged. Profiles
 * can also be looked up by name or by id.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Cyotek.Collections;

namespace Cyotek.CopyTools
{
  public class ProfileCollection : ObservableCollection<Profile>
  {
    #region Constants

    private static readonly object _profileChangedEvent = new object();

    #endregion Constants

    #region Instance Fields

    private bool _bindEvents;

    #endregion Instance Fields

    #region Constructors

    public ProfileCollection()
      : this(false)
    {
    }

    public ProfileCollection(bool bindEvents)
    {
      this.BindEvents = bindEvents;
    }

    #endregion Constructors

    #region Events

    [Category("Property Changed")]
    public event EventHandler<ProfilePropertyChangedEventArgs> ProfileChanged
    {
      add { base.Events.AddHandler(_profileChangedEvent, value); }
      remove { base.Events.RemoveHandler(_profileChangedEvent, value); }
    }

    #endregion Events

    #region Properties

    public Profile this[string name]
    {
      // The match is exact, culture-invariant and case-sensitive. It returns null when no profile
      // matches and throws when more than one does, because SingleOrDefault allows at most one
      // match.
      get { return this.SingleOrDefault(e => e.Name.Equals(name, StringComparison.InvariantCulture)); }
    }

    public Profile this[Guid id]
    {
      // The id lookup follows the same rule: null for no match, an exception if two profiles share
      // an id.
      get { return this.SingleOrDefault(e => e.Id == id); }
    }

    protected bool BindEvents
    {
      get { return _bindEvents; }
      set { _bindEvents = value; }
    }

    #endregion Properties

    #region Methods

    protected override void OnCollectionChanged(ObservableCollectionChangedEventArgs<Profile> e)
    {
      // BindEvents is read on every change. If it is switched while items are present, earlier
      // inserts stay hooked or unhooked as they were, and a later removal only unhooks when
      // binding is on at that moment.
      if (this.BindEvents)
      {
        switch (e.ChangeType)
        {
          case ChangeType.Insert:
            e.Item.PropertyChanged += new PropertyChangedEventHandler(_profile_PropertyChanged);
            break;
          case ChangeType.Remove:
            e.Item.PropertyChanged -= new PropertyChangedEventHandler(_profile_PropertyChanged);
            break;
          case ChangeType.Replace:
            break;
        }
      }

      // Hooking happens before the base class raises its collection change notification, so
      // listeners to that notification already see the profile wired up.
      base.OnCollectionChanged(e);
    }

    protected virtual void OnProfileChanged(ProfilePropertyChangedEventArgs e)
    {
      EventHandler<ProfilePropertyChangedEventArgs> handler;

      handler = (EventHandler<ProfilePropertyChangedEventArgs>)this.Events[_profileChangedEvent];
      if (handler != null)
      {
        handler(this, e);
      }
    }

    private void _profile_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      Profile profile;

      profile = sender as Profile;
      // The membership check drops notifications from a profile that is no longer in this
      // collection.
      if (profile != null && this.Contains(profile))
      {
        this.OnProfileChanged(new ProfilePropertyChangedEventArgs(profile, e.PropertyName));
      }
    }

    #endregion Methods
  }
}
