/*
 * Settings that control an export: which outputs to write (sprite sheet, individual sprites, CSS,
 * HTML), their file names, the image format, backups and an optimization profile name. Each setter
 * raises a change through UpdateAssignment without passing a property name. Clone produces an
 * independent copy for editing.
 */
using System;
using System.ComponentModel;

namespace Cyotek.Spriter
{
  public class ExportOptions : PropertyNotificationObject, ICloneable
  {
    #region Private Members

    private int _backupHistorySize;

    private bool _createBackups;

    private string _cssFileName;

    private bool _exportCss;

    private bool _exportHtml;

    private bool _exportSprites;

    private bool _exportSpriteSheet;

    private string _htmlFileName;

    private string _imageFileName;

    private SpriteImageFormat _imageFormat;

    private string _optimizationProfileName;

    #endregion

    #region Constructors

    /// <summary>
    /// By default the sprite sheet is written as PNG along with CSS. HTML and individual sprites
    /// are off, backups are off with a history size of 0, and every file name and the profile name
    /// are null.
    /// </summary>
    public ExportOptions()
    {
      this.ImageFormat = SpriteImageFormat.Png;
      this.ExportSpriteSheet = true;
      this.ExportCss = true;
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// No range is enforced, so any int, including zero or a negative value, is stored.
    /// </summary>
    [Category("Backups")]
    public int BackupHistorySize
    {
      get { return this._backupHistorySize; }
      set { this.UpdateAssignment(ref this._backupHistorySize, value); }
    }

    [Category("Backups")]
    public bool CreateBackups
    {
      get { return this._createBackups; }
      set { this.UpdateAssignment(ref this._createBackups, value); }
    }

    /// <summary>
    /// DefaultValue tells designers and serializers which value counts as unchanged. It does not
    /// set the field, which starts null.
    /// </summary>
    [DefaultValue("")]
    [Category("CSS")]
    public string CssFileName
    {
      get { return this._cssFileName; }
      set { this.UpdateAssignment(ref this._cssFileName, value); }
    }

    [DefaultValue(true)]
    [Category("CSS")]
    public bool ExportCss
    {
      get { return this._exportCss; }
      set { this.UpdateAssignment(ref this._exportCss, value); }
    }

    [DefaultValue(false)]
    [Category("HTML")]
    public bool ExportHtml
    {
      get { return this._exportHtml; }
      set { this.UpdateAssignment(ref this._exportHtml, value); }
    }

    /// <summary>
    /// ExportSprites is virtual so derived options can change how it is read or stored.
    /// </summary>
    [DefaultValue(false)]
    [Category("Spritesheet")]
    public virtual bool ExportSprites
    {
      get { return this._exportSprites; }
      set { this.UpdateAssignment(ref this._exportSprites, value); }
    }

    [DefaultValue(true)]
    [Category("Spritesheet")]
    public bool ExportSpriteSheet
    {
      get { return this._exportSpriteSheet; }
      set { this.UpdateAssignment(ref this._exportSpriteSheet, value); }
    }

    [DefaultValue("")]
    [Category("HTML")]
    public string HtmlFileName
    {
      get { return this._htmlFileName; }
      set { this.UpdateAssignment(ref this._htmlFileName, value); }
    }

    [DefaultValue("")]
    [Category("Spritesheet")]
    public string ImageFileName
    {
      get { return this._imageFileName; }
      set { this.UpdateAssignment(ref this._imageFileName, value); }
    }

    [DefaultValue(typeof(SpriteImageFormat), "Png")]
    [Category("Spritesheet")]
    public SpriteImageFormat ImageFormat
    {
      get { return this._imageFormat; }
      set { this.UpdateAssignment(ref this._imageFormat, value); }
    }

    /// <summary>
    /// Without a Category attribute, this property appears in a property grid's default group.
    /// </summary>
    public string OptimizationProfileName
    {
      get { return this._optimizationProfileName; }
      set { this.UpdateAssignment(ref this._optimizationProfileName, value); }
    }

    #endregion

    #region Methods

    /// <summary>
    /// The clone is shallow. Its fields are flags, an int, strings and the image format, so later
    /// assignments to the clone leave the original unchanged.
    /// </summary>
    public virtual ExportOptions Clone()
    {
      return (ExportOptions)this.MemberwiseClone();
    }

    #endregion

    #region ICloneable Interface

    object ICloneable.Clone()
    {
      return this.Clone();
    }

    #endregion ICloneable Interface
  }
}
