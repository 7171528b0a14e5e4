/*
 * Describes application-wide editing state: the active project, the active tool, and the selected
 * segment and slice, each paired with its own change event.
 */
#region Directives

using System;
using Cyotek.ApplicationServices;
using Cyotek.Slicr.Ui;

#endregion


namespace Cyotek.Slicr.ApplicationServices
{
  /// <summary>
  /// Implementers must also supply the IApplication and IDirty members.
  /// </summary>
  public interface ISlicrApplication : IApplication, IDirty
  {
    #region Events

    event EventHandler ActiveProjectChanged;

    event EventHandler ActiveToolChanged;

    event EventHandler SelectedSegmentChanged;

    event EventHandler SelectedSliceChanged;

    #endregion

    #region Interfaces

    SlicrProject ActiveProject { get; set; }

    SegmentEditorTool ActiveTool { get; set; }

    Segment SelectedSegment { get; set; }

    Slice SelectedSlice { get; set; }

    #endregion
  }
}
