using System;
using System.Collections.Generic;
using System.ComponentModel;
using JetBrains.Annotations;

namespace Cyotek.Drawing
{
  /// <summary>
  /// Provides color container information.
  /// </summary>
  /// <seealso cref="System.IEquatable{ColorContainer}"/>
  public class ColorContainer : IEquatable<ColorContainer>
  {
    #region Fields

    /// <summary>
    /// Created lazily by the Colors getter so empty containers carry no collection.
    /// </summary>
    private ColorCollection _colors;

    /// <summary>
    /// Created only when the first handler is attached; raising code checks for null so no list is
    /// made just to fire events.
    /// </summary>
    private EventHandlerList _events;

    private ColorContainerCollection _groups;

    private string _name;

    private static readonly object _eventPropertyChanged = new object();

    private static readonly object _eventPropertyChanging = new object();

    #endregion

    #region Public Events

    /// <summary>
    /// Occurs during a property change.
    /// </summary>
    [Category("Property Changed")]
    public event PropertyChangedEventHandler PropertyChanged
    {
      add
      {
        Events.AddHandler(_eventPropertyChanged, value);
      }
      remove
      {
        // Removal does not create the handler list; if nothing was ever attached there is nothing
        // to remove.
        _events?.RemoveHandler(_eventPropertyChanged, value);
      }
    }

    /// <summary>
    /// Occurs before a property changes.
    /// </summary>
    [Category("Property Changed")]
    public event PropertyChangingEventHandler PropertyChanging
    {
      add
      {
        Events.AddHandler(_eventPropertyChanging, value);
      }
      remove
      {
        _events?.RemoveHandler(_eventPropertyChanging, value);
      }
    }

    #endregion

    #region Public Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ColorContainer"/> class.
    /// </summary>
    public ColorContainer()
    {
      _colors = null;
      _groups = null;
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets or sets the colors for the collection.
    /// </summary>
    /// <value>The <see cref="ColorEntry"/> in this container.</value>
    public virtual ColorCollection Colors
    {
      get
      {
        if (_colors == null)
        {
          // Assigning through the property raises PropertyChanging and PropertyChanged the first
          // time Colors is read, so a read can notify subscribers.
          Colors = new ColorCollection();
        }

        return _colors;
      }
      set
      {
        // Only a different instance counts as a change; assigning the same collection raises no
        // events, while an equal but distinct collection does.
        if (!ReferenceEquals(_colors, value))
        {
          OnPropertyChanging(new PropertyChangingEventArgs(nameof(Colors)));
          _colors = value;
          OnPropertyChanged(new PropertyChangedEventArgs(nameof(Colors)));
        }
      }
    }

    /// <summary>
    /// Gets a collection of sub groups for this instance.
    /// </summary>
    /// <value>The <see cref="ColorContainer"/> that comprise this container.</value>
    public virtual ColorContainerCollection Groups
    {
      get
      {
        if (_groups == null)
        {
          // As with Colors, the first read of Groups creates the collection through the setter and
          // raises change events.
          Groups = new ColorContainerCollection();
        }

        return _groups;
      }
      set
      {
        if (!ReferenceEquals(_groups, value))
        {
          OnPropertyChanging(new PropertyChangingEventArgs(nameof(Groups)));
          _groups = value;
          OnPropertyChanged(new PropertyChangedEventArgs(nameof(Groups)));
        }
      }
    }

    /// <summary>
    /// Gets a value indicating whether <see cref="Colors"/> has one or more items.
    /// </summary>
    /// <value>
    /// <c>true</c> if <see cref="Colors"/> has one or more items; otherwise, <c>false</c>.
    /// </value>
    public virtual bool HasColors
    {
      get
      {
        // Reads the field directly so checking for colours does not create an empty collection or
        // fire events.
        return _colors != null && _colors.Count != 0;
      }
    }

    /// <summary>
    /// Gets a value indicating whether <see cref="Groups"/> has one or more items.
    /// </summary>
    /// <value>
    /// <c>true</c> if <see cref="Groups"/> has one or more items; otherwise, <c>false</c>.
    /// </value>
    public virtual bool HasGroups
    {
      get
      {
        return _groups != null && _groups.Count != 0;
      }
    }

    /// <summary>
    /// Gets or sets the names for the container.
    /// </summary>
    /// <value>The names of the container.</value>
    public virtual string Name
    {
      get
      {
        return _name;
      }
      set
      {
        // Ordinal, case-sensitive comparison; null and empty are different names and both trigger
        // a change when swapped.
        if (!string.Equals(_name, value))
        {
          OnPropertyChanging(new PropertyChangingEventArgs(nameof(Name)));
          _name = value;
          OnPropertyChanged(new PropertyChangedEventArgs(nameof(Name)));
        }
      }
    }

    #endregion

    #region Public Method

    /// <summary>
    /// Determines whether the specified <see cref="T:System.Object" />, is equal to this instance.
    /// </summary>
    /// <param name="obj">The <see cref="T:System.Object" /> to compare with this instance.</param>
    /// <returns><c>true</c> if the specified <see cref="T:System.Object" /> is equal to this instance; otherwise, <c>false</c>.</returns>
    public override bool Equals(object obj)
    {
      bool result;

      result = ReferenceEquals(this, obj);

      if (!result)
      {
        ColorContainer other;

        other = obj as ColorContainer;

        // Delegates to the typed overload, which also requires both objects to have exactly the
        // same runtime type.
        result = other != null && Equals(other);
      }

      return result;
    }

    /// <summary>
    /// Flattens the hierarchy of related colors into a single collection.
    /// </summary>
    /// <returns>A <see cref="ColorCollection"/> containing all the colors referenced by this instance.</returns>
    [Pure]
    public ColorCollection Flatten()
    {
      // Returns a fresh collection; the colours are added in order, own colours first, then each
      // group depth-first.
      ColorCollection result;

      result = new ColorCollection();

      // HasColors and HasGroups are used so flattening never creates the lazy collections.
      if (HasColors)
      {
        result.AddRange(_colors);
      }

      if (HasGroups)
      {
        foreach (ColorContainer item in _groups)
        {
          // Recurses without cycle detection, so a container that appears in its own group tree
          // would recurse until the stack overflows.
          result.AddRange(item.Flatten());
        }
      }

      return result;
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
      // Uses reference identity, so two containers that Equals calls equal normally give different
      // hash codes; they will not be found as matches in hashed collections.
      return base.GetHashCode();
    }

    #endregion

    #region Protected Properties

    /// <summary>
    /// Gets the list of event handlers that are attached to this component.
    /// </summary>
    /// <value>
    /// An <see cref="EventHandlerList" /> of event handlers.
    /// </value>
    protected EventHandlerList Events
    {
      get
      {
        return _events ?? (_events = new EventHandlerList());
      }
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// Raises the <see cref="PropertyChanged"/> event.
    /// </summary>
    /// <param name="e">An <see cref="PropertyChangedEventArgs"/> that contains the event data.</param>
    protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
    {
      ((PropertyChangedEventHandler)_events?[_eventPropertyChanged])?.Invoke(this, e);
    }

    /// <summary>
    /// Raises the <see cref="PropertyChanging"/> event.
    /// </summary>
    /// <param name="e">An <see cref="PropertyChangingEventArgs"/> that contains the event data.</param>
    protected virtual void OnPropertyChanging(PropertyChangingEventArgs e)
    {
      ((PropertyChangingEventHandler)_events?[_eventPropertyChanging])?.Invoke(this, e);
    }

    #endregion

    #region IEquatable Interface

    /// <summary>
    /// Indicates whether the current object is equal to another object of the same type.
    /// </summary>
    /// <param name="other">An object to compare with this object.</param>
    /// <returns><c>true</c> if the current object is equal to the <paramref name="other" /> parameter; otherwise, <c>false</c>.</returns>
    public bool Equals(ColorContainer other)
    {
      bool result;

      if (ReferenceEquals(this, other))
      {
        result = true;
      }
      else if (other != null && other.GetType() == GetType())
      {
        // name
        result = string.Equals(Name, other.Name);

        // colors
        if (result)
        {
          // A container whose colour collection was never created and one with an empty collection
          // both report no colours, so they compare equal here.
          result = HasColors == other.HasColors;

          if (result && _colors != null)
          {
            // Reading other.Colors may lazily create the other container's collection and raise
            // its change events.
            result = _colors.Equals(other.Colors);
          }
        }

        // groups
        if (result)
        {
          result = HasGroups == other.HasGroups;

          if (result && _groups != null)
          {
            // Groups are compared by position, so the same groups in a different order make the
            // containers unequal.
            result = !HasGroups || _groups.Count == other.Groups.Count;

            for (int i = 0; result && i < _groups.Count; i++)
            {
              result = _groups[i].Equals(other.Groups[i]);

              if (!result)
              {
                break;
              }
            }
          }
        }
      }
      else
      {
        result = false;
      }

      return result;
    }

    #endregion
  }
}
