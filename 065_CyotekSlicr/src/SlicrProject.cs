/*
 * Models a project that cuts one image into rectangular slices. User cut lines (segments) are
 * intersected with the image borders to find corner points, and the points are then grouped into
 * slices. Output options, templates and custom fields are kept alongside, and the whole project is
 * saved to and loaded from an NBT document. Changing a segment only sets RecalculationRequired;
 * reading Points or Slices then runs Calculate, which rebuilds points before slices and matches
 * the new rectangles to existing Slice objects. Each owned collection forwards its changes through
 * OnPropertyChanged, which marks the project dirty, and re-raises them as typed events held in the
 * inherited Events list. SliceImages writes every enabled slice through ExportSlice and then
 * writes each template's output.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Cyotek.Collections;
using Cyotek.Data.Nbt;
using Cyotek.Drawing;
using Cyotek.Drawing.Imaging;
using PathUtility = Cyotek.IO.Path;

namespace Cyotek.Slicr
{
  public partial class SlicrProject : PropertyNotificationObject, IDirty, ISerialize, ICloneable, IDisposable
  {
    #region Constants

    /// <summary>
    /// Token pattern for slice file names; the constructor assigns the same literal to
    /// OutputOptions.FileName, and GetFormattedFileName replaces each $( ) token from the fields it
    /// builds.
    /// </summary>
    public const string DefaultFileNameFormat = "$(ImageFileNameWithoutExtension)-$(SliceIndex).$(SliceExt)";

    #endregion

    #region Static Fields

    /// <summary>
    /// Each static key is a distinct object used only as the lookup key for one event in the
    /// inherited Events list, so only its identity matters.
    /// </summary>
    private static readonly object _customFieldAddedKey = new object();

    private static readonly object _customFieldChangedKey = new object();

    private static readonly object _customFieldRemovedKey = new object();

    private static readonly object _exportedSliceKey = new object();

    private static readonly object _exportingSliceKey = new object();

    private static readonly object _projectLoadedKey = new object();

    private static readonly object _projectSavedKey = new object();

    private static readonly object _segmentAddedKey = new object();

    private static readonly object _segmentChangedKey = new object();

    private static readonly object _segmentRemovedKey = new object();

    private static readonly object _sliceAddedKey = new object();

    private static readonly object _sliceChangedKey = new object();

    private static readonly object _slicedImageKey = new object();

    private static readonly object _slicedProjectKey = new object();

    private static readonly object _sliceRemovedKey = new object();

    private static readonly object _slicingImageKey = new object();

    private static readonly object _slicingProjectKey = new object();

    private static readonly object _templateAddedKey = new object();

    private static readonly object _templateChangedKey = new object();

    private static readonly object _templateRemovedKey = new object();

    #endregion

    #region Fields

    private bool _alwaysOverwrite;

    private string _comments;

    private CustomFieldCollection _customFields;

    /// <summary>
    /// Filled on the first read of Image from ImageFileName, or by LoadImage; disposed by LoadImage
    /// and Dispose.
    /// </summary>
    private Image _image;

    private string _imageFileName;

    /// <summary>
    /// Set by OnPropertyChanged for any property change other than IsDirty itself; cleared by the
    /// constructor, Load and Save.
    /// </summary>
    private bool _isDirty;

    private ProjectOutputOptions _outputOptions;

    /// <summary>
    /// Corner points from the last CalculatePoints run; the Points setter keeps this non-null.
    /// </summary>
    private SegmentPoint[] _points;

    private SegmentCollection _segments;

    /// <summary>
    /// Pixel size of the image, used as the outer border for cut lines, AutoSlice grids and the
    /// whole-image check in CalculateSlices; set by LoadImage or read from the saved project.
    /// </summary>
    private Size _size;

    private SliceCollection _slices;

    private TemplateCollection _templates;

    private bool _isDisposed;

    /// <summary>
    /// Path of the project file. Relative image paths and output folders are resolved against its
    /// directory, and Load and Save update it.
    /// </summary>
    private string _fileName;

    /// <summary>
    /// Results of the last SliceImages run that finished without throwing.
    /// </summary>
    private SliceResultCollection _lastBuildResults;

    private int _version;

    /// <summary>
    /// Slices dropped by CalculateSlices because no new region shared an edge with them; later
    /// recalculations hand them back to new regions that overlap their old bounds.
    /// </summary>
    private SliceCollection _orphanedSlices;

    /// <summary>
    /// Set when segments change; the Points and Slices getters test it and run Calculate before
    /// returning.
    /// </summary>
    private bool _recalculationRequired;

    #endregion

    #region Constructors

    /// <summary>
    /// Finalizer path: Dispose(false) only marks the project disposed and leaves the managed Image
    /// alone.
    /// </summary>
    ~SlicrProject()
    {
      this.Dispose(false);
    }

    public SlicrProject()
    {
      this.Version = 101;
      this.CustomFields = new CustomFieldCollection();
      this.Templates = new TemplateCollection();
      this.Segments = new SegmentCollection();
      // Project-wide defaults; a slice whose own file name is empty, format is None or JPEG level
      // is zero falls back to these through GetOptions.
      this.OutputOptions = new ProjectOutputOptions
                           {
                             FileName = "$(ImageFileNameWithoutExtension)-$(SliceIndex).$(SliceExt)",
                             ImageFormat = SliceImageFormat.Png,
                             LeadingZeroStyle = LeadingZeroStyle.Auto
                           };
      this.Slices = new SliceCollection();
      this.Points = new SegmentPoint[0];
      this.OrphanedSlices = new SliceCollection();
      // Cleared last, so a newly built project starts clean even if the assignments above marked
      // it dirty.
      this.IsDirty = false;
    }

    #endregion

    #region Events

    /// <summary>
    /// Each event accessor stores its handler in Events under its own static key, and the matching
    /// On method fetches the combined delegate by that key and invokes it if present.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler<CustomFieldEventArgs> CustomFieldAdded
    {
      add { this.Events.AddHandler(_customFieldAddedKey, value); }
      remove { this.Events.RemoveHandler(_customFieldAddedKey, value); }
    }

    [Category("CustomFieldEventArgs")]
    public event EventHandler<CustomFieldEventArgs> CustomFieldChanged
    {
      add { this.Events.AddHandler(_customFieldChangedKey, value); }
      remove { this.Events.RemoveHandler(_customFieldChangedKey, value); }
    }

    [Category("Property Changed")]
    public event EventHandler<CustomFieldEventArgs> CustomFieldRemoved
    {
      add { this.Events.AddHandler(_customFieldRemovedKey, value); }
      remove { this.Events.RemoveHandler(_customFieldRemovedKey, value); }
    }

    [Category("Property Changed")]
    public event EventHandler<ExportSliceEventArgs> ExportedSlice
    {
      add { this.Events.AddHandler(_exportedSliceKey, value); }
      remove { this.Events.RemoveHandler(_exportedSliceKey, value); }
    }

    /// <summary>
    /// Raised by ExportSlice before any file is written; a handler that sets Cancel skips the write
    /// and the ExportedSlice event.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler<CancelExportSliceEventArgs> ExportingSlice
    {
      add { this.Events.AddHandler(_exportingSliceKey, value); }
      remove { this.Events.RemoveHandler(_exportingSliceKey, value); }
    }

    [Category("Property Changed")]
    public event EventHandler ProjectLoaded
    {
      add { this.Events.AddHandler(_projectLoadedKey, value); }
      remove { this.Events.RemoveHandler(_projectLoadedKey, value); }
    }

    [Category("Property Changed")]
    public event EventHandler ProjectSaved
    {
      add { this.Events.AddHandler(_projectSavedKey, value); }
      remove { this.Events.RemoveHandler(_projectSavedKey, value); }
    }

    [Category("Property Changed")]
    public event EventHandler<SegmentEventArgs> SegmentAdded
    {
      add { this.Events.AddHandler(_segmentAddedKey, value); }
      remove { this.Events.RemoveHandler(_segmentAddedKey, value); }
    }

    [Category("Property Changed")]
    public event EventHandler<SegmentEventArgs> SegmentChanged
    {
      add { this.Events.AddHandler(_segmentChangedKey, value); }
      remove { this.Events.RemoveHandler(_segmentChangedKey, value); }
    }

    [Category("Property Changed")]
    public event EventHandler<SegmentEventArgs> SegmentRemoved
    {
      add { this.Events.AddHandler(_segmentRemovedKey, value); }
      remove { this.Events.RemoveHandler(_segmentRemovedKey, value); }
    }

    [Category("Property Changed")]
    public event EventHandler<SliceEventArgs> SliceAdded
    {
      add { this.Events.AddHandler(_sliceAddedKey, value); }
      remove { this.Events.RemoveHandler(_sliceAddedKey, value); }
    }

    [Category("Property Changed")]
    public event EventHandler<SliceEventArgs> SliceChanged
    {
      add { this.Events.AddHandler(_sliceChangedKey, value); }
      remove { this.Events.RemoveHandler(_sliceChangedKey, value); }
    }

    [Category("Property Changed")]
    public event EventHandler SlicedImage
    {
      add { this.Events.AddHandler(_slicedImageKey, value); }
      remove { this.Events.RemoveHandler(_slicedImageKey, value); }
    }

    [Category("Property Changed")]
    public event EventHandler SlicedProject
    {
      add { this.Events.AddHandler(_slicedProjectKey, value); }
      remove { this.Events.RemoveHandler(_slicedProjectKey, value); }
    }

    [Category("Property Changed")]
    public event EventHandler<SliceEventArgs> SliceRemoved
    {
      add { this.Events.AddHandler(_sliceRemovedKey, value); }
      remove { this.Events.RemoveHandler(_sliceRemovedKey, value); }
    }

    [Category("Property Changed")]
    public event EventHandler SlicingImage
    {
      add { this.Events.AddHandler(_slicingImageKey, value); }
      remove { this.Events.RemoveHandler(_slicingImageKey, value); }
    }

    [Category("Property Changed")]
    public event EventHandler SlicingProject
    {
      add { this.Events.AddHandler(_slicingProjectKey, value); }
      remove { this.Events.RemoveHandler(_slicingProjectKey, value); }
    }

    [Category("Property Changed")]
    public event EventHandler<TemplateEventArgs> TemplateAdded
    {
      add { this.Events.AddHandler(_templateAddedKey, value); }
      remove { this.Events.RemoveHandler(_templateAddedKey, value); }
    }

    [Category("Property Changed")]
    public event EventHandler<TemplateEventArgs> TemplateChanged
    {
      add { this.Events.AddHandler(_templateChangedKey, value); }
      remove { this.Events.RemoveHandler(_templateChangedKey, value); }
    }

    [Category("Property Changed")]
    public event EventHandler<TemplateEventArgs> TemplateRemoved
    {
      add { this.Events.AddHandler(_templateRemovedKey, value); }
      remove { this.Events.RemoveHandler(_templateRemovedKey, value); }
    }

    #endregion

    #region Properties

    public bool AlwaysOverwrite
    {
      get { return this._alwaysOverwrite; }
      set { this.UpdateAssignment(ref this._alwaysOverwrite, value); }
    }

    public string Comments
    {
      get { return this._comments; }
      set { this.UpdateAssignment(ref this._comments, value); }
    }

    /// <summary>
    /// Assigning a different collection makes this project its owner and hooks its collection, item
    /// and property changes into the handlers below; null is stored without hooks.
    /// </summary>
    public CustomFieldCollection CustomFields
    {
      get { return this._customFields; }
      set
      {
        if (this.UpdateAssignment(ref this._customFields, value))
        {
          if (value != null)
          {
            value.Owner = this;
            value.CollectionChanged += this.CustomFieldsCollectionChanged;
            value.ItemPropertyChanged += this.CustomFields_ItemPropertyChanged;
            value.PropertyChanged += this.CustomFieldsPropertyChanged;
          }
        }
      }
    }

    /// <summary>
    /// A plain field write: changing FileName raises no notification and does not mark the project
    /// dirty.
    /// </summary>
    public string FileName
    {
      get { return this._fileName; }
      set { this._fileName = value; }
    }

    [Browsable(false)]
    public Image Image
    {
      get
      {
        // Lazy load: when no image is held but a file name is, the bitmap is read through
        // ImageHelpers.LoadUnlockedBitmap and cached.
        if (this._image == null && !string.IsNullOrEmpty(this.ImageFileName))
        {
          this.Image = ImageHelpers.LoadUnlockedBitmap(this.ImageFileName);
        }

        return this._image;
      }
      set { this._image = value; }
    }

    public string ImageFileName
    {
      get { return this._imageFileName; }
      set { this.UpdateAssignment(ref this._imageFileName, value); }
    }

    [Browsable(false)]
    public bool IsDirty
    {
      get { return this._isDirty; }
      set { this._isDirty = value; }
    }

    [Browsable(false)]
    public bool IsDisposed
    {
      get { return this._isDisposed; }
      protected set { this._isDisposed = value; }
    }

    public SliceResultCollection LastBuildResults
    {
      get { return this._lastBuildResults; }
      protected set { this._lastBuildResults = value; }
    }

    /// <summary>
    /// The handler only forwards an OutputOptions change as a project property change, which marks
    /// the project dirty.
    /// </summary>
    public ProjectOutputOptions OutputOptions
    {
      get { return this._outputOptions; }
      set
      {
        if (this.UpdateAssignment(ref this._outputOptions, value))
        {
          if (value != null)
          {
            value.PropertyChanged += this.OutputOptions_PropertyChanged;
          }
        }
      }
    }

    [Browsable(false)]
    public IEnumerable<SegmentPoint> Points
    {
      get
      {
        // Reading Points brings them up to date with the current segments before returning.
        if (this.RecalculationRequired)
        {
          this.Calculate();
        }
        return this._points;
      }
      // Null becomes an empty array and anything else is copied with ToArray, so the stored array
      // is never shared with the caller's sequence.
      protected set { this._points = value == null ? new SegmentPoint[0] : value.ToArray(); }
    }

    public SegmentCollection Segments
    {
      get { return this._segments; }
      set
      {
        if (this.UpdateAssignment(ref this._segments, value))
        {
          // A different segment collection invalidates the cached points and slices.
          this.RecalculationRequired = true;

          if (value != null)
          {
            value.Owner = this;
            value.CollectionChanged += this.Segments_CollectionChanged;
            value.PropertyChanged += this.Segments_PropertyChanged;
            value.ItemPropertyChanged += this.Segments_ItemPropertyChanged;
          }
        }
      }
    }

    public Size Size
    {
      get { return this._size; }
      set { this.UpdateAssignment(ref this._size, value); }
    }

    public SliceCollection Slices
    {
      get
      {
        // Reading Slices recalculates first when needed; CalculateSlices reads this getter only
        // after Calculate has cleared the flag, so it does not re-enter.
        if (this.RecalculationRequired)
        {
          this.Calculate();
        }
        return this._slices;
      }
      set
      {
        if (this.UpdateAssignment(ref this._slices, value))
        {
          if (value != null)
          {
            value.Owner = this;
            value.CollectionChanged += this.Slices_CollectionChanged;
            value.PropertyChanged += this.Slices_PropertyChanged;
            value.ItemPropertyChanged += this.Slices_ItemPropertyChanged;
          }
        }
      }
    }

    public TemplateCollection Templates
    {
      get { return this._templates; }
      set
      {
        if (this.UpdateAssignment(ref this._templates, value))
        {
          if (value != null)
          {
            value.Owner = this;
            value.CollectionChanged += this.Templates_CollectionChanged;
            value.ItemPropertyChanged += this.Templates_ItemPropertyChanged;
            value.PropertyChanged += this.Templates_PropertyChanged;
          }
        }
      }
    }

    [Browsable(false)]
    public int Version
    {
      get { return this._version; }
      protected set { this._version = value; }
    }

    /// <summary>
    /// Holds Slice objects kept aside by CalculateSlices; see _orphanedSlices.
    /// </summary>
    public SliceCollection OrphanedSlices
    {
      get { return this._orphanedSlices; }
      protected set { this._orphanedSlices = value; }
    }

    public bool RecalculationRequired
    {
      get { return this._recalculationRequired; }
      protected set { this._recalculationRequired = value; }
    }

    #endregion

    #region Methods

    public static bool IsValidProject(string fileName)
    {
      // Save writes GetType().FullName as the root name, so a file saved by a plain SlicrProject
      // passes this check.
      return NbtDocument.GetDocumentName(fileName) == typeof(SlicrProject).FullName;
    }

    /// <summary>
    /// Builds an empty project and runs Load on it, so all of Load's checks and exceptions apply.
    /// </summary>
    public static SlicrProject LoadProject(string fileName)
    {
      SlicrProject result;

      result = new SlicrProject();
      result.Load(fileName);

      return result;
    }

    /// <summary>
    /// Intersects two line segments in parametric form. The result is Point.Empty when they are
    /// parallel or do not meet, which callers read as no intersection.
    /// </summary>
    private static Point ComputeIntersect(Point start1, Point end1, Point start2, Point end2)
    {
      int x;
      int y;
      float denominator;

      x = 0;
      y = 0;
      // Cross product of the two direction vectors; zero means parallel or collinear segments,
      // which are treated as not crossing.
      denominator = (end1.X - start1.X) * (end2.Y - start2.Y) - (end1.Y - start1.Y) * (end2.X - start2.X);

      if (denominator != 0f)
      {
        float first;
        float second;

        // first and second are the positions of the crossing along each segment, from 0 at the
        // start to 1 at the end. Example: horizontal (0,5)-(10,5) and vertical (3,0)-(3,10) give
        // denominator 100, first 30/100 = 0.3 and second 50/100 = 0.5.
        first = ((start1.Y - start2.Y) * (end2.X - start2.X) - (start1.X - start2.X) * (end2.Y - start2.Y)) / denominator;
        second = ((start1.Y - start2.Y) * (end1.X - start1.X) - (start1.X - start2.X) * (end1.Y - start1.Y)) / denominator;

        // Both parameters must pass Between for the crossing to lie on both segments; in the
        // example, x = 0 + 0.3 * 10 = 3 and y = 5, giving (3,5).
        if (first.Between(0f, 1f) && second.Between(0f, 1f))
        {
          x = Convert.ToInt32(start1.X + first * (end1.X - start1.X));
          y = Convert.ToInt32(start1.Y + first * (end1.Y - start1.Y));
        }
      }

      // A true crossing at (0,0) is indistinguishable from no crossing; the image-edge segments
      // that start there flag that corner through UpdatePoint instead.
      return new Point(x, y);
    }

    /// <summary>
    /// The shorter overloads fill in Edge mode, clearing existing segments, no padding and no
    /// margin.
    /// </summary>
    public void AutoSlice(int columns, int rows, AutoSliceMode mode)
    {
      this.AutoSlice(columns, rows, mode, AutoSliceBoxMode.Edge);
    }

    public void AutoSlice(int columns, int rows, AutoSliceMode mode, AutoSliceBoxMode sliceMode)
    {
      this.AutoSlice(columns, rows, mode, sliceMode, true);
    }

    public void AutoSlice(int columns, int rows, AutoSliceMode mode, AutoSliceBoxMode sliceMode, bool clearExisting)
    {
      this.AutoSlice(columns, rows, mode, sliceMode, BoxPadding.Empty, Size.Empty, clearExisting);
    }

    /// <summary>
    /// Builds a grid of cut lines either from a fixed cell size or by dividing the image. In Edge
    /// mode it adds full-length lines and then enables only slices that are grid cells or were
    /// already enabled. In Box mode it adds a rectangle per cell.
    /// </summary>
    public virtual void AutoSlice(int columns, int rows, AutoSliceMode mode, AutoSliceBoxMode sliceMode, BoxPadding padding, Size margin, bool clearExisting)
    {
      if (clearExisting)
      {
        this.Segments.Clear();
      }

      int width;
      int height;
      
      // Bounds of the slices enabled before the new lines are added; reading Slices here
      // recalculates first if the segments are out of date.
      List<Rectangle> preExisting = this.Slices.Where(x => x.Enabled).Select(x => x.Bounds).ToList();

      switch (mode)
      {
        // In Fixed mode, columns and rows are taken as the cell width and height in pixels.
        case AutoSliceMode.Fixed:
          width = columns;
          height = rows;
          break;
        // Grid mode shares the space left after padding and the gaps between cells. Example: width
        // 100, four columns, no padding, margin width 2 gives (100 - 2 * 3) / 4 = 23 after integer
        // division. Zero columns or rows divides by zero here.
        case AutoSliceMode.Grid:
          width = (this.Size.Width - (padding.Horizontal + margin.Width * (columns - 1))) / columns;
          height = (this.Size.Height - (padding.Vertical + margin.Height * (rows - 1))) / rows;
          break;
        default:
          throw new ArgumentException("Mode", nameof(mode));
      }

      // Cells narrower or shorter than 2 pixels are rejected before any segment is added, though
      // existing segments may already have been cleared.
      if (width < 2)
      {
        throw new ArgumentException("Grid is too restricted. The resulting width was too small.", nameof(columns));
      }

      if (height < 2)
      {
        throw new ArgumentException("Grid is too restricted. The resulting height was too small.", nameof(rows));
      }

      switch (sliceMode)
      {
        // Edge mode places padding lines only where that side of the padding is non-zero, then a
        // full-width or full-height line at the start of each row and column.
        case AutoSliceBoxMode.Edge:
          if (padding.Left != 0)
          {
            this.Segments.Add(padding.Left, 0, this.Size.Height, SegmentOrientation.Vertical);
          }

          if (padding.Right != 0)
          {
            this.Segments.Add(this.Size.Width - padding.Right, 0, this.Size.Height, SegmentOrientation.Vertical);
          }

          if (padding.Top != 0)
          {
            this.Segments.Add(0, padding.Top, this.Size.Width, SegmentOrientation.Horizontal);
          }

          if (padding.Bottom != 0)
          {
            this.Segments.Add(0, this.Size.Height - padding.Bottom, this.Size.Width, SegmentOrientation.Horizontal);
          }

          // Rows start at padding.Top and step by cell height plus margin. Example: height 23 and
          // margin 2 put rows at 0, 25, 50 and so on.
          for (int y = padding.Top; y < this.Size.Height - padding.Bottom; y += height + margin.Height)
          {
            this.Segments.Add(0, y, this.Size.Width, SegmentOrientation.Horizontal);

            if (margin.Height != 0)
            {
              // Marks the bottom of the previous row's cell, which lies margin.Height above this
              // row; for the first row it falls above padding.Top.
              this.Segments.Add(0, y - margin.Height, this.Size.Width, SegmentOrientation.Horizontal);
            }
          }

          // Same stepping as the rows, applied to columns with cell width plus margin.
          for (int x = padding.Left; x < this.Size.Width - padding.Right; x += width + margin.Width)
          {
            this.Segments.Add(x, 0, this.Size.Height, SegmentOrientation.Vertical);

            if (margin.Width != 0)
            {
              this.Segments.Add(x - margin.Width, 0, this.Size.Height, SegmentOrientation.Vertical);
            }
          }

          // Adds every grid cell to the allowed bounds, using the same stepping as the line loops,
          // so the cells match the regions the new lines enclose.
          for (int y = padding.Top; y < this.Size.Height - padding.Bottom; y += height + margin.Height)
          {
            for (int x = padding.Left; x < this.Size.Width - padding.Right; x += width + margin.Width)
            {
              preExisting.Add(new Rectangle(x, y, width, height));
            }
          }

          // Slices is read again after the new lines are added, so it reflects them. Gaps and
          // padding strips become disabled slices unless they were enabled before.
          foreach (Slice slice in this.Slices)
          {
            slice.Enabled = preExisting.Contains(slice.Bounds);
          }
          break;

        // Box mode adds an outline for each cell instead of full-length lines and leaves slice
        // enabling alone.
        case AutoSliceBoxMode.Box:
          for (int y = padding.Top; y < this.Size.Height - padding.Bottom; y += height + margin.Height)
          {
            for (int x = padding.Left; x < this.Size.Width - padding.Right; x += width + margin.Width)
            {
              this.Segments.AddRectangle(x, y, width, height);
            }
          }
          break;
      }
    }

    public virtual void Calculate()
    {
      // The flag is cleared before recalculating, so the Slices getter used inside CalculateSlices
      // does not start another Calculate.
      this.RecalculationRequired =  false;
      
      this.CalculatePoints();
      this.CalculateSlices();
    }

    /// <summary>
    /// Deep copy made by serializing into an in-memory NBT root and deserializing into a new
    /// project. Event handlers and the loaded Image are not carried over; the clone loads its image
    /// lazily from ImageFileName.
    /// </summary>
    public SlicrProject Clone()
    {
      SlicrProject clone;
      TagCompound parent;

      parent = new NbtDocument().DocumentRoot;
      ((ISerialize)this).Serialize(this._fileName, parent);
      // The root gets the same name that Save writes, so the round trip matches a saved file.
      parent.Name = this.GetType().FullName;
      // Both steps use this project's file name, so the image path is made relative and then
      // absolute against the same folder.
      clone = new SlicrProject();
      ((ISerialize)clone).Deserialize(this._fileName, parent);

      return clone;
    }

    /// <summary>
    ///   Exports the specified slice, using <see cref="GetOptions" /> to determine the output file name and format.
    /// </summary>
    /// <param name="slice">The slice to export.</param>
    public SliceResult ExportSlice(Slice slice)
    {
      return this.ExportSlice(slice, this.GetOptions(slice));
    }

    /// <summary>
    /// Writes one slice region to disk. It resolves the file name tokens into outputOptions itself,
    /// so the caller's options object is changed. The exporting event may cancel the write, and the
    /// returned result's FileWritten stays unset in that case.
    /// </summary>
    public virtual SliceResult ExportSlice(Slice slice, OutputOptions outputOptions)
    {
      CancelExportSliceEventArgs ce;
      SliceResult result;

      outputOptions.FileName = this.GetFormattedFileName(slice, outputOptions);

      // The result is built before the cancel check, so a cancelled export still reports the
      // resolved file name.
      result = new SliceResult
               {
                 Options = outputOptions,
                 FileName = outputOptions.FileName,
                 Slice = slice
               };

      // allow subscribers to cancel
      ce = new CancelExportSliceEventArgs(slice, outputOptions);
      OnExportingSlice(ce);

      if (!ce.Cancel)
      {
        string path;

        // ensure output directory exists
        path = Path.GetDirectoryName(outputOptions.FileName);
        // A resolved name with no directory part, for example a bare "a.png", is rejected with
        // ArgumentNullException rather than written to the current folder.
        if (string.IsNullOrEmpty(path))
        {
          throw new ArgumentNullException("outputOptions", "The specified options did not resolved to a valid file name.");
        }
        // CreateDirectory does nothing when the folder already exists, so repeated exports are
        // fine.
        Directory.CreateDirectory(path);

        // carve out the target slice region into a separate image. Once we have
        // the new image, we can save it using the format specified on the slice. 
        using (Bitmap bitmap = new Bitmap(slice.Bounds.Width, slice.Bounds.Height))
        {
          using (Graphics graphics = Graphics.FromImage(bitmap))
          {
            Rectangle rectangle = new Rectangle(Point.Empty, bitmap.Size);

            // Copies the slice's pixel rectangle from the source image into the origin of a bitmap
            // of the same size; reading Image may load it from disk first.
            graphics.DrawImage(this.Image, rectangle, slice.Bounds, GraphicsUnit.Pixel);

            // JPEG output is the one format saved with the compression level; every other format
            // goes through ImageFile.Save.
            if (outputOptions.ImageFormat == SliceImageFormat.Jpeg)
            {
              bitmap.SaveAsJpeg(outputOptions.FileName, outputOptions.JpegCompressionLevel);
            }
            else
            {
              ImageFile.Save(bitmap, outputOptions.FileName, outputOptions.ImageFormat);
            }
          }

          // Recorded only after the bitmap has been saved without throwing.
          slice.LastSavedFileName = outputOptions.FileName;
          result.FileWritten = true;
        }

        OnExportedSlice(new ExportSliceEventArgs(slice, outputOptions));
      }

      return result;
    }

    /// <summary>
    /// Resolves folder against the project file's directory. Empty input is returned unchanged, and
    /// so is any folder while the project has no file name.
    /// </summary>
    public string GetAbsoluteDirectoryName(string folder)
    {
      string result;

      if (!string.IsNullOrEmpty(folder))
      {
        string folderName;

        folderName = string.IsNullOrEmpty(this._fileName) ? null : Path.GetDirectoryName(this._fileName);

        result = string.IsNullOrEmpty(folderName) ? folder : PathUtility.GetAbsolutePath(folderName, folder);
      }
      else
      {
        result = folder;
      }

      return result;
    }

    /// <summary>
    /// Resolves fileName against the project file's directory, passing null as the base when the
    /// project has no file name; empty input is returned as given.
    /// </summary>
    public string GetAbsoluteFileName(string fileName)
    {
      string result;

      if (!string.IsNullOrEmpty(fileName))
      {
        result = PathUtility.GetAbsoluteFileName(string.IsNullOrEmpty(this._fileName) ? null : Path.GetDirectoryName(this._fileName), fileName);
      }
      else
      {
        result = fileName;
      }

      return result;
    }

    /// <summary>
    /// Replaces $( ) tokens with project and image file fields only, then expands %VAR% environment
    /// variables; slice tokens are not available here.
    /// </summary>
    public string GetFormattedFileName(string fileName)
    {
      return Environment.ExpandEnvironmentVariables(fileName.MailMerge(this.GetBaseFormattingFields(), "$(", ")"));
    }

    /// <summary>
    /// Expands a slice file name pattern. The slice fields are built only when the pattern holds a
    /// '$', and environment variables are expanded only when it holds a '%'.
    /// </summary>
    public string GetFormattedFileName(Slice slice, OutputOptions options)
    {
      string result;

      result = options.FileName;

      if (result.Contains('$'))
      {
        IDictionary<string, string> fields;
        string sliceIndex;
        string extension;
        string sliceName;
        int index;

        fields = this.GetBaseFormattingFields();
        extension = ImageFormat.GetExtension(options.ImageFormat);

        if (slice != null)
        {
          // Slice numbers in names are 1-based; a null slice gives index 0 and an empty name.
          index = slice.Index + 1;
          sliceName = slice.Name;
        }
        else
        {
          index = 0;
          sliceName = string.Empty;
        }

        // The padding style is read from the project options, not from the options passed in.
        if (this.OutputOptions.LeadingZeroStyle == LeadingZeroStyle.Auto)
        {
          string format;
          int totalDigits;

          totalDigits = this._slices.Count;

          // Pads to the digit count of the current slice total, read from the field without
          // recalculating. Example: 12 slices give format "00", so the first slice becomes "01"; 0
          // to 9 slices give no padding.
          format = new string('0', totalDigits.ToString().Length);
          sliceIndex = index.ToString(format, CultureInfo.InvariantCulture);
        }
        else
        {
          sliceIndex = index.ToString(CultureInfo.InvariantCulture);
        }

        // The base fields come from a fresh dictionary, so adding the slice fields does not affect
        // other calls.
        fields.Add(TokenConstants.SliceIndex, sliceIndex);
        fields.Add(TokenConstants.SliceExt, extension);
        fields.Add(TokenConstants.SliceName, sliceName);

        result = result.MailMerge(fields, "$(", ")");
      }

      if (result.Contains('%'))
      {
        result = Environment.ExpandEnvironmentVariables(result);
      }

      return result;
    }

    /// <summary>
    /// Builds the effective options for a slice by filling any unset slice setting from the project
    /// defaults.
    /// </summary>
    public OutputOptions GetOptions(Slice slice)
    {
      SliceImageFormat format;
      int jpegComp;
      string folder;
      string name;

      format = this.GetSliceFormat(slice);

      // zero is used as an indicator to use the default - we're trying to be smart here
      jpegComp = slice.OutputOptions.JpegCompressionLevel == 0 ? this.OutputOptions.JpegCompressionLevel : slice.OutputOptions.JpegCompressionLevel;

      name = this.GetSliceFileName(slice);
      // The folder comes from PathUtility.GetFirstDirectoryName, given the slice file name, the
      // project file, the image file and the current directory in that order; Path.Combine returns
      // name unchanged when it is already rooted.
      folder = PathUtility.GetFirstDirectoryName(name, this._fileName, this.ImageFileName, Environment.CurrentDirectory);

      return new OutputOptions
             {
               ImageFormat = format,
               JpegCompressionLevel = jpegComp,
               FileName = Path.Combine(folder, name)
             };
    }

    /// <summary>
    /// Mirror of GetAbsoluteDirectoryName: makes folder relative to the project file's directory
    /// when both are known.
    /// </summary>
    public string GetRelativeDirectoryName(string folder)
    {
      string result;

      if (!string.IsNullOrEmpty(folder))
      {
        string folderName;

        folderName = string.IsNullOrEmpty(this._fileName) ? null : Path.GetDirectoryName(this._fileName);

        result = string.IsNullOrEmpty(folderName) ? folder : PathUtility.GetRelativeDirectoryName(folderName, folder);
      }
      else
      {
        result = folder;
      }

      return result;
    }

    /// <summary>
    /// Mirror of GetAbsoluteFileName, producing a path relative to the project file's directory, or
    /// null as the base when the project has no file name.
    /// </summary>
    public string GetRelativeFileName(string fileName)
    {
      string result;

      if (!string.IsNullOrEmpty(fileName))
      {
        result = PathUtility.GetRelativeFileName(string.IsNullOrEmpty(this._fileName) ? null : Path.GetDirectoryName(this._fileName), fileName);
      }
      else
      {
        result = fileName;
      }

      return result;
    }

    /// <summary>
    /// An empty slice file name falls back to the project pattern.
    /// </summary>
    public string GetSliceFileName(Slice slice)
    {
      return string.IsNullOrEmpty(slice.OutputOptions.FileName) ? this.OutputOptions.FileName : slice.OutputOptions.FileName;
    }

    /// <summary>
    /// SliceImageFormat.None on a slice means "use the project format".
    /// </summary>
    public SliceImageFormat GetSliceFormat(Slice slice)
    {
      return slice.OutputOptions.ImageFormat == SliceImageFormat.None ? this.OutputOptions.ImageFormat : slice.OutputOptions.ImageFormat;
    }

    /// <summary>
    /// Reloads from the stored file name, so it throws ArgumentNullException for a project that was
    /// never saved or loaded.
    /// </summary>
    public void Load()
    {
      this.Load(this._fileName);
    }

    /// <summary>
    /// Validates in order: empty name, missing file, then a root name that is not SlicrProject. The
    /// document is loaded only after all three checks pass.
    /// </summary>
    public virtual void Load(string fileName)
    {
      if (string.IsNullOrEmpty(fileName))
      {
        throw new ArgumentNullException(nameof(fileName));
      }
      
      if (!File.Exists(fileName))
      {
        throw new FileNotFoundException($"Unable to find file '{fileName}'.", nameof(fileName));
      }

      if (!IsValidProject(fileName))
      {
        throw new ArgumentException("The specified file is not a valid Slicr project.", nameof(fileName));
      }

      NbtDocument document;

      document = NbtDocument.LoadDocument(fileName);

      // Stored before deserializing, so path helpers used during loading already resolve against
      // the new folder.
      this._fileName = fileName;

      this.Deserialize(fileName, document.DocumentRoot);
      // Deserializing touches change-tracked properties, so dirty state is reset after it.
      this.IsDirty = false;

      this.OnProjectLoaded(EventArgs.Empty);
    }

    /// <summary>
    /// Replaces the image with one from disk and updates the name and the size used for slicing;
    /// the name and size changes mark the project dirty.
    /// </summary>
    public virtual void LoadImage(string imageFileName)
    {
      Image image;

      // Reading Image may first lazy-load the current file, and the result is disposed either way
      // before the new image is loaded.
      image = this.Image;

      if (image != null)
      {
        image.Dispose();
      }

      this.Image = ImageFile.Load(imageFileName);
      this.ImageFileName = imageFileName;
      // Size follows the newly loaded image, which moves the border segments used by
      // CalculatePoints.
      this.Size = this.Image.Size;
    }

    public void Save()
    {
      this.Save(this._fileName);
    }

    /// <summary>
    /// Writes the project as an NBT document. An extension equal to
    /// SlicrStrings.UncompressedExtension selects XML, and any other extension selects binary.
    /// </summary>
    public virtual void Save(string fileName)
    {
      NbtDocument document;
      TagCompound parent;

      // Path.GetExtension returns null for a null name, so this runs before the null check without
      // throwing.
      bool debug = Path.GetExtension(fileName) == SlicrStrings.UncompressedExtension;
      NbtFormat format = debug ? NbtFormat.Xml : NbtFormat.Binary;

      if (string.IsNullOrEmpty(fileName))
      {
        throw new ArgumentNullException(nameof(fileName));
      }

      document = new NbtDocument {Format = format};
      parent = document.DocumentRoot;

      // The root name is what IsValidProject compares when the file is opened later.
      parent.Name = this.GetType().FullName;

      // Serialized against the destination path, so the image path is stored relative to where the
      // file is written.
      this.Serialize(fileName, parent);

      document.Save(fileName);

      // Updated only after document.Save returns, so a failed save keeps the previous file name
      // and dirty state.
      this._fileName = fileName;

      this.IsDirty = false;
      this.OnProjectSaved(EventArgs.Empty);
    }

    /// <summary>
    /// Runs a full build: exports every enabled slice, then writes each template with both an
    /// output name and content. SlicedProject is raised even when a step throws, but
    /// LastBuildResults is replaced only when every step succeeds.
    /// </summary>
    public virtual SliceResultCollection SliceImages()
    {
      if (string.IsNullOrEmpty(this.ImageFileName))
      {
        throw new InvalidOperationException("An image file name has not been set.");
      }

      this.OnSlicingProject(EventArgs.Empty);
      
      try
      {
        List<SliceResult> results;

        // Reading Slices recalculates first if needed; disabled slices are skipped and get no
        // result.
        results = this.Slices.Where(x => x.Enabled).Select(this.ExportSlice).ToList();

        // Templates with an empty output name or empty content are skipped.
        foreach (Template template in this.Templates.Where(x => !string.IsNullOrEmpty(x.OutputFileName) && !string.IsNullOrEmpty(x.Content)))
        {
          string content;
          string fileName;

          content = TemplateRunner.Instance.RunTemplate(template);
          // Template output names get project and image tokens only, then are resolved against the
          // project file's directory.
          fileName = this.GetAbsoluteFileName(this.GetFormattedFileName(template.OutputFileName));

          // Encoding.UTF8 writes a byte order mark at the start of the file, and any existing file
          // is overwritten.
          File.WriteAllText(fileName, content, Encoding.UTF8);

          results.Add(new SliceResult
                      {
                        FileName = fileName,
                        FileWritten = true
                      });
        }

        // Slice results come first, in slice order, followed by one result per written template.
        this.LastBuildResults = new SliceResultCollection(results);
      }
      finally
      {
        // Paired with the earlier SlicingProject event, so listeners always see the end of a
        // build.
        this.OnSlicedProject(EventArgs.Empty);
      }
      
      return this.LastBuildResults;
    }

    /// <summary>
    /// Collects every corner where lines meet, with flags telling in which directions lines leave
    /// the point. The four image borders are added as segments so that slices touching the edges
    /// close.
    /// </summary>
    protected virtual void CalculatePoints()
    {
      SegmentPointCollection points;
      List<Segment> segments;

      segments = new List<Segment>();

      // add four extra segments for each edge of the image
      segments.Add(new Segment(0, 0, this.Size.Height, SegmentOrientation.Vertical));
      segments.Add(new Segment(this.Size.Width, 0, this.Size.Height, SegmentOrientation.Vertical));
      segments.Add(new Segment(0, 0, this.Size.Width, SegmentOrientation.Horizontal));
      segments.Add(new Segment(0, this.Size.Height, this.Size.Width, SegmentOrientation.Horizontal));

      // and then add the user defined ones
      points = new SegmentPointCollection();
      // Disabled user segments play no part in points or slices.
      segments.AddRange(this.Segments.Where(x => x.Enabled));

      // sort the segments first by horizontal then vertical location. This ensures the points are
      // located in the expected top-to-bottom order
      segments.Sort(delegate(Segment lhs, Segment rhs)
                    {
                      int result;
                      Point left;

                      left = lhs.Location;
                      result = left.X.CompareTo(rhs.Location.X);

                      if (result == 0)
                      {
                        left = lhs.Location;
                        result = left.Y.CompareTo(rhs.Location.Y);
                      }

                      return result;
                    });

      // Each segment is compared with every other segment, so each pair is tested twice; the flags
      // are combined with OR, so the second pass adds nothing new.
      foreach (Segment segment in segments)
      {
        // iterate each segment that is currently on the stack, to locate any intersects
        IEnumerable<Segment> intersects;

        // The start of a horizontal segment is flagged Left and its end Right; the start of a
        // vertical segment is flagged Top and its end Bottom, as a crossing inside a segment is
        // below. CalculateSlices matches corners against these flags.
        points.UpdatePoint(segment.Location, segment.Orientation == SegmentOrientation.Horizontal ? SegmentPointConnectionFlags.Left : SegmentPointConnectionFlags.Top);
        points.UpdatePoint(segment.EndLocation, segment.Orientation == SegmentOrientation.Horizontal ? SegmentPointConnectionFlags.Right : SegmentPointConnectionFlags.Bottom);

        intersects = segments.Where(x => x != segment);

        foreach (Segment intersect in intersects)
        {
          // if we have an intersect, ignore anything where the endpoints are the same as we don't
          // want an overlapping point, and ensure the segments don't overlap
          Point e;

          e = ComputeIntersect(segment.Location, segment.EndLocation, intersect.Location, intersect.EndLocation);
          // Example: a vertical line at x = 40 meets the top border at (40,0), inside the border,
          // which gives Left and Right; its own start gives Top.
          if (!e.IsEmpty)
          {
            SegmentPoint sp;

            // Points are shared by location, so several segments meeting at one spot build up the
            // flags of a single point.
            if (!points.TryGetValue(e, out sp))
            {
              sp = new SegmentPoint
                   {
                     X = e.X,
                     Y = e.Y
                   };
              points.Add(sp);
            }

            // A crossing inside the segment means the line runs on both sides of the point, so
            // both directions are flagged; an endpoint already got one flag from UpdatePoint.
            if (e != segment.Location && e != segment.EndLocation)
            {
              if (segment.Orientation == SegmentOrientation.Horizontal)
              {
                sp.Connections |= SegmentPointConnectionFlags.Left | SegmentPointConnectionFlags.Right;
              }
              else
              {
                sp.Connections |= SegmentPointConnectionFlags.Top | SegmentPointConnectionFlags.Bottom;
              }
            }

            // Applies the same rule to the other segment, so a T-junction gets all of the crossing
            // bar's directions but only one from the stem.
            if (e != intersect.Location && e != intersect.EndLocation)
            {
              if (intersect.Orientation == SegmentOrientation.Horizontal)
              {
                sp.Connections |= SegmentPointConnectionFlags.Left | SegmentPointConnectionFlags.Right;
              }
              else
              {
                sp.Connections |= SegmentPointConnectionFlags.Top | SegmentPointConnectionFlags.Bottom;
              }
            }
          }
        }
      }

      // Stored through the setter, which copies the collection into a new array.
      this.Points = points.ToArray();
    }

    /// <summary>
    /// Builds slice rectangles from corner points and reconciles them with the existing Slice
    /// objects, so that names and settings survive line moves. Slices no longer found are kept in
    /// OrphanedSlices for later reuse.
    /// </summary>
    protected virtual void CalculateSlices()
    {
      List<Rectangle> slices;
      List<Slice> unmatched;
      HashSet<Rectangle> items;
      SegmentPoint[] xp;
      SegmentPoint[] yp;
      int target;

      items = new HashSet<Rectangle>();

      // Sorted copies make FirstOrDefault return the nearest match: xp finds the closest point to
      // the right, and yp the closest point below.
      xp = this._points.OrderBy(x => x.X).ToArray();
      yp = this._points.OrderBy(y => y.Y).ToArray();

      // Example: a 100x50 image with one vertical line at x = 40 gives top-left corners at (0,0)
      // and (40,0), which yield the rectangles (0,0,40,50) and (40,0,60,50).
      foreach (SegmentPoint topLeft in this._points.Where(x => (x.Connections & (SegmentPointConnectionFlags.Top | SegmentPointConnectionFlags.Left)) == (SegmentPointConnectionFlags.Top | SegmentPointConnectionFlags.Left)))
      {
        // find the most suitable points for the other corners
        SegmentPoint topRight = xp.FirstOrDefault(x => x.X > topLeft.X && x.Y == topLeft.Y && ((x.Connections & (SegmentPointConnectionFlags.Top | SegmentPointConnectionFlags.Right)) == (SegmentPointConnectionFlags.Top | SegmentPointConnectionFlags.Right)));
        SegmentPoint bottomLeft = yp.FirstOrDefault(x => x.X == topLeft.X && x.Y > topLeft.Y && ((x.Connections & (SegmentPointConnectionFlags.Bottom | SegmentPointConnectionFlags.Left)) == (SegmentPointConnectionFlags.Bottom | SegmentPointConnectionFlags.Left)));

        // if we have points for the alternate corners, and there is a
        // path between them, we can create a shape
        if (topRight != null && bottomLeft != null)
        {
          SegmentPoint bottomRight;

          // The rectangle closes only when the fourth corner exists at the right and bottom
          // positions with matching flags.
          bottomRight = xp.FirstOrDefault(x => x.X == topRight.X && x.Y == bottomLeft.Y && ((x.Connections & (SegmentPointConnectionFlags.Bottom | SegmentPointConnectionFlags.Right)) == (SegmentPointConnectionFlags.Bottom | SegmentPointConnectionFlags.Right)));

          if (bottomRight != null)
          {
            // we have found a bouding box around an empty region, add it
            Rectangle item;

            item = new Rectangle(topLeft.X, topLeft.Y, bottomRight.X - topLeft.X, bottomRight.Y - topLeft.Y);
            // The whole image is always enclosed by the borders and is never a slice, so an image
            // with no enabled cut lines has zero slices.
            if (item.Location != Point.Empty || item.Size != this.Size) // don't add the entire sheet as a slice
            {
              items.Add(item);
            }
          }
        }
      }

      // existing slices which no longer match a calculated region
      unmatched = this.Slices.Where(x => !items.Contains(x.Bounds)).ToList();

      // update existing (remember user can rearrange them)
      slices = new List<Rectangle>(items.Where(x => this.Slices.All(y => y.Bounds != x)));

      // Walks the unmatched slices from last to first, giving each the first remaining new
      // rectangle that shares a full edge with it.
      target = unmatched.Count;

      while (target > 0)
      {
        Slice slice;

        slice = unmatched[target - 1];

        // match against new items sharing an edge with the existing slice
        Rectangle bounds = slices.FirstOrDefault(item => (item.TopLeft() == slice.Bounds.TopLeft() && item.TopRight() == slice.Bounds.TopRight()) || (item.TopLeft() == slice.Bounds.TopLeft() && item.BottomLeft() == slice.Bounds.BottomLeft()) || (item.BottomLeft() == slice.Bounds.BottomLeft() && item.BottomRight() == slice.Bounds.BottomRight()) || (item.TopRight() == slice.Bounds.TopRight() && item.BottomRight() == slice.Bounds.BottomRight()));
        // Example: moving the x = 40 line to x = 30 turns (0,0,40,50) into (0,0,30,50); both share
        // the left edge, so the same Slice object keeps its name and options. FirstOrDefault on an
        // empty match yields Rectangle.Empty.
        if (bounds != Rectangle.Empty)
        {
          slice.Bounds = bounds;
          slices.Remove(bounds);
        }
        else
        {
          // existing item was not matched against a new item, so store it
          // for later since it could still be useful to the user
          this.OrphanedSlices.Add(slice);
          // Removed from Slices, which raises SliceRemoved through the collection handler.
          this.Slices.Remove(slice);
        }

        target--;
      }

      // remaining new slices are added as new items
      foreach (Rectangle rectangle in slices)
      {
        Slice slice;

        // first try and use a previously orphaned slice
        slice = this.OrphanedSlices.FirstOrDefault(x => x.Bounds.IntersectsWith(rectangle));

        // Only a brand new slice receives the project's custom field names; a reused orphan keeps
        // its own fields.
        if (slice == null)
        {
          // new slice
          slice = new Slice();

          // and copy the current template names
          foreach (CustomField cf in this.CustomFields)
          {
            slice.CustomFields.Add(cf.Name);
          }
        }
        else
        {
          // reusing orphan
          this.OrphanedSlices.Remove(slice);
        }
        
        // Overlapping is enough to reuse an orphan, so its bounds are replaced with the new
        // rectangle.
        slice.Bounds = rectangle;
        
        this.Slices.Add(slice);
      }
    }

    /// <summary>
    /// Reads the project back from an NBT root while updates are locked. Simple values are read
    /// first, then the child collections in the same order that Serialize writes them.
    /// </summary>
    protected virtual void Deserialize(string fileName, Tag parent)
    {
      TagCompound root;
      IDeferredObservable disposable;

      // The lock is released in finally on every path; IsUpdatePending is cleared only when all
      // reads succeed.
      disposable = this.LockUpdates();

      try
      {
        string folder;

        root = (TagCompound)parent;

        folder = Path.GetDirectoryName(fileName);

        // Several values go straight to their fields and skip change notification; ImageFileName
        // and Version use their setters.
        this._alwaysOverwrite = root.GetBooleanValue(node_alwaysOverwrite);
        this._size = TagConversions.ToSize(root.GetCompound(node_size));
        // The stored image path is relative to the project file and is made absolute against the
        // folder of fileName.
        this.ImageFileName = PathUtility.GetAbsoluteFileName(folder, root.GetStringValue(node_imageFileName));
        this._comments = root.GetStringValue(node_comments);
        this.Version = root.GetIntValue(node_version);

        ((ISerialize)this.OutputOptions).Deserialize(fileName, root);
        ((ISerialize)this.Segments).Deserialize(fileName, root);
        ((ISerialize)this.Slices).Deserialize(fileName, root);
        ((ISerialize)this.Templates).Deserialize(fileName, root);
        ((ISerialize)this.CustomFields).Deserialize(fileName, root);

        disposable.IsUpdatePending = false;
      }
      finally
      {
        if (disposable != null)
        {
          ((IDisposable)disposable).Dispose();
        }
      }
    }

    /// <summary>
    /// Guarded by _isDisposed, so repeated calls are harmless. Only the explicit Dispose path
    /// touches the Image; the finalizer only sets the flag.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (!this._isDisposed)
      {
        if (disposing)
        {
          if (this.Image != null)
          {
            this.Image.Dispose();
          }
        }

        this._isDisposed = true;
      }
    }

    /// <summary>
    /// Returns a new dictionary on each call with fields for the project file and the image file,
    /// so callers can add their own entries freely.
    /// </summary>
    protected virtual IDictionary<string, string> GetBaseFormattingFields()
    {
      Dictionary<string, string> result;

      result = new Dictionary<string, string>();

      TokenHelpers.AddFileFields(result, this.FileName, TokenConstants.ProjectFile);
      TokenHelpers.AddFileFields(result, this.ImageFileName, TokenConstants.ImageFile);

      return result;
    }

    /// <summary>
    /// Gives every slice that lacks it the new field name before listeners are told, so handlers
    /// see consistent slices.
    /// </summary>
    protected virtual void OnCustomFieldAdded(CustomFieldEventArgs e)
    {
      foreach (Slice item in this.Slices.Where(x => !x.CustomFields.ContainsKey(e.CustomField.Name)))
      {
        item.CustomFields.Add(e.CustomField.Name);
      }

      EventHandler<CustomFieldEventArgs> handler = (EventHandler<CustomFieldEventArgs>)this.Events[_customFieldAddedKey];
      handler?.Invoke(this, e);
    }

    protected virtual void OnCustomFieldChanged(CustomFieldEventArgs e)
    {
      EventHandler<CustomFieldEventArgs> handler = (EventHandler<CustomFieldEventArgs>)this.Events[_customFieldChangedKey];
      handler?.Invoke(this, e);
    }

    /// <summary>
    /// Removes the field name from every slice before raising the event.
    /// </summary>
    protected virtual void OnCustomFieldRemoved(CustomFieldEventArgs e)
    {
      foreach (Slice item in this.Slices)
      {
        item.CustomFields.Remove(e.CustomField.Name);
      }

      EventHandler<CustomFieldEventArgs> handler = (EventHandler<CustomFieldEventArgs>)this.Events[_customFieldRemovedKey];
      handler?.Invoke(this, e);
    }

    protected virtual void OnExportedSlice(ExportSliceEventArgs e)
    {
      EventHandler<ExportSliceEventArgs> handler = (EventHandler<ExportSliceEventArgs>)this.Events[_exportedSliceKey];
      handler?.Invoke(this, e);
    }

    protected virtual void OnExportingSlice(CancelExportSliceEventArgs e)
    {
      EventHandler<CancelExportSliceEventArgs> handler = (EventHandler<CancelExportSliceEventArgs>)this.Events[_exportingSliceKey];
      handler?.Invoke(this, e);
    }

    protected virtual void OnProjectLoaded(EventArgs e)
    {
      EventHandler handler = (EventHandler)this.Events[_projectLoadedKey];
      handler?.Invoke(this, e);
    }

    protected virtual void OnProjectSaved(EventArgs e)
    {
      EventHandler handler = (EventHandler)this.Events[_projectSavedKey];
      handler?.Invoke(this, e);
    }

    /// <summary>
    /// Any property change other than IsDirty marks the project dirty; the name compare ignores
    /// case.
    /// </summary>
    protected override void OnPropertyChanged(PropertyChangedEventArgs e)
    {
      base.OnPropertyChanged(e);

      if (!string.Equals(e.PropertyName, nameof(this.IsDirty), StringComparison.OrdinalIgnoreCase))
      {
        this.IsDirty = true;
      }
    }

    /// <summary>
    /// Adding, changing or removing a segment all invalidate the cached points and slices before
    /// listeners run.
    /// </summary>
    protected virtual void OnSegmentAdded(SegmentEventArgs e)
    {
      this.RecalculationRequired = true;
      EventHandler<SegmentEventArgs> handler = (EventHandler<SegmentEventArgs>)this.Events[_segmentAddedKey];
      handler?.Invoke(this, e);
    }

    protected virtual void OnSegmentChanged(SegmentEventArgs e)
    {
      this.RecalculationRequired = true;
      EventHandler<SegmentEventArgs> handler = (EventHandler<SegmentEventArgs>)this.Events[_segmentChangedKey];
      handler?.Invoke(this, e);
    }

    protected virtual void OnSegmentRemoved(SegmentEventArgs e)
    {
      this.RecalculationRequired = true;
      EventHandler<SegmentEventArgs> handler = (EventHandler<SegmentEventArgs>)this.Events[_segmentRemovedKey];
      handler?.Invoke(this, e);
    }

    protected virtual void OnSliceAdded(SliceEventArgs e)
    {
      EventHandler<SliceEventArgs> handler = (EventHandler<SliceEventArgs>)this.Events[_sliceAddedKey];
      handler?.Invoke(this, e);
    }

    protected virtual void OnSliceChanged(SliceEventArgs e)
    {
      EventHandler<SliceEventArgs> handler = (EventHandler<SliceEventArgs>)this.Events[_sliceChangedKey];
      handler?.Invoke(this, e);
    }

    protected virtual void OnSlicedImage(EventArgs e)
    {
      EventHandler handler = (EventHandler)this.Events[_slicedImageKey];
      handler?.Invoke(this, e);
    }

    protected virtual void OnSlicedProject(EventArgs e)
    {
      EventHandler handler = (EventHandler)this.Events[_slicedProjectKey];
      handler?.Invoke(this, e);
    }

    protected virtual void OnSliceRemoved(SliceEventArgs e)
    {
      EventHandler<SliceEventArgs> handler = (EventHandler<SliceEventArgs>)this.Events[_sliceRemovedKey];
      handler?.Invoke(this, e);
    }

    protected virtual void OnSlicingImage(EventArgs e)
    {
      EventHandler handler = (EventHandler)this.Events[_slicingImageKey];
      handler?.Invoke(this, e);
    }

    protected virtual void OnSlicingProject(EventArgs e)
    {
      EventHandler handler = (EventHandler)this.Events[_slicingProjectKey];
      handler?.Invoke(this, e);
    }

    protected virtual void OnTemplateAdded(TemplateEventArgs e)
    {
      EventHandler<TemplateEventArgs> handler = (EventHandler<TemplateEventArgs>)this.Events[_templateAddedKey];
      handler?.Invoke(this, e);
    }

    protected virtual void OnTemplateChanged(TemplateEventArgs e)
    {
      EventHandler<TemplateEventArgs> handler = (EventHandler<TemplateEventArgs>)this.Events[_templateChangedKey];
      handler?.Invoke(this, e);
    }

    protected virtual void OnTemplateRemoved(TemplateEventArgs e)
    {
      EventHandler<TemplateEventArgs> handler = (EventHandler<TemplateEventArgs>)this.Events[_templateRemovedKey];
      handler?.Invoke(this, e);
    }

    /// <summary>
    /// Writes the simple values, a UTC save time and a version number, then each child collection
    /// under the same root, in the order Deserialize expects.
    /// </summary>
    protected virtual void Serialize(string fileName, Tag parent)
    {
      TagCompound root;
      string folder;

      folder = Path.GetDirectoryName(fileName);

      root = (TagCompound)parent;
      root.Value.Add(node_alwaysOverwrite, this.AlwaysOverwrite);
      root.Value.Add(TagConversions.ToSizeTag(this.Size, nameof(this.Size)));
      // Stored relative to the destination folder, so the project and image can be moved together.
      root.Value.Add(node_imageFileName, PathUtility.GetRelativeFileName(folder, this.ImageFileName));
      root.Value.Add(node_comments, this.Comments);
      root.Value.Add(node_date, DateTime.UtcNow);
      root.Value.Add(node_version, 100);

      ((ISerialize)this.OutputOptions).Serialize(fileName, root);
      ((ISerialize)this.Segments).Serialize(fileName, root);
      ((ISerialize)this.Slices).Serialize(fileName, root);
      ((ISerialize)this.Templates).Serialize(fileName, root);
      ((ISerialize)this.CustomFields).Serialize(fileName, root);
    }

    /// <summary>
    /// Collection events are forwarded under bracketed names, for example "CustomFields[]" for
    /// membership and "CustomFields[Item]" for item edits, and then re-raised as typed events; each
    /// one marks the project dirty.
    /// </summary>
    private void CustomFields_ItemPropertyChanged(object sender, PropertyChangedEventArgs<CustomField> e)
    {
      this.OnPropertyChanged("CustomFields[Item]");
      this.OnCustomFieldChanged(new CustomFieldEventArgs(e.Item));
    }

    private void CustomFieldsCollectionChanged(object sender, ObservableCollectionChangedEventArgs<CustomField> e)
    {
      this.OnPropertyChanged("CustomFields[]");

      switch (e.ChangeType)
      {
        case ChangeType.Added:
          this.OnCustomFieldAdded(new CustomFieldEventArgs(e.Item));
          break;
        case ChangeType.Removed:
          this.OnCustomFieldRemoved(new CustomFieldEventArgs(e.Item));
          break;
      }
    }

    private void CustomFieldsPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      this.OnPropertyChanged("CustomFields");
    }

    private void OutputOptions_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      this.OnPropertyChanged("OutputOptions");
    }

    /// <summary>
    /// Any membership change invalidates points and slices, including change types other than Added
    /// and Removed, which raise no typed event.
    /// </summary>
    private void Segments_CollectionChanged(object sender, ObservableCollectionChangedEventArgs<Segment> e)
    {
      this.OnPropertyChanged("Segments[]");
      this.RecalculationRequired = true;

      switch (e.ChangeType)
      {
        case ChangeType.Added:
          this.OnSegmentAdded(new SegmentEventArgs(e.Item));
          break;
        case ChangeType.Removed:
          this.OnSegmentRemoved(new SegmentEventArgs(e.Item));
          break;
      }
    }

    /// <summary>
    /// An edited segment, for example a moved line, is forwarded as SegmentChanged, which sets
    /// RecalculationRequired.
    /// </summary>
    private void Segments_ItemPropertyChanged(object sender, PropertyChangedEventArgs<Segment> e)
    {
      this.OnPropertyChanged("Segments[Item]");
      this.OnSegmentChanged(new SegmentEventArgs(e.Item));
    }

    /// <summary>
    /// A property change on the segment collection itself only marks the project dirty and does not
    /// force a recalculation.
    /// </summary>
    private void Segments_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      this.OnPropertyChanged("Segments");
    }

    private void Slices_CollectionChanged(object sender, ObservableCollectionChangedEventArgs<Slice> e)
    {
      this.OnPropertyChanged("Slices[]");

      switch (e.ChangeType)
      {
        case ChangeType.Added:
          this.OnSliceAdded(new SliceEventArgs(e.Item));
          break;
        case ChangeType.Removed:
          this.OnSliceRemoved(new SliceEventArgs(e.Item));
          break;
      }
    }

    private void Slices_ItemPropertyChanged(object sender, PropertyChangedEventArgs<Slice> e)
    {
      this.OnPropertyChanged("Slices[Item]");
      this.OnSliceChanged(new SliceEventArgs(e.Item));
    }

    private void Slices_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      this.OnPropertyChanged("Slices");
    }

    private void Templates_CollectionChanged(object sender, ObservableCollectionChangedEventArgs<Template> e)
    {
      this.OnPropertyChanged("Templates[]");

      switch (e.ChangeType)
      {
        case ChangeType.Added:
          this.OnTemplateAdded(new TemplateEventArgs(e.Item));
          break;
        case ChangeType.Removed:
          this.OnTemplateRemoved(new TemplateEventArgs(e.Item));
          break;
      }
    }

    private void Templates_ItemPropertyChanged(object sender, PropertyChangedEventArgs<Template> e)
    {
      this.OnPropertyChanged("Templates[Item]");
      this.OnTemplateChanged(new TemplateEventArgs(e.Item));
    }

    private void Templates_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      this.OnPropertyChanged("Templates");
    }

    #endregion

    #region Interface Implementations

    /// <summary>
    /// The untyped ICloneable entry point returns the same deep copy as Clone.
    /// </summary>
    object ICloneable.Clone()
    {
      return this.Clone();
    }

    /// <summary>
    /// Calls Dispose(true) and then suppresses the finalizer, which would only repeat the disposed
    /// flag.
    /// </summary>
    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The explicit interface members forward to the protected virtual methods, so subclasses can
    /// override serialization.
    /// </summary>
    void ISerialize.Deserialize(string fileName, Tag parent)
    {
      this.Deserialize(fileName, parent);
    }

    void ISerialize.Serialize(string fileName, Tag parent)
    {
      this.Serialize(fileName, parent);
    }

    #endregion
  }
}
