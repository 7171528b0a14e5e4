/*
 * Holds the string keys that name menus and the standard toolbar; menu keys share the "Menu."
 * prefix and the toolbar key uses "Toolbar.".
 */
namespace Cyotek.ApplicationServices.Windows.Forms
{
	/// <summary>
	/// Defines common names used throughout a CWAF application.
	/// </summary>
	public static class StandardNames
	{
		/// <summary>
		/// These are const, so their values are compiled into referencing code, which must be
		/// rebuilt to see a changed value.
		/// </summary>
		public const string EditMenuName = "Menu.Edit";

		public const string FeedbackMenuName = "Menu.Feedback";

		public const string FileMenuName = "Menu.File";

		public const string HelpMenuName = "Menu.Help";

		public const string OpenContainingFolderMenuName = "Menu.OpenContainingFolder";

		public const string OtherWindowsMenuName = "Menu.OtherWindows";

		public const string SetHelpPreferenceMenuName = "Menu.SetHelpPreference";

		public const string StandardToolbarName = "Toolbar.Standard";

		public const string ToolsbarsMenuName = "Menu.Toolbars";

		public const string ToolsMenuName = "Menu.Tools";

		public const string ViewMenuName = "Menu.View";

		public const string WindowMenuName = "Menu.Window";
	}
}
