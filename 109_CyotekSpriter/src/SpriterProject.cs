using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Xml;
using Cyotek.Collections;
using Cyotek.Drawing;
using Cyotek.IO;
using Cyotek.Spriter.Serialization;
using Cyotek.Spriter.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.Spriter
{
    using IO = System.IO;

    /// <summary>
    /// Contains information about the current Spriter project.
    /// </summary>
    public partial class SpriterProject : PropertyNotificationObject, IDirty, IDisposable
    {
        #region Constants

        private static readonly object EventCssGenerated = new object();

        private static readonly object EventCssGenerating = new object();

        private static readonly object EventCssUpdated = new object();

        private static readonly object EventEffectException = new object();

        private static readonly object EventException = new object();

        private static readonly object EventFileSystemUpdated = new object();

        private static readonly object EventFileSystemUpdating = new object();

        private static readonly object EventLayoutUpdated = new object();

        private static readonly object EventLayoutUpdating = new object();

        private static readonly object EventProcessedEffect = new object();

        private static readonly object EventProcessingEffect = new object();

        private static readonly object EventProjectLoaded = new object();

        private static readonly object EventProjectSaved = new object();

        private static readonly object EventRebuildRequested = new object();

        #endregion

        #region Fields

        private AddinSettings _addinSettings;

        private bool _automaticLayout;

        private string _comments;

        private CssOptions _cssOptions;

        private CssTemplateCollection _cssTemplates;

        private CustomFieldCollection _customFields;

        private EffectCollection _effects;

        private EmbeddedImageMode _embeddedImageMode;

        private ExportOptions _exportOptions;

        private string _fileName;

        private FileWatcher _fileWatcher;

        private FolderCollection _folders;

        private HtmlTemplateCollection _htmlTemplates;

        private SpriteImageCollection _images;

        private ImageData _outputImage;

        private SpriteOptions _spriteOptions;

        private ISynchronizeInvoke _synchronizingObject;

        private bool _useFileWatcher;
        private bool _isDirty;
        private bool _isDisposed;
        private bool _isExporting;
        private int _fileVersion;
        private ExportResult _exportResult;
        private Size _maximumSpriteSize;
        private string _tempPath;
        private bool _isProcessingLayout;
        private TempFileCollection _tempFiles;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SpriterProject" /> class.
        /// </summary>
        public SpriterProject()
        {
            // This is set before Folders is assigned, because folder changes check it to decide
            // whether to create a watcher.
            this._useFileWatcher = true;
            this.FileVersion = Constants.FileVersion;
            this.Folders = new FolderCollection();
            this.AddinSettings = new AddinSettings();
            this.Images = new SpriteImageCollection();
            this.CssTemplates = new CssTemplateCollection();
            // The default templates are added after the setter has wired the change handlers, so
            // filling them can mark the project dirty.
            this.CssTemplates.AddRange(TemplateCollection.CssDefault);
            this.HtmlTemplates = new HtmlTemplateCollection();
            this.HtmlTemplates.AddRange(TemplateCollection.HtmlDefault);
            this.SpriteOptions = new SpriteOptions();
            this.CssOptions = new CssOptions();
            this.ExportOptions = new ExportOptions();
            this.TempFiles = new TempFileCollection();
            this.CustomFields = new CustomFieldCollection();
            this.Effects = new EffectCollection();
            // The dirty flag is cleared once setup is done, so a new project starts clean whatever
            // the change handlers set above.
            this.IsDirty = false;
            // The field is set directly, so this default raises no change notification.
            this._automaticLayout = true;
        }

        /// <summary>
        /// Releases unmanaged resources before the instance is reclaimed by garbage collection.
        /// </summary>
        ~SpriterProject()
        {
            this.Dispose(false);
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when an effect requests the CSS for an image it created.
        /// </summary>
        [Category("Action")]
        public event EventHandler<CssEventArgs> CssGenerated
        {
            add => this.Events.AddHandler(SpriterProject.EventCssGenerated, value);
            remove => this.Events.RemoveHandler(SpriterProject.EventCssGenerated, value);
        }

        /// <summary>
        /// Occurs when an effect has finished requesting the CSS for an image it created.
        /// </summary>
        [Category("Action")]
        public event EventHandler CssGenerating
        {
            add => this.Events.AddHandler(SpriterProject.EventCssGenerating, value);
            remove => this.Events.RemoveHandler(SpriterProject.EventCssGenerating, value);
        }

        /// <summary>
        /// Occurs after a configuration item for a sprite/CSS image has been changed.
        /// </summary>
        [Category("Action")]
        public event EventHandler CssUpdated
        {
            add => this.Events.AddHandler(SpriterProject.EventCssUpdated, value);
            remove => this.Events.RemoveHandler(SpriterProject.EventCssUpdated, value);
        }

        /// <summary>
        /// Occurs when an effect throws an exception during project building.
        /// </summary>
        [Category("Action")]
        public event EventHandler<EffectExceptionEventArgs> EffectException
        {
            add => this.Events.AddHandler(SpriterProject.EventEffectException, value);
            remove => this.Events.RemoveHandler(SpriterProject.EventEffectException, value);
        }

        /// <summary>
        /// Occurs when the project encounters an exception.
        /// </summary>
        [Category("Action")]
        public event EventHandler<ExceptionEventArgs> Exception
        {
            add => this.Events.AddHandler(SpriterProject.EventException, value);
            remove => this.Events.RemoveHandler(SpriterProject.EventException, value);
        }

        /// <summary>
        /// Occurs after file system information is updated.
        /// </summary>
        [Category("Action")]
        public event EventHandler FileSystemUpdated
        {
            add => this.Events.AddHandler(SpriterProject.EventFileSystemUpdated, value);
            remove => this.Events.RemoveHandler(SpriterProject.EventFileSystemUpdated, value);
        }

        /// <summary>
        /// Occurs before file system information is updated.
        /// </summary>
        [Category("Action")]
        public event EventHandler FileSystemUpdating
        {
            add => this.Events.AddHandler(SpriterProject.EventFileSystemUpdating, value);
            remove => this.Events.RemoveHandler(SpriterProject.EventFileSystemUpdating, value);
        }

        /// <summary>
        /// Occurs after layout information is updated.
        /// </summary>
        [Category("Action")]
        public event EventHandler LayoutUpdated
        {
            add => this.Events.AddHandler(SpriterProject.EventLayoutUpdated, value);
            remove => this.Events.RemoveHandler(SpriterProject.EventLayoutUpdated, value);
        }

        /// <summary>
        /// Occurs before layout information is updated.
        /// </summary>
        [Category("Action")]
        public event EventHandler LayoutUpdating
        {
            add => this.Events.AddHandler(SpriterProject.EventLayoutUpdating, value);
            remove => this.Events.RemoveHandler(SpriterProject.EventLayoutUpdating, value);
        }

        /// <summary>
        /// Occurs when an effects has been applied to sprites/images.
        /// </summary>
        [Category("Action")]
        public event EventHandler<ProcessEffectEventArgs> ProcessedEffect
        {
            add => this.Events.AddHandler(SpriterProject.EventProcessedEffect, value);
            remove => this.Events.RemoveHandler(SpriterProject.EventProcessedEffect, value);
        }

        /// <summary>
        /// Occurs when an effect is about to be applied to sprites/images.
        /// </summary>
        [Category("Action")]
        public event EventHandler<ProcessEffectEventArgs> ProcessingEffect
        {
            add => this.Events.AddHandler(SpriterProject.EventProcessingEffect, value);
            remove => this.Events.RemoveHandler(SpriterProject.EventProcessingEffect, value);
        }

        /// <summary>
        /// Occurs after the current project has been loaded from disk.
        /// </summary>
        [Category("Action")]
        public event EventHandler ProjectLoaded
        {
            add => this.Events.AddHandler(SpriterProject.EventProjectLoaded, value);
            remove => this.Events.RemoveHandler(SpriterProject.EventProjectLoaded, value);
        }

        /// <summary>
        /// Occurs after the current project has been saved to disk.
        /// </summary>
        [Category("Property Changed")]
        public event EventHandler ProjectSaved
        {
            add => this.Events.AddHandler(SpriterProject.EventProjectSaved, value);
            remove => this.Events.RemoveHandler(SpriterProject.EventProjectSaved, value);
        }

        /// <summary>
        /// Occurs when a rebuild of a resource has been requested.
        /// </summary>
        [Category("Action")]
        public event EventHandler<ResourceTypeEventArgs> RebuildRequested
        {
            add => this.Events.AddHandler(SpriterProject.EventRebuildRequested, value);
            remove => this.Events.RemoveHandler(SpriterProject.EventRebuildRequested, value);
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Determines whether the specified file is a Spriter Project.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns><c>true</c> if the file can be opened as a Spriter project; otherwise, <c>false</c>.</returns>
        public static bool IsProject(string fileName)
        {
            // This uses a fresh instance only to run the check. A null or empty name throws
            // ArgumentNullException instead of returning false.
            return new SpriterProject().CanFileBeOpened(fileName);
        }

        /// <summary>
        /// Loads the project from the specified file.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns></returns>
        public static SpriterProject LoadFrom(string fileName)
        {
            SpriterProject project;

            project = new SpriterProject();
            project.Load(fileName);

            return project;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the addin settings.
        /// </summary>
        /// <value>
        /// The addin settings.
        /// </value>
        public AddinSettings AddinSettings
        {
            get => this._addinSettings;
            set
            {
                // Handlers are attached only when UpdateAssignment reports a change, so assigning
                // the same instance again does not subscribe twice.
                if (this.UpdateAssignment(ref this._addinSettings, value))
                {
                    this._addinSettings.PropertyChanged += this.ItemPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Returns a combined collection of images.
        /// </summary>
        /// <value>
        /// All images.
        /// </value>
        [Browsable(false)]
        public IEnumerable<SpriteImage> AllImages => this.Images.Concat(this.Effects.EffectImages);

        /// <summary>
        /// Gets or sets a value indicating whether each change should automatically update the layout of the
        /// images; otherwise, <c>false</c>.
        /// </summary>
        /// <value><c>true</c> if automatic layout; otherwise, <c>false</c>.</value>
        [Category("Behavior"), DefaultValue(true)]
        public bool AutomaticLayout
        {
            get => this._automaticLayout;
            set => this._automaticLayout = value;
        }

        /// <summary>
        /// Gets a value indicating whether the project can be exported; otherwise, <c>false</c>.
        /// </summary>
        /// <value><c>true</c> if the project can be exported; otherwise, <c>false</c>.</value>
        [Browsable(false)]
        public virtual bool CanExport => this.AllImages.Any(q => q.IsIncluded);

        /// <summary>
        /// Gets or sets the size of the canvas.
        /// </summary>
        /// <value>
        /// The size of the canvas.
        /// </value>
        [Category("Sprites")]
        public Size CanvasSize { get; set; }

        /// <summary>
        /// Gets or sets the comments.
        /// </summary>
        /// <value>
        /// The comments.
        /// </value>
        public string Comments
        {
            get => this._comments;
            set => this.UpdateAssignment(ref this._comments, value);
        }

        /// <summary>
        /// Gets or sets the CSS options.
        /// </summary>
        /// <value>The CSS options.</value>
        [Category("CSS")]
        public CssOptions CssOptions
        {
            get => this._cssOptions;
            set
            {
                if (this.UpdateAssignment(ref this._cssOptions, value) && value != null)
                {
                    this._cssOptions.PropertyChanged += this.CssOptionsPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Gets or sets the CSS templates.
        /// </summary>
        /// <value>
        /// The CSS templates.
        /// </value>
        [Category("CSS")]
        public CssTemplateCollection CssTemplates
        {
            get => this._cssTemplates;
            set
            {
                if (this.UpdateAssignment(ref this._cssTemplates, value) && value != null)
                {
                    this._cssTemplates.CollectionChanged += this.ChangeHandler;
                    this._cssTemplates.ItemPropertyChanged += this.ItemPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Gets or sets the custom fields.
        /// </summary>
        /// <value>
        /// The custom fields.
        /// </value>
        public CustomFieldCollection CustomFields
        {
            get => this._customFields;
            set
            {
                if (this.UpdateAssignment(ref this._customFields, value) && value != null)
                {
                    this._customFields.CollectionChanged += this.CustomFieldsCollectionChanged;
                    this._customFields.PropertyChanged += this.ItemPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Gets or sets the effects.
        /// </summary>
        /// <value>The effects.</value>
        [Category("Effects")]
        public EffectCollection Effects
        {
            get => this._effects;
            set
            {
                if (this.UpdateAssignment(ref this._effects, value))
                {
                    this._effects.CollectionChanged += this.ChangeHandler;
                    // The effect collection is given a back-reference to this project when it is
                    // assigned.
                    this._effects.Project = this;
                    this._effects.ItemPropertyChanged += this.ItemPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Gets or sets the behaviour used when exporting to embed the images in the CSS.
        /// </summary>
        /// <value>
        /// The embedded image mode.
        /// </value>
        [Category("Behaviour"), DefaultValue(EmbeddedImageMode.All)]
        public EmbeddedImageMode EmbeddedImageMode
        {
            get => this._embeddedImageMode;
            set => this.UpdateAssignment(ref this._embeddedImageMode, value);
        }

        /// <summary>
        /// Gets or sets the export options.
        /// </summary>
        /// <value>The export options.</value>
        [Category("Export")]
        public ExportOptions ExportOptions
        {
            get => this._exportOptions;
            set
            {
                if (this.UpdateAssignment(ref this._exportOptions, value) && value != null)
                {
                    this._exportOptions.PropertyChanged += this.ItemPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the project file.
        /// </summary>
        /// <value>The name of the file.</value>
        [Browsable(false)]
        public string FileName
        {
            get => this._fileName;
            set => this.UpdateAssignment(ref this._fileName, value);
        }

        /// <summary>
        /// Gets or sets the version of the project that is currently loaded.
        /// </summary>
        [Browsable(false)]
        public int FileVersion
        {
            get => this._fileVersion;
            set => this._fileVersion = value;
        }

        /// <summary>
        /// Gets the folders to watch.
        /// </summary>
        /// <value>The watch folders.</value>
        public FolderCollection Folders
        {
            get => this._folders;
            set
            {
                if (this.UpdateAssignment(ref this._folders, value) && this.Folders != null)
                {
                    this.Folders.CollectionChanged += this.FoldersCollectionChanged;
                }
            }
        }

        /// <summary>
        /// Gets or sets the HTML templates.
        /// </summary>
        /// <value>
        /// The HTML templates.
        /// </value>
        [Category("Export")]
        public HtmlTemplateCollection HtmlTemplates
        {
            get => this._htmlTemplates;
            set
            {
                if (this.UpdateAssignment(ref this._htmlTemplates, value) && value != null)
                {
                    this._htmlTemplates.CollectionChanged += this.ChangeHandler;
                    this._htmlTemplates.ItemPropertyChanged += this.ItemPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Gets or sets the images.
        /// </summary>
        /// <value>The images.</value>
        [Category("Sprites")]
        public SpriteImageCollection Images
        {
            get => this._images;
            set
            {
                if (this.UpdateAssignment(ref this._images, value) && value != null)
                {
                    this._images.CollectionChanged += this.ChangeHandler;
                    this._images.ItemPropertyChanged += this.ItemPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the project has changed and requires rebuilding.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the project is dirty; otherwise, <c>false</c>.
        /// </value>
        [Browsable(false)]
        public bool IsDirty
        {
            get => this._isDirty;
            set => this._isDirty = value;
        }

        /// <summary>
        /// Gets a value indicating whether the project has been disposed.
        /// </summary>
        [Browsable(false)]
        public bool IsDisposed
        {
            get => this._isDisposed;
            private set => this._isDisposed = value;
        }

        /// <summary>
        /// Gets a value indicating if the project is currently building output.
        /// </summary>
        [Browsable(false)]
        public bool IsExporting
        {
            get => this._isExporting;
            protected set => this._isExporting = value;
        }

        /// <summary>
        /// Gets or sets the result of the last export operation
        /// </summary>
        [Category("Export")]
        public ExportResult LastExportResult
        {
            get => this._exportResult;
            set => this._exportResult = value;
        }

        /// <summary>
        /// Gets the size of the largest sprite.
        /// </summary>
        /// <value>The size of the largest sprite.</value>
        public Size MaximumSpriteSize
        {
            get => this._maximumSpriteSize;
            set => this._maximumSpriteSize = value;
        }

        /// <summary>
        /// Gets or sets the generated output image.
        /// </summary>
        /// <value>The output image.</value>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ImageData OutputImage
        {
            get => this._outputImage;
            set => this._outputImage = value;
        }

        /// <summary>
        /// Gets or sets the sprite options.
        /// </summary>
        /// <value>The sprite options.</value>
        [Category("Sprites")]
        public SpriteOptions SpriteOptions
        {
            get => this._spriteOptions;
            set
            {
                if (this.UpdateAssignment(ref this._spriteOptions, value) && value != null)
                {
                    this._spriteOptions.PropertyChanged += this.SpriteOptionsPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Gets or sets the object used to marshal event-handler calls.
        /// </summary>
        /// <value>
        /// The synchronizing object.
        /// </value>
        [Browsable(false)]
        public ISynchronizeInvoke SynchronizingObject
        {
            get => this._synchronizingObject;
            set
            {
                this._synchronizingObject = value;

                // The value is forwarded only to a watcher that exists and is not disposed. A
                // watcher created later picks it up in InitializeFileWatcher.
                if (this._fileWatcher != null && !this._fileWatcher.IsDisposed)
                {
                    this._fileWatcher.SynchronizingObject = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the path to use for storing temporary files.
        /// </summary>
        /// <value>The temporary path.</value>
        [Browsable(false)]
        public string TempPath
        {
            get => this._tempPath;
            set => this._tempPath = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use the <see cref="FileWatcher" /> to monitor changes in
        /// the file system; otherwise, <c>false</c>.
        /// </summary>
        /// <value>
        /// <c>true</c> to use a <see cref="FileWatcher" />; otherwise, <c>false</c>.
        /// </value>
        [Browsable(false)]
        public bool UseFileWatcher
        {
            get => this._useFileWatcher;
            set => this._useFileWatcher = value;
        }

        #endregion

        #region Protected Properties

        /// <summary>
        /// Gets or sets a value indicating whether the project is currently being processed.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is processing; otherwise, <c>false</c>.
        /// </value>
        protected bool IsProcessingLayout
        {
            get => this._isProcessingLayout;
            set => this._isProcessingLayout = value;
        }

        #endregion

        #region Protected Internal Properties

        /// <summary>
        /// Gets or sets the temp files.
        /// </summary>
        /// <value>The temp files.</value>
        protected TempFileCollection TempFiles
        {
            get => this._tempFiles;
            set => this._tempFiles = value;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Checks if the given file can be opened as a Spriter project.
        /// </summary>
        /// <param name="fileName">The name of the file to check.</param>
        public virtual bool CanFileBeOpened(string fileName)
        {
            bool result;

            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentNullException("fileName");
            }

            result = false;

            try
            {
                // Any failure while opening or parsing, such as a missing file, a locked file or
                // malformed XML, is swallowed and reported as false. Only a null or empty name
                // throws.
                using (IO.FileStream stream = new IO.FileStream(fileName, IO.FileMode.Open, IO.FileAccess.Read))
                using (XmlReader reader = XmlReader.Create(stream))
                {
                    if (reader.Read())
                    {
                        // Only a leading XML declaration is skipped, by moving on to the first
                        // start element. If the first node is anything else, it must itself be the
                        // root element or the file is rejected.
                        if (reader.NodeType == XmlNodeType.XmlDeclaration)
                        {
                            while (reader.Read())
                            {
                                if (reader.IsStartElement())
                                {
                                    break;
                                }
                            }
                        }

                        if (string.Equals(XmlProjectReader.RootElement, reader.Name))
                        {
                            string fileTypeAttribute;

                            fileTypeAttribute = reader.GetAttribute(XmlProjectReader.FileTypeAttribute);

                            // A missing or empty file type attribute rejects the file. Otherwise
                            // the file is accepted if the attribute equals the project file type,
                            // or if it parses as a positive integer. For example, "3" is accepted,
                            // while "0", "-1" and "abc" are rejected.
                            if (!string.IsNullOrEmpty(fileTypeAttribute))
                            {
                                bool result2;

                                if (fileTypeAttribute != XmlProjectReader.ProjectFileType)
                                {
                                    int version;

                                    result2 = int.TryParse(fileTypeAttribute, out version) && version > 0;
                                }
                                else
                                {
                                    result2 = true;
                                }

                                result = result2;
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return result;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Finds the specified image in the images collection (or effect image collection).
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns>
        /// The image, or <c>null</c> if it is not found.
        /// </returns>
        public virtual SpriteImage FindImage(string fileName)
        {
            SpriteImage result;

            // Sprites are searched before effect images. SingleOrDefault throws
            // InvalidOperationException if two images in the same collection share the file name.
            result = this.Images.SingleOrDefault(q => q.GetFileName() == fileName);

            if (result == null)
            {
                result = this.Effects.EffectImages.SingleOrDefault(q => q.GetFileName() == fileName);
            }

            return result;
        }

        /// <summary>
        /// Gets the name of the CSS class for the specified sprite image.
        /// </summary>
        public string GetClassName(SpriteImage image)
        {
            return this.GetClassName(image, false);
        }

        /// <summary>
        /// Gets the name of the CSS class for the specified sprite image.
        /// </summary>
        /// <param name="image">The sprite image to get the class name for.</param>
        /// <param name="fullClass">if set to <c>true</c> to include the class prefix and suffixes.</param>
        public virtual string GetClassName(SpriteImage image, bool fullClass)
        {
            StringBuilder builder;

            // Parts are joined in this order: Prefix and ClassQualifier (only when fullClass is
            // true), ClassPrefix, the effect's ClassPrefix, the image's ClassName, the effect's
            // ClassSuffix, ClassSuffix, and finally Suffix (only when fullClass is true). For
            // example, ClassPrefix "icon-", ClassName "save" and an effect suffix "-hover" give
            // "icon-save-hover". Surrounding whitespace is trimmed.
            builder = StringBuilderCache.Acquire();

            if (fullClass)
            {
                builder.Append(this.CssOptions.Prefix);
                builder.Append(this.CssOptions.ClassQualifier);
            }

            builder.Append(this.CssOptions.ClassPrefix);

            if (image.Effect != null)
            {
                builder.Append(image.Effect.ClassPrefix);
            }

            builder.Append(image.ClassName);

            if (image.Effect != null)
            {
                builder.Append(image.Effect.ClassSuffix);
            }

            builder.Append(this.CssOptions.ClassSuffix);

            if (fullClass && !string.IsNullOrEmpty(this.CssOptions.Suffix))
            {
                builder.Append(this.CssOptions.Suffix);
            }

            return StringBuilderCache.ToStringAndRelease(builder).Trim();
        }

        /// <summary>
        /// Gets the maximum size of a sprite image that makes up the project.
        /// </summary>
        /// <returns></returns>
        public virtual Size GetMaximumSpriteSize()
        {
            int maxWidth;
            int maxHeight;

            maxWidth = maxHeight = 0;

            foreach (SpriteImage image in this.AllImages.Where(q => q.IsIncluded))
            {
                maxWidth = Math.Max(maxWidth, image.Size.Width);
                maxHeight = Math.Max(maxHeight, image.Size.Height);
            }

            return new Size(maxWidth, maxHeight);
        }

        /// <summary>
        /// Gets the minimum size of a sprite image that makes up the project.
        /// </summary>
        /// <returns></returns>
        public virtual Size GetMinimumSpriteSize()
        {
            int minWidth, minHeight;
            Size max;

            // The minimum starts from the maximum, so a project with no included images gives 0x0.
            // Width and height are taken independently: sprites of 16x32 and 24x8 give a maximum
            // of 24x32 and a minimum of 16x8.
            max = this.GetMaximumSpriteSize();
            minWidth = max.Width;
            minHeight = max.Height;

            // Images whose size is empty are left out, so unmeasured sprites do not pull the
            // minimum down to 0x0.
            foreach (SpriteImage image in this.AllImages.Where(q => q.IsIncluded && !q.Size.IsEmpty))
            {
                minWidth = Math.Min(minWidth, image.Size.Width);
                minHeight = Math.Min(minHeight, image.Size.Height);
            }

            return new Size(minWidth, minHeight);
        }

        /// <summary>
        /// Gets the bounds of a sprite image padded using the box padding in the sprite options.
        /// </summary>
        public Rectangle GetPaddedBounds(SpriteImage spriteImage)
        {
            BoxPadding padding;
            int x, y, width, height;

            // The bounds move left and up by the Left and Top padding and grow by the total
            // padding. For example, bounds (10,20,16,16) with Left 2, Top 3, Horizontal 4 and
            // Vertical 6 become (8,17,20,22).
            padding = this.SpriteOptions.Padding;
            x = spriteImage.Bounds.Left - padding.Left;
            y = spriteImage.Bounds.Top - padding.Top;
            width = spriteImage.Bounds.Width + padding.Horizontal;
            height = spriteImage.Bounds.Height + padding.Vertical;

            return new Rectangle(x, y, width, height);
        }

        /// <summary>
        /// Loads the file from the specified path.
        /// </summary>
        /// <param name="fileName">The file to process.</param>
        public virtual void Load(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentNullException("fileName");
            }

            if (!IO.File.Exists(fileName))
            {
                throw new IO.FileNotFoundException();
            }

            if (!this.CanFileBeOpened(fileName))
            {
                throw new IO.InvalidDataException(Resources.Errors_LoadedFileIsNotValid);
            }

            new XmlProjectReader().Read(this, fileName);

            this.OnProjectLoaded(EventArgs.Empty);
            // The dirty flag is cleared after ProjectLoaded. Changes made while reading the file
            // or by ProjectLoaded handlers therefore still leave a freshly loaded project clean.
            this.IsDirty = false;
        }

        /// <summary>
        /// Recalculates the size of sprites.
        /// </summary>
        public void RecalculateSpriteSizes()
        {
            // Only source sprites are measured here; effect images keep the size they were created
            // with. A null image from GetImage leaves that sprite's size unchanged.
            foreach (SpriteImage image in this.Images)
            {
                using (Image spriteImage = image.GetImage())
                {
                    if (spriteImage != null && spriteImage.Size != image.Size)
                    {
                        image.Size = spriteImage.Size;
                    }
                }
            }

            // A rebuild is requested whenever any measured sprite's laid-out bounds no longer
            // match its size. This can happen even if no size changed in the loop above.
            if (this.Images.Any(q => !q.Size.IsEmpty && !q.Bounds.IsEmpty && (q.Size != q.Bounds.Size)))
            {
                this.ProtectedRebuildRequested(ResourceType.All);
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Saves the file to the specified location.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="createBackup">if set to <c>true</c> to create a backup of the project file.</param>
        /// <param name="maximumBackups">The maximum number of backups to keep.</param>
        public virtual void Save(string fileName, bool createBackup, int maximumBackups)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentNullException("fileName");
            }

            // A backup count of 0 is passed when createBackup is false, so maximumBackups is
            // ignored in that case.
            TempFile.SaveFile(fileName, this.Write, createBackup ? maximumBackups : 0);

            // FileName and the dirty flag change only after the write returns. If the write
            // throws, the project keeps its previous name and stays dirty.
            this.FileName = fileName;
            // The dirty flag is cleared before ProjectSaved is raised, so its handlers see a clean
            // project.
            this.IsDirty = false;
            this.OnProjectSaved(EventArgs.Empty);
        }

        /// <overloads>
        /// Saves the file.
        /// </overloads>
        /// <summary>
        /// Saves the file to the current <see cref="FileName" />.
        /// </summary>
        public void Save()
        {
            this.Save(this.FileName);
        }

        /// <summary>
        /// Saves the file to the specified location.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        public void Save(string fileName)
        {
            this.Save(fileName, false, 0);
        }

        public void ScanWatchFolders()
        {
            // An empty folder list does nothing and raises no events.
            if (this.Folders.Any())
            {
                List<string> files;

                files = new List<string>();

                // Folders that no longer exist are skipped without error.
                foreach (string folder in this.Folders.Where(IO.Directory.Exists))
                {
                    // Files already in the project, the exported sheet and files that are not
                    // valid images are filtered out before anything is added.
                    files.AddRange(Cyotek.IO.Directory.GetFiles(folder, "*.*").Where(this.NotAlreadyAdded));
                }

                // FileSystemUpdating and FileSystemUpdated are raised only when there are new
                // files to add.
                if (files.Any())
                {
                    this.OnFileSystemUpdating(EventArgs.Empty);

                    // All new files are added under one lock, so the per-item change handling is
                    // deferred rather than run once per file.
                    using (this.LockUpdates())
                    {
                        foreach (string file in files)
                        {
                            this.Images.Add(file);
                        }
                    }

                    if (this.IsUpdatingLocked)
                    {
                        this.ProtectedRebuildRequested(ResourceType.All);
                    }

                    this.OnFileSystemUpdated(EventArgs.Empty);
                }
            }
        }

        internal SpriteImage CreateEffectImage(SpriteImage sprite, Effect effect, ImageData imageData, Rectangle bounds)
        {
            Bitmap bitmap;
            SpriteImage result;

            // The bitmap is disposed once its pixels are saved to the work file. After that, the
            // image data and bounds are assigned to the new sprite.
            bitmap = imageData.GetImage();
            using (Image image = bitmap)
            {
                result = this.CreateEffectImage(sprite, effect, image);
            }

            result.Image = imageData;
            result.Bounds = bounds;

            return result;
        }

        internal SpriteImage CreateEffectImage(SpriteImage sprite, Effect effect, Image image)
        {
            SpriteImage result;
            string fileName;

            // The source file name is carried over only for sprites taken from a sprite sheet.
            // Other effect images have no FileName and are identified by their work file.
            fileName = sprite is SpritesheetSpriteImage ? sprite.FileName : null;

            result = null;
            {
                // Effect images are temporary and backed by a PNG written to a new work file. They
                // are added to the effect image collection, not to Images.
                result = new SpriteImage
                         {
                             WorkFile = this.CreateWorkFile(),
                             IsTemporary = true,
                             FileName = fileName,
                             ClassName = sprite?.ClassName,
                             Effect = effect,
                             Source = sprite,
                             Size = image.Size
                         };

                // The work file holds a PNG whatever format the source image was in.
                image.Save(result.WorkFile.FileName, System.Drawing.Imaging.ImageFormat.Png);

                this.Effects.EffectImages.Add(result);
            }

            return result;
        }

        internal TempFile CreateWorkFile()
        {
            string tempPath;
            // The system temp folder is used when TempPath is null, empty or names a folder that
            // does not exist.
            bool ok = string.IsNullOrEmpty(this.TempPath);

            tempPath = ok || !IO.Directory.Exists(this.TempPath) ? System.IO.Path.GetTempPath() : this.TempPath;

            // Work files are tracked by TempFiles and released when the project is disposed.
            return this.TempFiles.Add(tempPath);
        }
        #endregion

        #region Event Invokers

        internal virtual void CSSGenerated(CssEventArgs e)
        {
            EventHandler<CssEventArgs> handler = (EventHandler<CssEventArgs>)this.Events[SpriterProject.EventCssGenerated];

            if (handler != null)
            {
                handler(this, e);
            }
        }

        internal virtual void CSSGenerating(EventArgs e)
        {
            EventHandler handler = (EventHandler)this.Events[SpriterProject.EventCssGenerating];

            if (handler != null)
            {
                handler(this, e);
            }
        }

        internal virtual void CSSUpdated(EventArgs e)
        {
            EventHandler handler = (EventHandler)this.Events[SpriterProject.EventCssUpdated];

            if (handler != null)
            {
                handler(this, e);
            }
        }

        internal virtual void EffectExceptionOccurred(EffectExceptionEventArgs e)
        {
            EventHandler<EffectExceptionEventArgs> handler = (EventHandler<EffectExceptionEventArgs>)this.Events[SpriterProject.EventEffectException];

            if (handler != null)
            {
                handler(this, e);
            }
        }

        internal virtual void ExceptionOccurred(ExceptionEventArgs e)
        {
            EventHandler<ExceptionEventArgs> handler = (EventHandler<ExceptionEventArgs>)this.Events[SpriterProject.EventException];

            if (handler != null)
            {
                handler(this, e);
            }
        }

        internal virtual void OnLayoutUpdated(EventArgs e)
        {
            // The flag is cleared before handlers run, so changes made by LayoutUpdated handlers
            // can raise CssUpdated again.
            this.IsProcessingLayout = false;

            EventHandler handler = (EventHandler)this.Events[SpriterProject.EventLayoutUpdated];

            if (handler != null)
            {
                handler(this, e);
            }
        }

        internal virtual void OnLayoutUpdating(EventArgs e)
        {
            // The flag is set before handlers run, so any change a handler makes during layout
            // does not raise CssUpdated.
            this.IsProcessingLayout = true;

            EventHandler handler = (EventHandler)this.Events[SpriterProject.EventLayoutUpdating];

            if (handler != null)
            {
                handler(this, e);
            }
        }

        internal virtual void OnProcessedEffect(ProcessEffectEventArgs e)
        {
            EventHandler<ProcessEffectEventArgs> handler = (EventHandler<ProcessEffectEventArgs>)this.Events[SpriterProject.EventProcessedEffect];

            if (handler != null)
            {
                handler(this, e);
            }
        }

        internal virtual void OnProcessingEffect(ProcessEffectEventArgs e)
        {
            EventHandler<ProcessEffectEventArgs> handler = (EventHandler<ProcessEffectEventArgs>)this.Events[SpriterProject.EventProcessingEffect];

            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion

        #region Protected Event Triggers

        /// <summary>
        /// Every change marks the project dirty, even when AutomaticLayout is off. Only with
        /// AutomaticLayout on is the change sorted into a layout change, a full rebuild or an
        /// effect and CSS refresh. One event can match more than one of the typed argument checks
        /// below, and each match adds its own flags.
        /// </summary>
        protected virtual void ChangeHandler(object sender, EventArgs e)
        {
            // While updates are locked, the change is only recorded as pending. The dirty flag is
            // not set and no effects are processed, so work done under a lock skips the effect and
            // CSS handling below.
            if (this.IsUpdatingLocked)
            {
                ((IObservableObject)this).IsUpdatePending = true;
            }
            else
            {
                bool outputDirty, requiresRebuild, refreshEffects, layoutChanged;
                ObservableCollectionChangedEventArgs<Effect> eventArgs;
                PropertyChangedEventArgs<Effect> propertyArgs;
                PropertyChangedEventArgs<SpriteOptions> spriteOptionsArgs;
                PropertyChangedEventArgs<CssOptions> cssOptionsArgs;
                ObservableCollectionChangedEventArgs<Template> templatesArgs;
                PropertyChangedEventArgs<Template> templateArgs;
                ObservableCollectionChangedEventArgs<SpriteImage> imagesArgs;
                PropertyChangedEventArgs<SpriteImage> imageArgs;
                System.ComponentModel.PropertyChangedEventArgs customFieldArgs;

                outputDirty = true;

                this.IsDirty = outputDirty;

                if (this.AutomaticLayout)
                {
                    refreshEffects = false;

                    imagesArgs = e as ObservableCollectionChangedEventArgs<SpriteImage>;
                    requiresRebuild = false;
                    spriteOptionsArgs = e as PropertyChangedEventArgs<SpriteOptions>;
                    cssOptionsArgs = e as PropertyChangedEventArgs<CssOptions>;
                    templateArgs = e as PropertyChangedEventArgs<Template>;
                    eventArgs = e as ObservableCollectionChangedEventArgs<Effect>;
                    propertyArgs = e as PropertyChangedEventArgs<Effect>;
                    templatesArgs = e as ObservableCollectionChangedEventArgs<Template>;
                    customFieldArgs = e as System.ComponentModel.PropertyChangedEventArgs;
                    layoutChanged = false;
                    imageArgs = e as PropertyChangedEventArgs<SpriteImage>;

                    if (eventArgs != null)
                    {
                        requiresRebuild = true;

                        // When an effect is added, its images are generated at once. When one is
                        // removed, only its own images are dropped. A reset clears every effect
                        // image.
                        switch (eventArgs.ChangeType)
                        {
                            case ChangeType.ItemAdded:
                                this.ProcessEffects(new[] { eventArgs.Item });
                                break;
                            case ChangeType.ItemRemoved:
                                this.RemoveEffectImages(eventArgs.Item);
                                break;
                            case ChangeType.ItemChanged:
                                layoutChanged = true;
                                break;
                            case ChangeType.Reset:
                                this.Effects.EffectImages.Clear();
                                break;
                        }
                    }

                    if (propertyArgs != null)
                    {
                        refreshEffects = true;

                        // A change to an effect's Visible property only refreshes the CSS. Any
                        // other effect property regenerates that effect's images.
                        if (!string.Equals(propertyArgs.PropertyName, "Visible", StringComparison.OrdinalIgnoreCase))
                        {
                            this.ProcessEffects(new[] { propertyArgs.Item });
                        }
                    }

                    if (spriteOptionsArgs != null)
                    {
                        requiresRebuild = true;
                    }

                    if (imagesArgs != null)
                    {
                        requiresRebuild = true;

                        // Removing a sprite also removes the effect images built from it, so no
                        // effect image keeps a Source that is no longer in Images.
                        switch (imagesArgs.ChangeType)
                        {
                            case ChangeType.ItemRemoved:
                                this.RemoveEffectImages(imagesArgs.Item);
                                break;
                            case ChangeType.Reset:
                                this.Effects.EffectImages.Clear();
                                break;
                        }
                    }

                    // Custom field changes are recognised by the sender being the custom field
                    // collection, because CustomFieldsCollectionChanged passes that collection
                    // through as the sender.
                    if (cssOptionsArgs != null || templatesArgs != null || templateArgs != null || sender == this._customFields)
                    {
                        refreshEffects = true;
                    }

                    if (imageArgs != null)
                    {
                        string propertyName;

                        propertyName = imageArgs.PropertyName;

                        // ClassName and Bounds changes move or rename sprites, so they count as
                        // layout changes. IsIncluded and FileName change which pixels go into the
                        // sheet, so they force a rebuild. Any other image property only refreshes
                        // effects and CSS.
                        if (propertyName == "ClassName" || propertyName == "Bounds")
                        {
                            layoutChanged = true;
                        }
                        else if (propertyName == "IsIncluded" || propertyName == "FileName")
                        {
                            requiresRebuild = true;
                        }
                        else
                        {
                            refreshEffects = true;
                        }
                    }

                    // A property-changed argument with an empty name means "everything changed",
                    // so it requests both a layout and a rebuild.
                    if (customFieldArgs != null && string.IsNullOrEmpty(customFieldArgs.PropertyName))
                    {
                        layoutChanged = true;
                        requiresRebuild = true;
                    }

                    if (layoutChanged || requiresRebuild)
                    {
                        this.ProtectedRebuildRequested(ResourceType.All);
                    }

                    // CssUpdated is held back while IsProcessingLayout is set, which runs from
                    // OnLayoutUpdating until OnLayoutUpdated. Changes made by the layout pass
                    // itself therefore do not raise a CSS refresh.
                    if (!this.IsProcessingLayout && (requiresRebuild || refreshEffects))
                    {
                        this.CSSUpdated(EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Releases the unmanaged resources used by this instance and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Dispose can be called more than once; only the first call does any work. When called
            // from the finalizer, only the disposed flag is set, and no managed objects are
            // touched.
            if (!this.IsDisposed)
            {
                if (disposing)
                {
                    if (this.TempFiles != null)
                    {
                        this.TempFiles.Dispose();
                        this.TempFiles = null;
                    }

                    // This releases any work files still open after TempFiles has been disposed,
                    // covering both sprites and effect images.
                    foreach (SpriteImage image in this.AllImages.Where(q => q.WorkFile != null && !q.WorkFile.IsDisposed))
                    {
                        image.WorkFile.Dispose();
                    }

                    if (this._fileWatcher != null)
                    {
                        this._fileWatcher.Dispose();
                    }

                    this._fileWatcher = null;
                }

                this.IsDisposed = true;
            }
        }

        /// <summary>
        /// Raises the <see cref="E:FileSystemUpdated" /> event.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        protected virtual void OnFileSystemUpdated(EventArgs e)
        {
            EventHandler handler = (EventHandler)this.Events[SpriterProject.EventFileSystemUpdated];

            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:FileSystemUpdating" /> event.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        protected virtual void OnFileSystemUpdating(EventArgs e)
        {
            EventHandler handler = (EventHandler)this.Events[SpriterProject.EventFileSystemUpdating];

            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:ProjectLoaded" /> event.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        protected virtual void OnProjectLoaded(EventArgs e)
        {
            // OnLayoutUpdated runs first so that IsProcessingLayout is cleared and LayoutUpdated
            // is raised before ProjectLoaded. Handlers of ProjectLoaded then see a project that is
            // not mid-layout.
            this.OnLayoutUpdated(EventArgs.Empty);

            EventHandler handler = (EventHandler)this.Events[SpriterProject.EventProjectLoaded];

            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:ProjectSaved" /> event.
        /// </summary>
        protected virtual void OnProjectSaved(EventArgs e)
        {
            EventHandler handler = (EventHandler)this.Events[SpriterProject.EventProjectSaved];

            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// When this method is overridden, results in the <see cref="E:System.ComponentModel.INotifyPropertyChanged.PropertyChanged" /> event being raised.
        /// </summary>
        /// <param name="e">The <see cref="PropertyChangedEventArgs" /> that contains the event data.</param>
        protected override void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The project's own property changes go through ChangeHandler before listeners are
            // notified, so IsDirty is already true when PropertyChanged handlers run.
            this.ChangeHandler(this, e);

            base.OnPropertyChanged(e);
        }

        /// <summary>
        /// Raises the <see cref="E:RebuildRequested" /> event.
        /// </summary>
        /// <param name="e">The <see cref="ResourceTypeEventArgs" /> instance containing the event data.</param>
        protected virtual void OnRebuildRequested(ResourceTypeEventArgs e)
        {
            EventHandler<ResourceTypeEventArgs> handler = (EventHandler<ResourceTypeEventArgs>)this.Events[SpriterProject.EventRebuildRequested];

            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Process the effects and <see cref="SpriteImage">SpriteImages</see> specified.
        /// </summary>
        /// <param name="effects">The effects to process.</param>
        protected virtual bool ProcessEffects(IEnumerable<Effect> effects)
        {
            return new SpriterProjectBuilder(this).ProcessEffects(effects);
        }

        /// <summary>
        /// Removes any dependant effect images for the specified sprite.
        /// </summary>
        protected bool RemoveEffectImages(SpriteImage image)
        {
            SpriteImage[] items;
            bool result;

            // Effect images are matched to their sprite by reference through Source.
            items = this.Effects.EffectImages.Where(q => q.Source == image).ToArray();
            result = items.Any();

            this.Effects.EffectImages.RemoveRange(items);

            return result;
        }

        /// <summary>
        /// Removes any dependant effect images for the specified effect.
        /// </summary>
        protected bool RemoveEffectImages(Effect effect)
        {
            SpriteImage[] items;
            bool result;

            // Effect images are matched to their effect by Id rather than by reference, so every
            // effect image must have a non-null Effect.
            items = this.Effects.EffectImages.Where(q => q.Effect.Id == effect.Id).ToArray();
            result = items.Any();

            this.Effects.EffectImages.RemoveRange(items);

            return result;
        }

        private void CssOptionsPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The event is re-raised with typed arguments so that ChangeHandler can tell a CSS
            // option change apart from other property changes.
            this.OnPropertyChanged(new PropertyChangedEventArgs<CssOptions>(e.PropertyName, (CssOptions)sender));
        }

        private void CustomFieldsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.ChangeHandler(sender, e);
            // Custom field collection changes go through ChangeHandler with the collection as the
            // sender, and then a HasChanged notification follows.
            base.OnPropertyChanged("HasChanged");
        }

        private void FileWatcherQueueCleared(object sender, EventArgs e)
        {
            this.OnFileSystemUpdating(e);
        }

        private void FoldersCollectionChanged(object sender, ObservableCollectionChangedEventArgs<string> e)
        {
            FileWatcher fileWatcher;

            // The watcher is created lazily on the first folder change, and only if UseFileWatcher
            // is true at that time. Turning UseFileWatcher off later does not remove an existing
            // watcher.
            if (this._fileWatcher == null && this.UseFileWatcher)
            {
                this.InitializeFileWatcher();
            }

            fileWatcher = this._fileWatcher;

            switch (e.ChangeType)
            {
                case ChangeType.ItemAdded:
                    if (fileWatcher != null)
                    {
                        fileWatcher.WatchFolder(e.Item);
                    }

                    // After a folder is added, it is scanned so that files already in it are added
                    // now, not only files that change later.
                    this.ScanWatchFolders();
                    break;
                case ChangeType.ItemRemoved:
                    if (fileWatcher != null)
                    {
                        fileWatcher.UnwatchFolder(e.Item);
                    }
                    break;
                case ChangeType.Reset:
                    if (fileWatcher != null)
                    {
                        fileWatcher.Clear();
                    }
                    break;
            }

            // Folder changes do not pass through ChangeHandler. This notification is the only
            // signal they raise.
            base.OnPropertyChanged("HasChanged");
        }

        private void InitializeFileWatcher()
        {
            // The current SynchronizingObject is copied here. The property setter forwards later
            // changes to a watcher that is still live.
            this._fileWatcher = new FileWatcher
            {
                SynchronizingObject = this._synchronizingObject
            };

            this._fileWatcher.ProcessedChanges += FileWatcherProcessedChanges;
            this._fileWatcher.ProcessingChanges += this.FileWatcherQueueCleared;
            this._fileWatcher.FileEvent += this.FileWatcherFileEvent;
        }

        private void FileWatcherFileEvent(object sender, FileWatcherEventArgs e)
        {
            // The change type is a set of flags, so one event can carry several changes. Deletes
            // are handled first, then renames, then creates and changes.
            if ((e.ChangeType & FileWatcherChangeType.Deleted) != 0 && this.Images.ContainsKey(e.FullPath))
            {
                SpriteImageCollection images;
                string fileName;

                images = this.Images;
                fileName = e.FullPath;

                images.Remove(fileName);
            }

            if ((e.ChangeType & FileWatcherChangeType.Renamed) != 0 && this.Images.ContainsKey(e.OldFullPath))
            {
                // A rename keeps the existing sprite and changes its FileName. That change raises
                // a rebuild through ChangeHandler, which treats FileName as a rebuild property.
                this.Images[e.OldFullPath].FileName = e.FullPath;
            }

            // A file is added on create or change only if it is a valid image and is not already
            // in the project, so repeated change events for the same file add it once.
            if (((e.ChangeType & FileWatcherChangeType.Created) != 0 || (e.ChangeType & FileWatcherChangeType.Changed) != 0) && Drawing.FreeImage.IsValidImage(e.FullPath) && !this.Images.ContainsKey(e.FullPath))
            {
                this.Images.Add(e.FullPath);
            }
        }

        private void FileWatcherProcessedChanges(object sender, EventArgs e)
        {
            this.OnFileSystemUpdated(e);
        }

        private void ItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            this.OnPropertyChanged(e);
        }

        private bool NotAlreadyAdded(string fileName)
        {
            // Skipping the export output file stops the generated sprite sheet from being picked
            // up as a source sprite when it is written into a watched folder.
            bool NotExported()
            {
                return this.ExportOptions.ImageFileName != fileName;
            }

            bool notAdded, notExported;

            // File names are compared as exact, case-sensitive strings.
            notAdded = !this.Images.Any(q => q.FileName == fileName);

            notExported = NotExported();

            return notAdded && notExported && Drawing.FreeImage.IsValidImage(fileName);
        }

        /// <summary>
        /// Known resource types reuse shared argument instances. Any other value gets a new
        /// argument object.
        /// </summary>
        private void ProtectedRebuildRequested(ResourceType resource)
        {
            switch (resource)
            {
                case ResourceType.All:
                    this.OnRebuildRequested(ResourceTypeEventArgs.ForAll);
                    break;
                case ResourceType.Template:
                    this.OnRebuildRequested(ResourceTypeEventArgs.ForTemplate);
                    break;
                case ResourceType.SpriteSheet:
                    this.OnRebuildRequested(ResourceTypeEventArgs.ForSpriteSheet);
                    break;
                case ResourceType.Effect:
                    this.OnRebuildRequested(ResourceTypeEventArgs.ForEffect);
                    break;
                default:
                    this.OnRebuildRequested(new ResourceTypeEventArgs(resource));
                    break;
            }
        }

        private void SpriteOptionsPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The event is re-raised with typed arguments so that ChangeHandler treats any sprite
            // option change as needing a rebuild.
            this.OnPropertyChanged(new PropertyChangedEventArgs<SpriteOptions>(e.PropertyName, (SpriteOptions)sender));
        }

        private void Write(string fileName)
        {
            new XmlProjectWriter().Write(this, fileName);
        }

        #endregion
    }
}
