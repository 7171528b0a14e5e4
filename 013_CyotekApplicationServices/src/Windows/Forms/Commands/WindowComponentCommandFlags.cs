using System;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
	/// <summary>
	/// Defines the flags for a WindowComponentCommand.
	/// </summary>
	[Flags]
	public enum WindowComponentCommandFlags
	{
		/// <summary>
		/// No flags are checked.
		/// </summary>
		None = 0,

		/// <summary>
		/// Defines the command can be used in MDI children.
		/// </summary>
		AllowSystemMdi = 1,

		/// <summary>
		/// Defines the command can be used in the ActiveType.
		/// </summary>
		AllowActiveType = 2,

		/// <summary>
		/// The default flags.
		/// </summary>
		Default = AllowSystemMdi
	}
}
