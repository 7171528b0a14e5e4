namespace Cyotek.ApplicationServices.PropertySystem
{
	/// <summary>
	/// Defines the type of presentation to use when using a <see cref="Cyotek.Windows.Forms.SelectPropertyEditor"/> UITypeEditor
	/// </summary>
	public enum SelectPropertyEditorType
	{
		/// <summary>
		/// The <see cref="T:System.Windows.Forms.ComboBox">ComboBox</see>/>
		/// </summary>
		DropDownList,

		/// <summary>
		/// The <see cref="T:System.Windows.Forms.ListBox">ListBox</see>
		/// </summary>
		RadioButtonList
	}
}
