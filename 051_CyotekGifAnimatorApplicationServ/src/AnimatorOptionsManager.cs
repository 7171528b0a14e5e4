/*
 * Builds the animator's tree of option properties. After the inherited environment entries, it
 * adds Display, Image Editor and Palette Editor categories. Each category is created with a fixed
 * GUID and a localization key and is then filled with groups of properties. Each Create method
 * calls its matching Fill method, and all of them are virtual, so a subclass can change one
 * category and leave the rest alone. A property is declared with a default value, optionally with
 * a validator, or with a factory delegate that returns a custom property object.
 */
using System;
using System.Drawing.Drawing2D;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.PropertySystem;
using Cyotek.ApplicationServices.Windows.Forms;
using Cyotek.GifAnimator.ApplicationServices.PropertySystem;
using Cyotek.IO;

namespace Cyotek.GifAnimator.ApplicationServices
{
  public class AnimatorOptionsManager : OptionsManager
  {
    #region Constructors

    public AnimatorOptionsManager(IApplication application) : base(application)
    {
    }

    #endregion

    #region Protected Methods

    protected virtual IPropertyCategory CreateDisplayCategory(IPropertyCategory owner)
    {
      IPropertyCategory category;

      // The fixed GUID gives the category the same identity on every run. The string is a resource
      // key for the localized title, not the title text.
      category = owner.AddLocalizedCategory(new Guid("{24828A04-5D5D-4892-B298-877207CB5360}"), "Options.Display.Title");

      this.FillDisplayCategory(category);

      return category;
    }

    protected virtual IPropertyCategory CreateImageEditorCategory(IPropertyCategory owner)
    {
      IPropertyCategory category;

      category = owner.AddLocalizedCategory(new Guid("{56B69BB4-39D1-48CF-90A6-52419896E1EA}"), "Options.ImageEditor.Title");

      this.FillImageEditorCategory(category);

      return category;
    }

    protected virtual IPropertyCategory CreatePaletteEditorCategory(IPropertyCategory owner)
    {
      IPropertyCategory category;

      category = owner.AddLocalizedCategory(new Guid("{910E2478-1B72-400b-B36C-D640E36C04C7}"), "Options.PaletteEditor.Title");

      this.FillPaletteEditorCategory(category);

      return category;
    }

    protected virtual void FillDisplayCategory(IPropertyCategory category)
    {
      IPropertyGroup display;

      // display
      display = category.AddLocalizedGroup("Options.Display.Display.Title");
      // The colour defaults reuse the settings constants. The literal true and false values below
      // have the same values as the matching Default constants in AnimatorApplicationSettings.
      display.AddProperty("DefaultSelectionColor", "Options.Display.DefaultSelectionColor", AnimatorApplicationSettings.DefaultSelectionColor);
      display.AddProperty("DefaultCurrentSelectionColor", "Options.Display.DefaultCurrentSelectionColor", AnimatorApplicationSettings.DefaultCurrentSelectionColor);
      display.AddProperty("DefaultShowPixelGrid", "Options.Display.DefaultShowPixelGrid", true);
      display.AddProperty("DefaultShowTransparency", "Options.Display.DefaultShowTransparency", true);
      display.AddProperty("DefaultShowStatusIndicators", "Options.Display.DefaultShowStatusIndicators", true);
      display.AddProperty("DefaultShowFrameLabels", "Options.Display.DefaultShowFrameLabels", true);
      display.AddProperty("DefaultShowFinalFrames", "Options.Display.DefaultShowFinalFrames", false);
      // The default 20 equals DefaultImageReelPreviewSize, and 10 and 100 are passed as further
      // arguments with it.
      display.AddProperty("ImageReelPreviewSize", "Options.Display.ImageReelPreviewSize", 20, 10, 100);

      // grid schemes
      category.AddLocalizedGroup("Options.Display.GridScheme.Title").AddProperty("GridScheme", delegate
      {
        // A factory delegate supplies this property instead of a plain default value, because the
        // grid scheme needs its own property type.
        return new GridSchemeProperty();
      });

      // rendering
      IPropertyGroup rendering;

      rendering = category.AddLocalizedGroup("Options.Display.Rendering.Title");
      // The delegate is a validator: it accepts every InterpolationMode except Invalid, which has
      // no usable rendering meaning.
      rendering.AddProperty("DefaultInterpolationMode", "Options.Display.DefaultInterpolationMode", InterpolationMode.Default, delegate (InterpolationMode value)
      {
        return value != InterpolationMode.Invalid;
      });
      rendering.AddProperty("ScaleThumbnails", "Options.Display.ScaleThumbnails", true);
    }

    protected override void FillEnvironmentCategory(IPropertyCategory category)
    {
      // The base entries are added first, and then the three animator categories in the order
      // Display, Image Editor, Palette Editor.
      base.FillEnvironmentCategory(category);

      this.CreateDisplayCategory(category);
      this.CreateImageEditorCategory(category);
      this.CreatePaletteEditorCategory(category);
    }

    protected virtual void FillImageEditorCategory(IPropertyCategory category)
    {
      IPropertyGroup imageEditor;

      imageEditor = category.AddLocalizedGroup("Options.ImageEditor.Title");

      // external editor
      imageEditor.AddProperty<DocumentShellMode>("EditFrameMode", "Options.ImageEditor.EditFrameMode", DocumentShellMode.Internal, value => true).SetEditorType(SelectPropertyEditorType.DropDownList);
      // The frame program is picked as a file name, with the file dialog filter and default
      // extension taken from FilenameFilters.
      imageEditor.AddProperty("EditFrameCommandLine", () =>new FileNameProperty
      {
        Text = "Options.ImageEditor.FrameProgramsFilter",
        DefaultExtension = FilenameFilters.ProgramDefaultExtension,
        Filter = FilenameFilters.ProgramsFilter
      });
    }

    protected virtual void FillPaletteEditorCategory(IPropertyCategory category)
    {
      IPropertyGroup paletteEditor;

      paletteEditor = category.AddLocalizedGroup("Options.PaletteEditor.Title");

      // The palette editor command line uses the dedicated PaletteEditorProperty instead of a
      // plain file name property.
      paletteEditor.AddProperty("EditPaletteCommandLine", () => new PaletteEditorProperty());
    }

    #endregion
  }
}
