/*
 * A named node in a tree of colours: it holds its own colour list and a list of child containers,
 * and both lists are created only when first read. Each setter raises PropertyChanging, stores the
 * value, then raises PropertyChanged, and does so only when the value really changes. The handlers
 * live in an EventHandlerList that is also created on demand. Flatten walks the tree depth-first.
 * Equals compares name, colours and groups, with groups compared recursively and in order.
 */
using System;
using System.ComponentModel;

namespace Cyotek.Drawing
{
  public class ColorContainer : IEquatable<ColorContainer>
  {
    #region Private Static Fields

    /// <summary>
    /// Identity keys for the EventHandlerList. Only the object reference matters, so each event
    /// needs its own instance.
    /// </summary>
    private static readonly object _eventPropertyChanged = new object();

    private static readonly object _eventPropertyChanging = new object();

    #endregion Private Static Fields

    #region Private Fields

    private ColorCollection _colors;

    /// <summary>
    /// Created on first use through the Events property.
    /// </summary>
    private EventHandlerList _events;

    private ColorContainerCollection _groups;

    private string _name;

    #endregion Private Fields

    #region Public Events

    #region Property Changed

    [Category("Property Changed")]
    public event PropertyChangedEventHandler PropertyChanged
    {
      add { this.Events.AddHandler(_eventPropertyChanged, value); }
      remove { this.Events.RemoveHandler(_eventPropertyChanged, value); }
    }

    [Category("Property Changed")]
    public event PropertyChangingEventHandler PropertyChanging
    {
      add { this.Events.AddHandler(_eventPropertyChanging, value); }
      remove { this.Events.RemoveHandler(_eventPropertyChanging, value); }
    }

    #endregion Property Changed

    #endregion Public Events

    #region Public Properties

    public virtual ColorCollection Colors
    {
      get
      {
        if (this._colors == null)
        {
          // Assigns through the setter, so the first read of Colors raises PropertyChanging and
          // PropertyChanged.
          this.Colors = new ColorCollection();
        }

        return this._colors;
      }
      set
      {
        // Uses reference comparison, so assigning a different collection with the same contents
        // still raises both events, while reassigning the same instance raises none.
        if (!ReferenceEquals(this._colors, value))
        {
          this.OnPropertyChanging(new PropertyChangingEventArgs(nameof(this.Colors)));

          this._colors = value;

          this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.Colors)));
        }
      }
    }

    public virtual ColorContainerCollection Groups
    {
      get
      {
        if (this._groups == null)
        {
          this.Groups = new ColorContainerCollection();
        }

        return this._groups;
      }
      set
      {
        if (!ReferenceEquals(this._groups, value))
        {
          this.OnPropertyChanging(new PropertyChangingEventArgs(nameof(this.Groups)));

          this._groups = value;

          this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.Groups)));
        }
      }
    }

    public virtual bool HasColors
    {
      get
      {
        // Reads the field rather than the property, so asking the question never creates a
        // collection or raises events.
        return this._colors != null && this._colors.Count != 0;
      }
    }

    public virtual bool HasGroups
    {
      get
      {
        return this._groups != null && this._groups.Count != 0;
      }
    }

    public virtual string Name
    {
      get { return this._name; }
      set
      {
        // A null name and an empty name count as different values.
        if (!String.Equals(this._name, value))
        {
          this.OnPropertyChanging(new PropertyChangingEventArgs(nameof(this.Name)));

          this._name = value;

          this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.Name)));
        }
      }
    }

    protected EventHandlerList Events
    {
      get { return this._events ?? (this._events = new EventHandlerList()); }
    }

    #endregion Public Properties

    #region Public Methods

    /// <summary>
    /// Returns a value indicating whether this instance is equal to a specified object.
    /// </summary>
    /// <param name="obj">An object to compare to this instance.</param>
    /// <returns>true if <paramref name="obj">obj</paramref> is an instance of <see cref="ColorContainer">ColorContainer</see> and equals the value of this instance; otherwise, false.</returns>
    public override bool Equals(object obj)
    {
      bool result;

      // ColorContainer declares no == operator, so this is a reference check that catches the same
      // instance.
      result = this == obj;

      if (!result)
      {
        ColorContainer other;

        other = obj as ColorContainer;

        result = other != null && this.Equals(other);
      }

      return result;
    }

    /// <summary>
    /// Flattens all child colours and groups into a single list of colours
    /// </summary>
    public ColorCollection Flatten()
    {
      ColorCollection result;

      result = new ColorCollection();

      if (this.HasColors)
      {
        // Own colours come first, then each group's flattened colours in group order. For example,
        // colours A and B plus one group holding C give A, B, C.
        result.AddRange(this._colors);
      }

      if (this.HasGroups)
      {
        foreach (ColorContainer childContainer in this._groups)
        {
          result.AddRange(childContainer.Flatten());
        }
      }

      return result;
    }

    /// <summary>
    /// Returns the hash code for this instance.
    /// </summary>
    /// <returns>A hash code for the current <see cref="ColorContainer">ColorContainer</see>.</returns>
    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
    {
      PropertyChangedEventHandler handler;

      handler = (PropertyChangedEventHandler)this.Events[_eventPropertyChanged];

      // With no subscribers the stored handler is null and nothing is invoked.
      handler?.Invoke(this, e);
    }

    protected virtual void OnPropertyChanging(PropertyChangingEventArgs e)
    {
      PropertyChangingEventHandler handler;

      handler = (PropertyChangingEventHandler)this.Events[_eventPropertyChanging];

      handler?.Invoke(this, e);
    }

    /// <summary>
    /// Returns a value indicating whether this instance is equal to a specified object.
    /// </summary>
    /// <param name="other">An object to compare to this instance.</param>
    /// <returns>true if <paramref name="other">other</paramref> is an instance of <see cref="ColorContainer">ColorContainer</see> and equals the value of this instance; otherwise, false.</returns>
    public bool Equals(ColorContainer other)
    {
      bool result;

      if (this == other)
      {
        result = true;
      }
      else if (other != null && ReferenceEquals(other.GetType(), this.GetType()))
      {
        result = String.Equals(this.Name, other.Name);

        if (result)
        {
          // A null colour list and an empty one both count as having no colours.
          result = this.HasColors == other.HasColors;

          // If this list is empty but not null, reading other.Colors creates an empty list on
          // other and raises its property events.
          if (result && this._colors != null)
          {
            result = this._colors.Equals(other.Colors);
          }
        }

        if (result)
        {
          result = this.HasGroups == other.HasGroups;

          if (result && this._groups != null)
          {
            // Groups must match in count and then pairwise in the same order, using this method
            // recursively.
            result = this._groups.Count == other.Groups.Count;

            if (result)
            {
              for (int i = 0; i < this._groups.Count; i++)
              {
                result = this._groups[i].Equals(other.Groups[i]);

                if (!result)
                {
                  // Stops at the first unequal pair, leaving result false.
                  break;
                }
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

    #endregion Public Methods
  }
}
