using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using Cyotek.Drawing;
using Cyotek.Drawing.Imaging.ColorReduction;
using Cyotek.Drawing.Imaging.Effects;

namespace Cyotek.GifAnimator
{
  /// <summary>
  /// Provides settings used by the <see cref="OptimizeGifEffect" /> effect.
  /// </summary>
  public class GifOptimizationPreset : EffectConfigToken
  {
    #region Fields

    private string _ditheringTypeName;

    private byte _maxColors;

    private ReductionMethod _reductionMethod;

    private bool _useGlobalPalette;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Defaults are 255 colours, quantize reduction and Floyd-Steinberg dithering; UseGlobalPalette
    /// is left false, so a new preset uses segmented palettes.
    /// </summary>
    public GifOptimizationPreset()
    {
      this.MaxColors = 255;
      this.ReductionMethod = ReductionMethod.NearestColor;
      // The dither algorithm is stored as an assembly-qualified type name rather than an instance,
      // so the preset holds only a string and can be copied as one.
      this.DitheringTypeName = typeof(FloydSteinbergDithering).AssemblyQualifiedName;
    }

    /// <summary>
    /// Chains to the default constructor first, then overwrites all four settings, so any setting
    /// added later keeps its default unless copied here too.
    /// </summary>
    public GifOptimizationPreset(GifOptimizationPreset copyFrom)
      : this()
    {
      this.MaxColors = copyFrom.MaxColors;
      this.ReductionMethod = copyFrom.ReductionMethod;
      this.DitheringTypeName = copyFrom.DitheringTypeName;
      this.UseGlobalPalette = copyFrom.UseGlobalPalette;
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Gets or sets the type name of the dither algorithm to use.
    /// </summary>
    /// <value>
    /// The type name of the dither algorithm.
    /// </value>
    public string DitheringTypeName
    {
      get { return this._ditheringTypeName; }
      set { this._ditheringTypeName = value; }
    }

    /// <summary>
    /// Gets or sets the maximum colors to use in generated palettes.
    /// </summary>
    /// <value>
    /// The maximum colors.
    /// </value>
    /// <remarks>Maximum amounts are per palette when using segmented palettes.</remarks>
    public byte MaxColors
    {
      get { return this._maxColors; }
      set { this._maxColors = value; }
    }

    /// <summary>
    /// Gets or sets the method to use when reducing colors within an image.
    /// </summary>
    /// <value>
    /// The reduction method.
    /// </value>
    public ReductionMethod ReductionMethod
    {
      get { return this._reductionMethod; }
      set
      {
        this._reductionMethod = value;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether to use a global palette.
    /// </summary>
    /// <value>
    ///   <c>true</c> to global palette; otherwise, <c>false</c>.
    /// </value>
    public bool UseGlobalPalette
    {
      get { return this._useGlobalPalette; }
      set { this._useGlobalPalette = value; }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Returns an independent copy; changing the clone's settings leaves this preset unchanged.
    /// </summary>
    public override EffectConfigToken Clone()
    {
      return new GifOptimizationPreset(this);
    }

    /// <summary>
    /// Builds a three-line summary, for example "Maximum colors: 255", "use segmented palette" and
    /// "Reduce colors using Quantize", each ending in a newline.
    /// </summary>
    public string GetDescription()
    {
      StringBuilder builder;

      builder = new StringBuilder();

      builder.AppendLine(string.Format("Maximum colors: {0}", this.MaxColors))
             .Append(this.UseGlobalPalette ? "use global" : "use segmented")
             .AppendLine(" palette");

      builder.Append("Reduce colors using ");

      switch (this.ReductionMethod)
      {
        case ReductionMethod.NearestColor:
          builder.Append("Nearest Color");
          break;

        case ReductionMethod.OrderedDither:
          builder.Append("Ordered Dither");
          break;

        case ReductionMethod.ErrorDiffusion:
          builder.Append("Error Diffusion");
          break;

        // A ReductionMethod value not listed above throws rather than producing a partial
        // description, so a new reduction method must be added to this switch.
        default:
          throw new ArgumentOutOfRangeException();
      }

      builder.AppendLine(string.Empty);

      return builder.ToString();
    }

    #endregion Methods
  }
}
