using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
	/// <summary>
	/// Defines a contract for a CWAF theme.
	/// </summary>
	public interface ITheme
	{
		/// <summary>
		/// The main background color
		/// </summary>
		/// <value>The main background color.</value>
		Color BackColor { get; }

		/// <summary>
		/// The color of buttons
		/// </summary>
		/// <value>A <see cref="System.Drawing.Color"/> enumeration defining the color of buttons</value>
		Color ButtonColor { get; }

		/// <summary>
		/// The color of table items.
		/// </summary>
		/// <value>A <see cref="System.Collections.Generic.IDictionary{TKey,TValue}"/> instance for lookup the color of table items.</value>
		IDictionary<string, Color> ColorTable { get; }

		/// <summary>
		/// The render mode to use
		/// </summary>
		/// <value>The render mode to use for docking suite elements</value>
		DockPanelRenderMode DockPanelRenderMode { get; }

		/// <summary>
		/// The main foreground color
		/// </summary>
		/// <value>The main foreground color.</value>
		Color ForeColor { get; }

		/// <summary>
		/// Whether this theme uses a dark background
		/// </summary>
		/// <value>True if the theme is a dark theme, false if not</value>
		bool IsDark { get; }

		/// <summary>
		/// Gets a value indicating how to render the tool strip.
		/// </summary>
		/// <value>The status strip render mode.</value>
		ToolStripRenderMode StatusStripRenderMode { get; }

		/// <summary>
		/// The the ToolStripRenderer color table to use in conjunction with <see cref="P:Cyotek.ApplicationServices.Forms.ITheme.ToolStripRenderer"/>.
		/// </summary>
		/// <value>A <see cref="System.Windows.Forms.ProfessionalColorTable"/> instance</value>
		ProfessionalColorTable ToolStripColorTable { get; }

		/// <summary>
		/// Gets a custom <see cref="ToolStripRenderer"/> instance
		/// </summary>
		/// <value>An instance of a <see cref="ToolStripRenderer"/>, or null to use <see cref="ToolStripManager.Renderer">ToolStripManager.Renderer</see></value>
		ToolStripRenderer ToolStripRenderer { get; }

		/// <summary>
		/// Gets the ToolStripManagerRenderMode to use on applying this theme
		/// </summary>
		/// <value>A <see cref="System.Windows.Forms.ToolStripManagerRenderMode"/> enumeration describing which render mode to use</value>
		ToolStripManagerRenderMode ToolStripRenderMode { get; }

		/// <summary>
		/// Whether to use the rendering code in <see cref="Cyotek.Drawing.WindowsFormsRenderer"/>
		/// </summary>
		/// <value>True to use custom rendering, false otherwise</value>
		bool UseVisualStyles { get; }
	}
}
