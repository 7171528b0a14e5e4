/*
 * Extends the segment editor so it mirrors the host application. It copies display settings from
 * the shared settings object into the editor, writes pointer coordinates, selection position and
 * selection size into named status bar panels, and shows named context menus for the selected
 * slice or segment. It also keeps the editor's and the application's selected slice and segment in
 * step, in both directions. Handlers are attached in OnProjectChanged, so BindToApplicationEvents
 * must be set before a project is assigned for the application and settings handlers to be wired.
 * Most application-facing steps do nothing while BindToApplicationEvents is false.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Cyotek.ApplicationServices;
using Cyotek.Drawing;
using Cyotek.Slicr.Ui;
using System.Windows.Forms;
using KeyEventArgs = System.Windows.Forms.KeyEventArgs;

namespace Cyotek.Slicr.ApplicationServices
{
  public class ServicesSegmentEditor : SegmentEditor
  {
    #region Fields

    /// <summary>
    /// Resolved lazily by the Application property from the service manager, then cached after the
    /// first read.
    /// </summary>
    private ISlicrApplication _application;

    private bool _bindToApplicationEvents;

    /// <summary>
    /// Set by the first project change once settings are applied and handlers are wired; nothing
    /// resets it, so later project changes never add those handlers again.
    /// </summary>
    private bool _settingsUpdating;

    #endregion

    #region Properties

    [DefaultValue(false)]
    [Category("Behavior")]
    public virtual bool BindToApplicationEvents
    {
      get { return _bindToApplicationEvents; }
      set { _bindToApplicationEvents = value; }
    }

    private ISlicrApplication Application
    {
      get
      {
        // The explicit cast throws if the host application is not an ISlicrApplication.
        return _application ?? (_application = (ISlicrApplication)ServiceManager.Current.Application);
      }
    }

    private bool Updating
    {
      get { return _settingsUpdating; }
      set { _settingsUpdating = value; }
    }

    #endregion

    #region Methods

    #region ControlEvents

    protected override void OnKeyUp(KeyEventArgs e)
    {
      base.OnKeyUp(e);

      // The Apps (menu) key opens the context menu at the mouse pointer, converted to client
      // coordinates, since there is no click point to use.
      if (e.KeyCode == Keys.Apps)
      {
        this.UpdateContextMenu(PointToClient(Cursor.Position));
      }
    }

    #endregion

    #region Implementation

    private void UpdateSettings()
    {
      SlicrAppSettings settings;

      // The as cast yields null when the current settings are not SlicrAppSettings, and then the
      // editor keeps its existing appearance.
      settings = ServiceManager.Current.Settings as SlicrAppSettings;

      if (settings != null)
      {
        // Every assignment below sits between BeginUpdate and EndUpdate, so an early return added
        // between them would leave EndUpdate unreached.
        this.BeginUpdate();

        this.SelectionColor = settings.SelectionColor;
        this.SelectionWidth = settings.SelectionWidth;

        this.SegmentColor = settings.SegmentColor;

        // The settings' HighlightColor feeds the editor's HoverColor; the two names differ.
        this.HoverColor = settings.HighlightColor;
        this.HighlightSlices = settings.HighlightSlices;

        this.ShowImage = settings.ShowImage;
        this.ShowPixelGrid = settings.ShowPixelGrid;
        this.PixelGridThreshold = settings.PixelGridThreshold;

        this.ExcludedColor = settings.ExclusionColor;

        this.ShowIndexes = settings.ShowSliceIndexes;
        this.ShowNames = settings.ShowSliceNames;

        this.ShowConnections = settings.ShowConnections;
        this.ShowIntersections = settings.ShowIntersections;

        this.EndUpdate();
      }
    }

    private void UpdateStatus(string text)
    {
      if (this.BindToApplicationEvents)
      {
        // The "Notification" panel carries the image coordinate under the pointer, or an empty
        // string.
        this.Application.StatusBar.Buttons["Notification"].Text = text;
      }
    }

    private void UpdateContextMenu(Point point)
    {
      if (this.BindToApplicationEvents)
      {
        // The slice menu wins: with both a slice and a segment selected only the slice menu
        // appears, and with neither selected nothing is shown.
        if (this.SelectedSlice != null)
        {
          this.Application.ContextMenus["Project Explorer/Slice"].Show(this, point);
        }
        else if (this.SelectedSegment != null)
        {
          this.Application.ContextMenus["Project Explorer/Segment"].Show(this, point);
        }
      }
    }

    /// <summary>
    /// Fills the Position and Dimensions panels from the first case that applies: a selection
    /// region with area, a selection drag in progress, the selected slice, the selected segment, or
    /// else blanks for both.
    /// </summary>
    private void UpdateStatusDimensions()
    {
      string position;
      string dimensions;
      bool bind;

      bind = this.BindToApplicationEvents;

      if (bind)
      {
        // Region values are truncated to int, e.g. a region at (10.7, 4.2) sized 20.9 by 5.5 shows
        // (10, 4) and W: 20 H: 5.
        if (this.SelectionRegion.GetArea() > 0F)
        {
          dimensions = string.Format("W: {0} H: {1}", (int)this.SelectionRegion.Width, (int)this.SelectionRegion.Height);
          position = string.Format("({0}, {1})", (int)this.SelectionRegion.X, (int)this.SelectionRegion.Y);
        }
        else if (this.Tool == SegmentEditorTool.Selection && this.IsDragging)
        {
          position = string.Format("({0}, {1})", this.DragOrigin.X, this.DragOrigin.Y);
          // During a drag the dimensions are signed offsets from origin to end, so dragging from
          // (50, 40) to (30, 60) shows (-20, 20).
          dimensions = string.Format("({0}, {1})", this.DragEnd.X - this.DragOrigin.X, this.DragEnd.Y - this.DragOrigin.Y);
        }
        else if (this.SelectedSlice != null)
        {
          position = string.Format("({0}, {1})", this.SelectedSlice.Bounds.X, this.SelectedSlice.Bounds.Y);
          dimensions = string.Format("W: {0} H: {1}", this.SelectedSlice.Bounds.Width, this.SelectedSlice.Bounds.Height);
        }
        else if (this.SelectedSegment != null)
        {
          position = string.Format("({0}, {1})", this.SelectedSegment.Location.X, this.SelectedSegment.Location.Y);
          // A segment's extent is end minus start location, e.g. from (10, 0) to (10, 80) gives
          // (0, 80).
          dimensions = string.Format("({0}, {1})", this.SelectedSegment.EndLocation.X - this.SelectedSegment.Location.X, this.SelectedSegment.EndLocation.Y - this.SelectedSegment.Location.Y);
        }
        else
        {
          dimensions = string.Empty;
          position = string.Empty;
        }

        this.Application.StatusBar.Buttons["Position"].Text = position;
        this.Application.StatusBar.Buttons["Dimensions"].Text = dimensions;
      }
    }

    #endregion

    #region EventHandlers

    private void OnWindowSelectedSegmentChanged(object sender, EventArgs e)
    {
      // Only adopts an application selection that belongs to this editor's project; a selection
      // from elsewhere leaves this editor unchanged.
      if (this.BindToApplicationEvents && this.Project.Segments.Contains(this.Application.SelectedSegment))
      {
        this.SelectedSegment = this.Application.SelectedSegment;
      }
    }

    private void OnWindowSelectedSliceChanged(object sender, EventArgs e)
    {
      if (this.BindToApplicationEvents && this.Project.Slices.Contains(this.Application.SelectedSlice))
      {
        this.SelectedSlice = this.Application.SelectedSlice;
      }
    }

    private void OnSettingsChanged(object sender, EventArgs e)
    {
      this.UpdateSettings();
    }

    private void OnProjectSegmentChanged(object sender, SegmentEventArgs e)
    {
      // Only edits to the currently selected segment refresh the status readout.
      if (e.Segment == this.SelectedSegment)
      {
        this.UpdateStatusDimensions();
      }
    }

    private void OnProjectSliceChanged(object sender, SliceEventArgs e)
    {
      if (e.Slice == this.SelectedSlice)
      {
        this.UpdateStatusDimensions();
      }
    }

    private void OnSettingsPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      this.UpdateSettings();
    }

    #endregion

    #endregion

    #region SegmentEditor Overrides

    protected override void OnMouseLeave(EventArgs e)
    {
      // Clears the notification panel so the last pointer coordinate does not linger once the
      // pointer leaves.
      this.UpdateStatus(string.Empty);
      base.OnMouseLeave(e);
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      string notification;

      // Outside the image the coordinate readout is cleared rather than left at its last value.
      if (this.IsPointInImage(e.Location))
      {
        Point point;

        point = this.PointToImage(e.Location);

        notification = string.Format("({0}, {1})", point.X, point.Y);
      }
      else
      {
        notification = String.Empty;
      }

      this.UpdateStatus(notification);

      // Refreshes the size readout only while a selection drag is under way.
      if (this.Tool == SegmentEditorTool.Selection)
      {
        if (this.IsDragging)
        {
          this.UpdateStatusDimensions();
        }
      }

      base.OnMouseMove(e);
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);

      // The selection is processed before the right-button check, so UpdateContextMenu picks its
      // menu from the selection as it stands after the click.
      this.ProcessSelection(e.Location);

      if (e.Button == MouseButtons.Right)
      {
        this.UpdateContextMenu(e.Location);
      }
    }

    protected override void OnProjectChanged(EventArgs e)
    {
      base.OnProjectChanged(e);

      // Runs on the first project change only, applying settings and, if bound, subscribing to the
      // settings and application events.
      if (!this.Updating)
      {
        this.Updating = true;

        this.UpdateSettings();

        if (this.BindToApplicationEvents)
        {
          ((Cyotek.ApplicationServices.Settings)ServiceManager.Current.Settings).PropertyChanged += this.OnSettingsPropertyChanged;

          this.Application.SelectedSliceChanged += this.OnWindowSelectedSliceChanged;
          this.Application.SettingsChanged += this.OnSettingsChanged;
          this.Application.SelectedSegmentChanged += this.OnWindowSelectedSegmentChanged;
        }
      }

      // Project handlers are attached on every project change, unlike the guarded ones above.
      this.Project.SegmentChanged += this.OnProjectSegmentChanged;
      this.Project.SliceChanged += this.OnProjectSliceChanged;
    }

    protected override void OnSelectedSegmentChanged(EventArgs e)
    {
      base.OnSelectedSegmentChanged(e);

      if (this.BindToApplicationEvents)
      {
        // Pushes the editor's selection, null included, to the application;
        // OnWindowSelectedSegmentChanged handles the reverse direction.
        this.Application.SelectedSegment = this.SelectedSegment;
      }

      this.UpdateStatusDimensions();
    }

    protected override void OnSelectedSliceChanged(EventArgs e)
    {
      base.OnSelectedSliceChanged(e);

      if (this.BindToApplicationEvents)
      {
        // Pushes the editor's slice selection, null included, to the application;
        // OnWindowSelectedSliceChanged handles the reverse direction.
        this.Application.SelectedSlice = this.SelectedSlice;
      }

      this.UpdateStatusDimensions();
    }

    protected override void OnSelectionRegionChanged(EventArgs e)
    {
      base.OnSelectionRegionChanged(e);

      // Keeps the Position and Dimensions panels current as the selection rectangle changes.
      this.UpdateStatusDimensions();
    }

    #endregion
  }
}
