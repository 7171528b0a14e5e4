using System;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Defines the progress states available for a progress bar.
  /// </summary>
  [Flags]
  public enum ProgressBarState
  {
    /// <summary>indicates that no progress is displayed.</summary>
    NoProgress = 0x00000000,
    /// <summary>indicates intermediate progress display.
    /// (The exact way in which this state is displayed is defined by each application.)
    /// </summary>
    Indeterminate = 0x00000001,
    /// <summary>indicates normal progress display.</summary>
    Normal = 0x00000002,
    /// <summary>indicates an error occurred. progress is displayed in red,
    /// to indicate the error. (The taskbar also plays the Windows Critical Stop sound.)
    /// This state is sticky; it remains until it is changed or cleared.
    /// </summary>
    Error = 0x00000004,
    /// <summary>indicates that progress is paused.
    /// The display is similar to TBPF_ERROR, but the bar is yellow, to indicate the pause state.
    /// This state is sticky; it remains until it is changed or cleared.
    /// </summary>
    Paused = 0x00000008,

    // names the crawler UI (077) uses for these values
    Marquee = Indeterminate
  }
}
