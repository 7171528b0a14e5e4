/*
 * Holds one configured effect: the definition it uses, a settings object made for that definition,
 * CSS class affixes, and which images it targets. Definition and DefinitionName keep each other in
 * step. Setting Definition records the definition's full type name and creates fresh settings.
 * Setting DefinitionName looks the name up in EffectsManager.All and assigns the definition if it
 * is found. Changes are announced through UpdateAssignment, and any change inside the image
 * collection is announced again as a change of Images. Clone copies the object, then gives the
 * copy its own images and settings and detaches it from any project.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;

namespace Cyotek.Spriter
{
  public class Effect : PropertyNotificationObject, ICloneable
  {
    private bool _applyToAllImages;
    private bool _applyToCopies;
    private string _classPrefix;
    private string _classSuffix;
    private IEffectDefinition _definition;
    private string _definitionName;
    private bool _enabled;
    private SpriteImageCollection _images;
    private object _settings;
    private Guid _id;
    private SpriterProject _project;

    /// <summary>
    /// A new effect gets a fresh Id and starts enabled, applied to all images and to copies. Images
    /// is assigned through its property so the change handler is attached to the collection.
    /// </summary>
    public Effect()
    {
      _id = Guid.NewGuid();
      _applyToCopies = true;
      _applyToAllImages = true;
      _enabled = true;
      Images = new SpriteImageCollection();
    }

    [Category("Behavior")]
    public bool ApplyToAllImages
    {
      get { return this._applyToAllImages; }
      set { this.UpdateAssignment(ref this._applyToAllImages, value, "ApplyToAllImages"); }
    }

    [Category("Behavior")]
    public bool ApplyToCopies
    {
      get { return this._applyToCopies; }
      set { this.UpdateAssignment(ref this._applyToCopies, value, "ApplyToCopies"); }
    }

    [Category("CSS")]
    public string ClassPrefix
    {
      get { return this._classPrefix; }
      set { this.UpdateAssignment(ref this._classPrefix, value, "ClassPrefix"); }
    }

    [Category("CSS")]
    public string ClassSuffix
    {
      get { return this._classSuffix; }
      set { this.UpdateAssignment(ref this._classSuffix, value, "ClassSuffix"); }
    }

    [Browsable(false)]
    public IEffectDefinition Definition
    {
      get { return this._definition; }
      set
      {
        // The rest of the setter runs only when UpdateAssignment returns true.
        if (this.UpdateAssignment(ref this._definition, value, "Definition"))
        {
          // The stored name is the definition's full type name, which is the key that
          // DefinitionName's setter looks up in EffectsManager.All.
          this.DefinitionName = value == null ? null : value.GetType().FullName;

          if (value != null)
          {
            // Switching definitions discards the old settings and creates a new instance of
            // SettingsType with its parameterless constructor. A definition with no SettingsType
            // leaves Settings null.
            this.Settings = value.SettingsType != null ? Activator.CreateInstance(value.SettingsType) : null;
          }
          else
          {
            this.Settings = null;
          }
        }
      }
    }

    public virtual string DefinitionName
    {
      get { return this._definitionName; }
      set
      {
        if (this.UpdateAssignment(ref this._definitionName, value, "DefinitionName"))
        {
          IEffectDefinition definition;

          // If the name is not registered, Definition keeps its current value.
          if (EffectsManager.All.TryGet(this.DefinitionName, out definition))
          {
            this.Definition = definition;
          }
        }
      }
    }

    public virtual bool Enabled
    {
      get { return this._enabled; }
      set { this.UpdateAssignment(ref this._enabled, value, "Enabled"); }
    }

    /// <summary>
    /// This setter assigns directly and raises no change notification.
    /// </summary>
    [Browsable(false)]
    public Guid Id
    {
      get { return this._id; }
      set { this._id = value; }
    }

    [Category("Effect")]
    public SpriteImageCollection Images
    {
      get { return this._images; }
      set
      {
        if (this.UpdateAssignment(ref this._images, value, "Images"))
        {
          // Changes inside the new collection are forwarded through EffectImages_PropertyChanged.
          this._images.PropertyChanged += this.EffectImages_PropertyChanged;
        }
      }
    }

    [Browsable(false)]
    public SpriterProject Project
    {
      get { return this._project; }
      set { this._project = value; }
    }

    [Category("Effect")]
    public object Settings
    {
      get { return this._settings; }
      set { this.UpdateAssignment(ref this._settings, value, "Settings"); }
    }

    /// <summary>
    /// MemberwiseClone shares the image collection and settings object with the original, so both
    /// are replaced inside an update lock before the copy is returned.
    /// </summary>
    public virtual Effect Clone()
    {
      Effect result;

      result = (Effect)this.MemberwiseClone();

      using (IDeferredObservable updateScope = result.LockUpdates())
      {
        result.Definition = this.Definition;
        // The copy gets its own image collection, and assigning it through the property attaches
        // the copy's change handler.
        result.Images = this.Images.Clone();
        // Settings are copied only when they implement ICloneable; otherwise the copy and the
        // original share one settings object.
        result.Settings = this.Settings is ICloneable ? ((ICloneable)this.Settings).Clone() : this.Settings;
        result.Project = null;

        // Clearing the pending flag before the scope is disposed means the copy's reassignments
        // are not reported as updates.
        updateScope.IsUpdatePending = false;
      }

      return result;
    }

    #region Overrides

    /// <summary>
    /// Builds a display summary. For example, an image effect limited to 3 images reads "Name
    /// (settings). Applied to 3 images. Includes images with duplicate file names. Double-click to
    /// edit." Without a definition, the base text is used.
    /// </summary>
    public override string ToString()
    {
      StringBuilder builder;

      builder = new StringBuilder();

      if (this.Definition != null)
      {
        builder.Append(this.Definition.Name);

        if (this.Settings != null)
        {
          builder.AppendFormat(" ({0})", this.Settings);
        }

        builder.Append(". ");

        // EffectType is tested as flags, so an effect that is both Image and Dynamic gets both
        // sentences.
        if ((this.Definition.EffectType & EffectType.Image) != 0)
        {
          if (this.ApplyToAllImages)
          {
            builder.Append("Applied to all images. ");
          }
          else
          {
            builder.AppendFormat("Applied to {0} {1}. ", this.Images.Count, Formatting.Pluralize(this.Images.Count, "image"));
          }

          builder.Append(this.ApplyToCopies ? "Includes images with duplicate file names. " : "Excludes images with duplicate file names. ");
        }

        if ((this.Definition.EffectType & EffectType.Dynamic) != 0)
        {
          builder.Append("Runs before packing. ");
        }

        builder.Append("Double-click to edit.");
      }
      else
      {
        builder.Append(base.ToString());
      }

      return builder.ToString();
    }

    #endregion Overrides

    #region  ICloneable Interface

    object ICloneable.Clone()
    {
      return Clone();
    }

    #endregion
    
    #region  Event Handlers

    /// <summary>
    /// Any property change inside the image collection is raised as a change of Images on the
    /// effect.
    /// </summary>
    private void EffectImages_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      this.OnPropertyChanged("Images");
    }

    #endregion
  }
}
