namespace Cyotek.ApplicationServices.Windows.Forms
{
	/// <summary>
	/// Defines a contract for a window implementing <see cref="T:Cyotek.ApplicationServices.Forms.IWindow"/> for viewing and editing properties.
	/// </summary>
	public interface IPropertiesWindow : IWindow, IWindowComponent, IApplicationComponent, IActionProcessor, IChanged, System.IDisposable
	{
		/// <summary>
		/// Gets or sets the object to use as the <see cref="P:System.Windows.Forms.PropertyGrid.SelectedObject"/> of the <see cref="T:System.Windows.Forms.PropertyGrid"/>.
		/// </summary>
		/// <value>
		/// The selected object.
		/// </value>
		/// <example>This example opens the properties window and then sets the selected object.
		/// <code>
		/// public void ShowProperties(Font font)
		/// {
		/// 	this.CoreApplication.PrimaryWindow.PropertiesWindow.Show();
		/// 	this.CoreApplication.PrimaryWindow.PropertiesWindow.SelectedObject = font;
		/// }
		/// </code>
		/// </example>
		object SelectedObject
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets an array of objects to use as the <see cref="P:System.Windows.Forms.PropertyGrid.SelectedObjects"/> of the <see cref="T:System.Windows.Forms.PropertyGrid"/>.
		/// </summary>
		/// <value>
		/// The selected objects.
		/// </value>
		/// <example>This example opens the properties window and then sets the selected objects.
		/// <code>
		/// public void ShowProperties(Font font1, Font font2)
		/// {
		/// 	this.CoreApplication.PrimaryWindow.PropertiesWindow.Show();
		/// 	this.CoreApplication.PrimaryWindow.PropertiesWindow.SelectedObjects = new object[] { font1, font2 };
		/// }
		/// </code>
		/// </example>
		object[] SelectedObjects
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the commands toolbar is visible.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if shown; otherwise, <c>false</c>.
		/// </value>
		bool ShowCommands
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the description component is visible.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if shown; otherwise, <c>false</c>.
		/// </value>
		bool ShowDescription
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the toolbar is visible.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if shown; otherwise, <c>false</c>.
		/// </value>
		bool ShowToolbar
		{
			get;
			set;
		}
	}
}
