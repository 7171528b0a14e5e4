/*
 * Enables file drops on one control by turning on AllowDrop and handling its drag events. On a
 * drop it stores the file list and raises FilesDropped. Dispose detaches both handlers and drops
 * the control.
 */
using System;
using System.Windows.Forms;

namespace Cyotek.GifAnimator.Windows.Forms
{
  /// <summary>
  /// Accepts files dragged from the shell onto a control and reports them through <see cref="FilesDropped"/>.
  /// </summary>
  public class FileDropHandler : IDisposable
  {
    #region Fields

    private Control _control;

    #endregion

    #region Constructors

    public FileDropHandler(Control control)
    {
      _control = control;
      // Without AllowDrop the control raises no drag events.
      _control.AllowDrop = true;
      _control.DragEnter += this.ControlDragEnter;
      _control.DragDrop += this.ControlDragDrop;
    }

    #endregion

    #region Events

    public event EventHandler FilesDropped;

    #endregion

    #region Properties

    public string[] DroppedFiles { get; private set; }

    #endregion

    #region Methods

    /// <summary>
    /// Clearing the control makes a second Dispose call do nothing. AllowDrop is left set to true.
    /// </summary>
    public void Dispose()
    {
      if (_control != null)
      {
        _control.DragEnter -= this.ControlDragEnter;
        _control.DragDrop -= this.ControlDragDrop;
        _control = null;
      }
    }

    private void ControlDragDrop(object sender, DragEventArgs e)
    {
      // A drop is ignored unless it carries a non-empty string array of file names. DroppedFiles
      // keeps the last accepted list.
      if (e.Data.GetData(DataFormats.FileDrop) is string[] fileNames && fileNames.Length != 0)
      {
        this.DroppedFiles = fileNames;
        this.FilesDropped?.Invoke(this, EventArgs.Empty);
      }
    }

    private void ControlDragEnter(object sender, DragEventArgs e)
    {
      // Copy is shown only for shell file drops. Any other data gets None, which refuses the drop.
      e.Effect = e.Data.GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.Copy : DragDropEffects.None;
    }

    #endregion
  }
}
