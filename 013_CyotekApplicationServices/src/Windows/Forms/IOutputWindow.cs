using System;

namespace Cyotek.ApplicationServices.Windows.Forms
{
	/// <summary>
	/// Defines a contract for a window displaying output information.
	/// </summary>
	public interface IOutputWindow : IWindow, IWindowComponent, IApplicationComponent, IActionProcessor, IChanged, IDisposable
	{
		/// <summary>
		/// Gets a <see cref="T:Cyotek.ApplicationServices.Forms.ICommandBarItems"/> that allows manipulation of the items displayed on the
		/// editor's toolbar.
		/// </summary>
		/// <value>A <see cref="T:Cyotek.ApplicationServices.Forms.ICommandBarItems"/> containing the toolbar's buttons.</value>
		ICommandBarItems Items
		{
			get;
		}

		/// <summary>
		/// Notifies any users of the output window that the log has been modified
		/// </summary>
		/// <param name="name">The name of the log</param>
		/// <remarks>Call this method after adding data to a log</remarks>
		void NotifyLogUpdate(string name);

		/// <summary>
		/// Makes the log of a specified name visible
		/// </summary>
		/// <param name="name">The name of the log</param>
		void ShowLog(string name);
	}
}
