namespace Cyotek.ApplicationServices.Windows.Forms
{
	/// <summary>
	/// Defines how DockPanel suite content should be rendered.
	/// </summary>
	public enum DockPanelRenderMode
	{
		/// <summary>
		/// Windows 2000 and Windows XP style rendering
		/// </summary>
		Professional = 0,
		/// <summary>
		/// Office 2003 style rendering
		/// </summary>
		Office2003 = 1,
		/// <summary>
		/// Office 2007 Black style rendering
		/// </summary>
		Office2007Black = 2,
		/// <summary>
		/// Office 2007 Blue style rendering
		/// </summary>
		Office2007Blue = 3,
		/// <summary>
		/// Office 2007 Silver style rendering
		/// </summary>
		Office2007Silver = 4,
		/// <summary>
		/// Same as the active ToolStripManagerRenderMode
		/// </summary>
		System = 5,

		/// <summary>
		/// Mimic the visual styles used in the current theme
		/// </summary>
		VisualStyles = 6,

		/// <summary>
		/// Use a custom renderer
		/// </summary>
		Custom = 7
	}
}
