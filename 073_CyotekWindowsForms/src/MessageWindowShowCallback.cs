using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Represent the method that will handle the show event of a <see cref="MessageWindow"/>
  /// </summary>
  /// <param name="parent">An implementation of <see cref="IWin32Window"/> that will be the parent of the task dialog.</param>
  /// <param name="text">The text to show.</param>
  /// <param name="instructionText">The instruction (main) text.</param>
  /// <param name="caption">The caption to show in the dialog. If no value is supplied, the applications title will be used.</param>
  /// <param name="buttons">Buttons to include on the message window. No buttons will be shown if none are specified (such as a simple progress dialog).</param>
  /// <param name="icon">Icon to show. If showing a task dialog, you are advised to also supply a caption and instruction text in order to show a Win32 MessageBox instead.</param>
  /// <param name="defaultButton">The button to use selected by default. This only affects the Win32 message dialog.</param>
  /// <returns>One of the <see cref="DialogResult"/> values.</returns>
  public delegate DialogResult MessageWindowShowCallback(IWin32Window parent, string text, string instructionText, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton);
}
