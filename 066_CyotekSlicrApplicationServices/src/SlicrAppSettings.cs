/*
 * Exposes the slice editor's display options as typed settings. Each getter reads through
 * GetColor, GetBoolean or GetInt with a fallback value, and each setter writes through SaveSetting
 * under the same string key. ServicesSegmentEditor copies these values into the editor when
 * settings change.
 */
using System.Drawing;
using Cyotek.ApplicationServices;

namespace Cyotek.Slicr.ApplicationServices
{
  /// <summary>
  /// The key string in each getter and setter must match, or a saved value would not be read back.
  /// </summary>
  public class SlicrAppSettings : AppSettings
  {
    #region Properties

    public Color ExclusionColor
    {
      // The fallback is white at alpha 128, a half-transparent overlay; the editor receives it as
      // ExcludedColor.
      get { return this.GetColor("ExclusionColor", Color.FromArgb(128, Color.White)); }
      set { this.SaveSetting("ExclusionColor", value); }
    }

    public Color HighlightColor
    {
      // Fallbacks drawn from SystemColors follow the system colour scheme until a value is saved.
      get { return this.GetColor("HighlightColor", SystemColors.HotTrack); }
      set { this.SaveSetting("HighlightColor", value); }
    }

    public bool HighlightSlices
    {
      get { return this.GetBoolean("HighlightSlices", false); }
      set { this.SaveSetting("HighlightSlices", value); }
    }

    public int PixelGridThreshold
    {
      // The editor receives this as PixelGridThreshold, with a fallback of 5.
      get { return this.GetInt("PixelGridThreshold", 5); }
      set { this.SaveSetting("PixelGridThreshold", value); }
    }

    public Color SegmentColor
    {
      get { return this.GetColor("SegmentColor", Color.DarkGray); }
      set { this.SaveSetting("SegmentColor", value); }
    }

    public Color SelectionColor
    {
      get { return this.GetColor("SelectionColor", SystemColors.Highlight); }
      set { this.SaveSetting("SelectionColor", value); }
    }

    public int SelectionWidth
    {
      // The fallback selection width is 2.
      get { return this.GetInt("SelectionWidth", 2); }
      set { this.SaveSetting("SelectionWidth", value); }
    }

    public bool ShowConnections
    {
      get { return this.GetBoolean("ShowConnections", false); }
      set { this.SaveSetting("ShowConnections", value); }
    }

    public bool ShowImage
    {
      get { return this.GetBoolean("ShowImage", true); }
      set { this.SaveSetting("ShowImage", value); }
    }

    public bool ShowIntersections
    {
      get { return this.GetBoolean("ShowIntersections", false); }
      set { this.SaveSetting("ShowIntersections", value); }
    }

    public bool ShowPixelGrid
    {
      get { return this.GetBoolean("ShowPixelGrid", true); }
      set { this.SaveSetting("ShowPixelGrid", value); }
    }

    public bool ShowSliceIndexes
    {
      get { return this.GetBoolean("ShowSliceIndexes", true); }
      set { this.SaveSetting("ShowSliceIndexes", value); }
    }

    public bool ShowSliceNames
    {
      get { return this.GetBoolean("ShowSliceNames", true); }
      set { this.SaveSetting("ShowSliceNames", value); }
    }

    #endregion
  }
}
