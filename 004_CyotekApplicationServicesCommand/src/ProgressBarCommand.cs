using System;
using System.ComponentModel;

namespace Cyotek.ApplicationServices.Commands
{
  /// <summary>
  /// Provides a command which is capable of controlling a ProgressBar.
  /// </summary>
  /// <seealso cref="Cyotek.ApplicationServices.CommandBase" />
  /// <seealso cref="Cyotek.ApplicationServices.IProgressBarCommand" />
  public class ProgressBarCommand : CommandBase, IProgressBarCommand
  {
    #region Instance Fields

    private int _maximum;
    private int _minimum;
    private int _value;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ProgressBarCommand"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    public ProgressBarCommand(string name)
      : base(name)
    {
      // Starts with a 0 to 100 range at 0.
      this._minimum = 0;
      this._value = 0;
      this._maximum = 100;
    }

    #endregion

    #region Instance Events

    /// <summary>
    /// Raised when the <see cref="Maximum" /> property changes.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler MaximumChanged
    {
      add { this.Events.AddHandler(EventMaximumChanged, value); }
      remove { this.Events.RemoveHandler(EventMaximumChanged, value); }
    }

    /// <summary>
    /// Raised when the <see cref="Minimum" /> property changes.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler MinimumChanged
    {
      add { this.Events.AddHandler(EventMinimumChanged, value); }
      remove { this.Events.RemoveHandler(EventMinimumChanged, value); }
    }

    /// <summary>
    /// Raised when the <see cref="Value" /> property changes.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler ValueChanged
    {
      add { this.Events.AddHandler(EventValueChanged, value); }
      remove { this.Events.RemoveHandler(EventValueChanged, value); }
    }

    #endregion

    #region Instance Properties

    /// <summary>
    /// Gets or sets the maximum value allowed by the command.
    /// </summary>
    /// <value>The maximum value.</value>
    public virtual int Maximum
    {
      get { return this._maximum; }
      set
      {
        // Each setter raises its changed event only when the stored value really changes.
        if (this.Maximum != value)
        {
          // Minimum, Value and Maximum are not checked against each other, so Value may lie
          // outside the range.
          this._maximum = value;
          this.OnMaximumChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Gets or sets the minimum value allowed by the command.
    /// </summary>
    /// <value>The minimum value.</value>
    public virtual int Minimum
    {
      get { return this._minimum; }
      set
      {
        if (this.Minimum != value)
        {
          this._minimum = value;
          this.OnMinimumChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Gets or sets the progress value of the owner.
    /// </summary>
    /// <value>The progress value.</value>
    public virtual int Value
    {
      get { return this._value; }
      set
      {
        if (this.Value != value)
        {
          this._value = value;
          this.OnValueChanged(EventArgs.Empty);
        }
      }
    }

    #endregion

    #region Instance Methods

    /// <summary>
    /// Raises the <see cref="MaximumChanged" /> event.
    /// </summary>
    /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
    protected virtual void OnMaximumChanged(EventArgs e)
    {
      var handler = (EventHandler)this.Events[EventMaximumChanged];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    /// <summary>
    /// Raises the <see cref="MinimumChanged" /> event.
    /// </summary>
    /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
    protected virtual void OnMinimumChanged(EventArgs e)
    {
      var handler = (EventHandler)this.Events[EventMinimumChanged];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    /// <summary>
    /// Raises the <see cref="ValueChanged" /> event.
    /// </summary>
    /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
    protected virtual void OnValueChanged(EventArgs e)
    {
      var handler = (EventHandler)this.Events[EventValueChanged];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    #endregion

    #region Class Fields

    private static readonly object EventMaximumChanged = new object();
    private static readonly object EventMinimumChanged = new object();
    private static readonly object EventValueChanged = new object();

    #endregion
  }
}
