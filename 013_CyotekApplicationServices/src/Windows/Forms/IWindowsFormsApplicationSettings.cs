using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
	/// <summary>
	/// Defines a contract for common application settings used by <see cref="Cyotek.ApplicationServices.Forms.WindowsFormsApplicationSettings"/>.
	/// </summary>
	public interface IWindowsFormsApplicationSettings : IApplicationSettings, ISettingsKey, INotifyPropertyChanged
	{
		/// <summary>
		/// Occurs when the ActiveTheme property is changed.
		/// </summary>
		event EventHandler ActiveThemeChanged;

		/// <summary>
		/// Gets or sets the active color theme.
		/// </summary>
		/// <value>The active theme.</value>
		ITheme ActiveTheme { get; set; }

		/// <summary>
		/// Gets or sets the color theme.
		/// </summary>
		/// <value>
		/// The name of the color theme.
		/// </value>
		string ColorTheme { get; set; }

		/// <summary>
		/// Gets or sets the log buffer size.
		/// </summary>
		/// <value>
		/// The log buffer size.
		/// </value>
		int LogBufferSize { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the primary window status bar is visible.
		/// </summary>
		/// <value>
		/// <c>true</c> if shown; otherwise, <c>false</c>.
		/// </value>
		/// <remarks>This property is linked to the check state of the "View-&gt;Status Bar" menu item</remarks>
		bool ShowStatusBar { get; set; }

		/// <summary>
		/// De-serializes the specified window metrics.
		/// </summary>
		/// <param name="form">The form.</param>
		bool LoadWindowMetrics(Form form);

		/// <summary>
		/// De-serializes the specified window size.
		/// </summary>
		/// <param name="form">The form.</param>
		bool LoadWindowSize(Form form);

		/// <summary>
		/// De-serializes the specified window state.
		/// </summary>
		/// <param name="form">The form.</param>
		bool LoadWindowState(Form form);

		/// <summary>
		/// Serializes the window metrics.
		/// </summary>
		/// <param name="form">The form.</param>
		void SaveWindowMetrics(Form form);
	}
}
