using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Cyotek.Windows.Forms.ToolStripControllerHosts
{
  /// <summary>Represents a NumericUpDown control that can be hosted on a ToolStrip control.</summary>
  /// <remarks>
  /// <para>Although you can add a standard <see cref="NumericUpDown" /> control to a <see cref="ToolStrip" /> control, the hosting process is complex and can lead to unexpected behavior. Your application can use the <see cref="ToolStripNumericUpDown" /> class to host a <see cref="NumericUpDown" /> on a <see cref="ToolStrip" />.</para>
  /// <para>You can add a <see cref="ToolStripNumericUpDown" /> to a <see cref="ToolStrip" /> using either the Visual Studio designer or by dynamically adding a <see cref="NumericUpDown" /> control to the <see cref="ToolStrip" />.</para>
  /// <para>You must set the <see cref="Minimum" />, <see cref="Maximum" />, <see cref="Value" /> properties, and any properties that you use to notify your application when the value changes using either the <see cref="ValueChanged" /> event.</para>
  /// </remarks>
  [DesignerCategory("code")]
  [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip | ToolStripItemDesignerAvailability.StatusStrip)]
  [DefaultProperty("Maximum")]
  [DefaultEvent("ValueChanged")]
  public class ToolStripNumericUpDown : ToolStripControlHost
  {
    #region Constants

    /// <summary>
    /// Shared key for this item's handler list in Events, so no delegate field is needed per
    /// instance.
    /// </summary>
    private static readonly object EventValueChanged = new object();

    #endregion Constants

    #region Public Constructors

    /// <summary>Initializes a new instance of the <see cref="ToolStripNumericUpDown" /> class.</summary>
    public ToolStripNumericUpDown()
      : base(CreateNumericUpDown())
    {
    }

    #endregion Public Constructors

    #region Public Events

    /// <summary>Occurs when the <see cref="Value" /> changes.</summary>
    [Category("Property Changed")]
    public event EventHandler ValueChanged
    {
      // Handlers live in the component's Events list under EventValueChanged, and OnValueChanged
      // reads them from there.
      add { this.Events.AddHandler(EventValueChanged, value); }
      remove { this.Events.RemoveHandler(EventValueChanged, value); }
    }

    #endregion Public Events

    #region Public Properties

    /// <summary>Gets or sets the upper limit of the range of this <see cref="NumericUpDown" /> control.</summary>
    /// <value>A <see cref="Decimal" /> value representing the upper limit of the range this <see cref="NumericUpDown" /> control. The default value is 10.</value>
    /// <exception cref="ArgumentOutOfRangeException">The value of the <see cref="Maximum" /> property is less than the value of the <see cref="Minimum" /> property.</exception>
    /// <remarks>The value assigned to the <see cref="Maximum" /> property must be greater than or equal to the <see cref="Minimum" /> property. The <see cref="Value" /> is constrained to this limit.</remarks>
    [DefaultValue(10)]
    public decimal Maximum
    {
      // Range rules and the exception for an invalid range come from NumericUpDown itself; nothing
      // is checked here.
      get { return this.NumericUpDown.Maximum; }
      set { this.NumericUpDown.Maximum = value; }
    }

    /// <summary>Gets or sets the lower limit of the range of this <see cref="NumericUpDown" /> control.</summary>
    /// <value>A <see cref="Decimal" /> value representing the lower limit of the range of this <see cref="NumericUpDown" /> control. The default value is 0.</value>
    /// <remarks>The value assigned to the <see cref="Minimum" /> property must be less than or equal to the <see cref="Maximum" /> property. The <see cref="Value" /> is constrained to this limit.</remarks>
    [DefaultValue(0)]
    public decimal Minimum
    {
      get { return this.NumericUpDown.Minimum; }
      set { this.NumericUpDown.Minimum = value; }
    }

    /// <summary>Gets the underlying <see cref="NumericUpDown" /> instance.</summary>
    /// <value>The <see cref="NumericUpDown" /> instance.</value>
    public NumericUpDown NumericUpDown
    {
      // The constructor always supplies a NumericUpDown, so this cast does not yield null for the
      // hosted control.
      get { return this.Control as NumericUpDown; }
    }

    /// <summary>The value assigned to the control.</summary>
    /// <value>A <see cref="Decimal" /> value which represents the value currently displayed in this <see cref="NumericUpDown" /> control. The default is 0.</value>
    /// <remarks>Set this value to determine the initially displayed value. If the value is less than the <see cref="Minimum" /> property or greater than the <see cref="Maximum" />, an exception is thrown.</remarks>
    [DefaultValue(0)]
    public decimal Value
    {
      // Out-of-range values are rejected by NumericUpDown, not by this wrapper.
      get { return this.NumericUpDown.Value; }
      set { this.NumericUpDown.Value = value; }
    }

    #endregion Public Properties

    #region Protected Properties

    /// <summary>Gets the default size of the control.</summary>
    /// <value>The default <see cref="Size"></see> that is applied to base control when it's constructed.</value>
    protected override Size DefaultSize
    {
      get { return new Size(200, 16); }
    }

    #endregion Protected Properties

    #region Protected Methods

    /// <summary>Raises the <see cref="ValueChanged" /> event.</summary>
    /// <param name="e">An <see cref="EventArgs" /> that contains the event data.</param>
    protected virtual void OnValueChanged(EventArgs e)
    {
      EventHandler handler;

      // Looked up on each raise, so it is null when no handler is attached.
      handler = (EventHandler)this.Events[EventValueChanged];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    /// <summary>Subscribes the events of the guest control that we wish to expose to the host control.</summary>
    /// <param name="control">The <see cref="Control" /> to subscribe.</param>
    protected override void OnSubscribeControlEvents(Control control)
    {
      // The base call runs first so the host keeps its standard event wiring.
      base.OnSubscribeControlEvents(control);

      // The hosted control must be a NumericUpDown; otherwise the cast gives null and the next
      // line throws.
      NumericUpDown numericUpDown = control as NumericUpDown;

      numericUpDown.ValueChanged += this.NumericUpDownValueChanged;
    }

    /// <summary>Removes subscription to the events of the guest control.</summary>
    /// <param name="control">The <see cref="Control" /> to unsubscribe.</param>
    protected override void OnUnsubscribeControlEvents(Control control)
    {
      base.OnUnsubscribeControlEvents(control);

      NumericUpDown numericUpDown = control as NumericUpDown;

      // This must remove exactly the handler added on subscribe, so a replaced control no longer
      // raises ValueChanged through this item.
      numericUpDown.ValueChanged -= this.NumericUpDownValueChanged;
    }

    #endregion Protected Methods

    #region Private Methods

    /// <summary>
    /// This is static because it runs as the base constructor argument, before the instance exists.
    /// </summary>
    private static Control CreateNumericUpDown()
    {
      return new NumericUpDown();
    }

    private void NumericUpDownValueChanged(object sender, EventArgs e)
    {
      // Text follows Value in invariant culture, so 1234.5 becomes "1234.5" whatever the user's
      // decimal separator. It is updated before handlers run, so they see matching Text.
      this.Text = this.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);

      this.OnValueChanged(e);
    }

    #endregion Private Methods
  }
}
