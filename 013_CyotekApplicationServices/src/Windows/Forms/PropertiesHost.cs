/*
 * Builds a form holding one PropertyGrid that fills it, and passes the grid's selected object and
 * selected objects straight through with no copy of its own. When a window component is attached,
 * the form casts it to IPropertiesWindow and copies its toolbar, description and commands flags
 * onto the grid. On dispose it releases the designer container, if one exists, before the base
 * form.
 */
namespace Cyotek.ApplicationServices.Windows.Forms
{
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;

  /// <summary>
  /// Hosts a property grid for a properties window.
  /// </summary>
  internal class PropertiesHost : WindowHostForm
  {
    #region  Fields

    /// <summary>
    /// Designer container; Dispose checks it for null before releasing it.
    /// </summary>
    private IContainer components;

    private PropertyGrid _propertyGrid;

    #endregion

    #region  Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="PropertiesHost"/> class.
    /// </summary>
    public PropertiesHost()
    {
      this.InitializeComponent();
    }

    #endregion

    #region  Properties

    /// <summary>
    /// Gets the hosted property grid.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public PropertyGrid Grid
    {
      // Exposed so that the owning window can change the grid's display flags after attach.
      get { return this._propertyGrid; }
    }

    /// <summary>
    /// Gets or sets the object being edited.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public object SelectedItem
    {
      get { return this._propertyGrid.SelectedObject; }
      set { this._propertyGrid.SelectedObject = value; }
    }

    /// <summary>
    /// Gets or sets the objects being edited.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public object[] SelectedItems
    {
      get { return this._propertyGrid.SelectedObjects; }
      set { this._propertyGrid.SelectedObjects = value; }
    }

    #endregion

    #region  Methods

    /// <inheritdoc/>
    protected override void Attach(IWindowComponent component)
    {
      IPropertiesWindow window;

      // The base attach runs before the cast, and a component that does not implement
      // IPropertiesWindow makes the cast throw InvalidCastException.
      base.Attach(component);

      window = (IPropertiesWindow)component;

      // The flags are copied once; later changes reach the grid through the window's own property
      // setters.
      this._propertyGrid.ToolbarVisible = window.ShowToolbar;
      this._propertyGrid.HelpVisible = window.ShowDescription;
      this._propertyGrid.CommandsVisibleIfAvailable = window.ShowCommands;
    }

    /// <inheritdoc/>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Initializes the component.
    /// </summary>
    private void InitializeComponent()
    {
      this._propertyGrid = new PropertyGrid();
      this.SuspendLayout();
      //
      // _propertyGrid
      //
      this._propertyGrid.Dock = DockStyle.Fill;
      this._propertyGrid.Location = new Point(0, 0);
      this._propertyGrid.Name = StringResourceLoader.LookupString(7698);
      this._propertyGrid.Size = new Size(284, 262);
      this._propertyGrid.TabIndex = 0;
      //
      // PropertiesHost
      //
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new Size(284, 262);
      this.Controls.Add(this._propertyGrid);
      this.HideOnClose = true;
      this.Name = StringResourceLoader.LookupString(7688);
      this.Text = StringResourceLoader.LookupString(7715);
      this.ResumeLayout(false);
    }

    #endregion
  }
}
