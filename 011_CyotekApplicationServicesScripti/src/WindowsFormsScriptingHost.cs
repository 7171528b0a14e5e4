using System.Windows.Forms;

using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Scripting
{
    /// <summary>
    /// Provides a set of hosting APIs for the scripting
    /// </summary>
    public sealed class WindowsFormsScriptingHost : IHost
    {
        #region Static Fields

        /// <summary>
        /// Provides a default instance of the scripting host.
        /// </summary>
        public static readonly IHost Default = new WindowsFormsScriptingHost();

        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating whether the host supports user interaction.
        /// </summary>
        /// <value><c>true</c> if the host has user interaction; otherwise, <c>false</c>.</value>
        public bool SupportsInteractivity
        {
            // Always true, so scripts may rely on the alert, confirm and prompt dialogs blocking
            // until the user answers.
            get { return true; }
        }

        #endregion

        #region Interface Implementations

        /// <summary>
        /// When called by a script, the host is expected to show a modal, blocking dialog
        /// with the message and an OK button.
        /// </summary>
        /// <param name="message">The message to display.</param>
        public void ShowAlert(string message)
        {
            // Shown with the warning style, not as a plain information box.
            MessageWindow.Warn(message);
        }

        /// <summary>
        /// When called by a script, the host shows a modal, blocking dialog
        /// with the message and OK and Cancel buttons.
        /// </summary>
        /// <param name="message">The message to display.</param>
        /// <returns><c>true</c> if OK is pressed, otherwise <c>false</c>.</returns>
        public bool ShowConfirm(string message)
        {
            return MessageWindow.Confirm(message);
        }

        /// <summary>
        /// When called by a script, the host shows a modal, blocking dialog box that
        /// allows the user to enter a value. This value is then returned to the script.
        /// </summary>
        /// <param name="message">The message to display.</param>
        /// <param name="defaultValue">The default value that the users changes.</param>
        /// <returns><b>null</b> if the user cancels prompt window, otherwise a <see cref="T:System.String" /> with the user entered value.</returns>
        public string ShowPrompt(string message, string defaultValue)
        {
            // The window title is the application's product name, never a name supplied by the
            // script.
            return InputDialog.ShowInputDialog(message, Application.ProductName, defaultValue);
        }

        #endregion
    }
}
