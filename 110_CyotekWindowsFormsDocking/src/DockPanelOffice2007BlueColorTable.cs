/*
 * Supplies the blue Office 2007 palette to the docking renderers. Each getter returns a fixed
 * colour, a member of Office2007BlueColors, or another property of this table. Most caption, tab
 * and document shades come from a small set of source colours, so caption gradients, auto-hide
 * tabs and inactive documents share one begin and end pair. Properties not overridden here keep
 * the base table's values. Base getters that chain to overridden ones pick up the blue values too;
 * for example, InactiveDocumentBorder reads DockPanelBorder, which resolves to ToolStripBorder
 * here.
 */
using System.Drawing;

namespace Cyotek.Windows.Forms.Docking
{
  internal class DockPanelOffice2007BlueColorTable : DockPanelOffice2007ColorTable
  {
    #region Constructors

    public DockPanelOffice2007BlueColorTable()
    {
    }

    #endregion Constructors

    #region Properties

    public override Color ActiveCaptionGradientBegin
    {
      get { return Office2007BlueColors.CaptionGradientBegin; }
    }

    public override Color ActiveCaptionGradientEnd
    {
      get { return Office2007BlueColors.CaptionGradientEnd; }
    }

    public override Color ActiveCaptionText
    {
      get { return Office2007BlueColors.CaptionText; }
    }

    public override Color ActiveDocument
    {
      get { return Color.White; }
    }

    public override Color ActiveDocumentBorder
    {
      get { return Office2007BlueColors.ToolStripBorder; }
    }

    /// <summary>
    /// Begin and end both read ToolStripGradientBegin, so a gradient drawn between them comes out
    /// as one flat colour.
    /// </summary>
    public override Color ActiveDocumentGradientBegin
    {
      get { return Office2007BlueColors.ToolStripGradientBegin; }
    }

    public override Color ActiveDocumentGradientEnd
    {
      get { return Office2007BlueColors.ToolStripGradientBegin; }
    }

    public override Color ActiveDocumentText
    {
      get { return Color.Black; }
    }

    public override Color ActiveTabBorder
    {
      get { return Office2007BlueColors.ToolStripBorder; }
    }

    public override Color ActiveTabText
    {
      get { return Office2007BlueColors.CaptionText; }
    }

    /// <summary>
    /// The tool tab pair runs CaptionGradientEnd to CaptionGradientBegin, the reverse of the
    /// caption gradient. DrawToolWindowStrip in the Office 2007 renderer paints its top highlight
    /// band with this begin colour.
    /// </summary>
    public override Color ActiveToolTabGradientBegin
    {
      get { return Office2007BlueColors.CaptionGradientEnd; }
    }

    public override Color ActiveToolTabGradientEnd
    {
      get { return Office2007BlueColors.CaptionGradientBegin; }
    }

    public override Color ApplicationWorkspace
    {
      get { return Office2007BlueColors.ApplicationWorkspace; }
    }

    public override Color AutoHideTabBorder
    {
      get { return Office2007BlueColors.MenuBorder; }
    }

    public override Color AutoHideTabGradientBegin
    {
      get { return Office2007BlueColors.CaptionGradientBegin; }
    }

    public override Color AutoHideTabGradientEnd
    {
      get { return Office2007BlueColors.CaptionGradientEnd; }
    }

    public override Color AutoHideTabText
    {
      get { return Office2007BlueColors.CaptionText; }
    }

    public override Color ButtonPressedBorder
    {
      get { return Office2007BlueColors.ButtonPressedBorder; }
    }

    /// <summary>
    /// This member and the other six button gradient and border members below are abstract in
    /// DockPanelOffice2007ColorTable, so this class must supply them. ButtonPressedBorder above is
    /// only virtual in the base table. DrawButtonBackground reads all of them after casting the
    /// table to the Office 2007 type.
    /// </summary>
    public override Color ButtonPressedGradientBegin
    {
      get { return Office2007BlueColors.ButtonPressedGradientBegin; }
    }

    public override Color ButtonPressedGradientEnd
    {
      get { return Office2007BlueColors.ButtonPressedGradientEnd; }
    }

    public override Color ButtonPressedGradientMiddle
    {
      get { return Office2007BlueColors.ButtonPressedGradientMiddle; }
    }

    public override Color ButtonSelectedBorder
    {
      get { return Office2007BlueColors.ButtonSelectedBorder; }
    }

    public override Color ButtonSelectedGradientBegin
    {
      get { return Office2007BlueColors.ButtonSelectedGradientBegin; }
    }

    public override Color ButtonSelectedGradientEnd
    {
      get { return Office2007BlueColors.ButtonSelectedGradientEnd; }
    }

    public override Color ButtonSelectedGradientMiddle
    {
      get { return Office2007BlueColors.ButtonSelectedGradientMiddle; }
    }

    public override Color ButtonSelectedHighlight
    {
      get { return Office2007BlueColors.ButtonSelectedHighlight; }
    }

    /// <summary>
    /// Reuses ButtonSelectedBorder, so the highlight border and the selected-button border always
    /// match.
    /// </summary>
    public override Color ButtonSelectedHighlightBorder
    {
      get { return Office2007BlueColors.ButtonSelectedBorder; }
    }

    /// <summary>
    /// Reads SplitterOutline instead of a palette entry, so a subclass that overrides
    /// SplitterOutline also changes the dock outline.
    /// </summary>
    public override Color DockOutline
    {
      get { return this.SplitterOutline; }
    }

    public override Color DockPanel
    {
      get { return Office2007BlueColors.ToolStripBackground; }
    }

    public override Color DockPanelBorder
    {
      get { return Office2007BlueColors.ToolStripBorder; }
    }

    public override Color DockPanelGradientBegin
    {
      get { return Office2007BlueColors.ToolStripPanelGradientBegin; }
    }

    public override Color DockPanelGradientEnd
    {
      get { return Office2007BlueColors.ToolStripPanelGradientEnd; }
    }

    public override Color DockableFormBackColor
    {
      get { return Office2007BlueColors.FormBackground; }
    }

    public override Color DocumentStrip
    {
      get { return Office2007BlueColors.CaptionGradientEnd; }
    }

    public override Color InactiveCaptionGradientBegin
    {
      get { return Office2007BlueColors.CaptionGradientBegin; }
    }

    public override Color InactiveCaptionGradientEnd
    {
      get { return Office2007BlueColors.CaptionGradientEnd; }
    }

    public override Color InactiveCaptionText
    {
      get { return Office2007BlueColors.CaptionText; }
    }

    public override Color InactiveDocumentGradientBegin
    {
      get { return Office2007BlueColors.CaptionGradientBegin; }
    }

    public override Color InactiveDocumentGradientEnd
    {
      get { return Office2007BlueColors.CaptionGradientEnd; }
    }

    /// <summary>
    /// Inactive document text uses the caption text colour here, whereas the silver table returns
    /// plain black for the same property.
    /// </summary>
    public override Color InactiveDocumentText
    {
      get { return Office2007BlueColors.CaptionText; }
    }

    public override Color InactiveTabText
    {
      get { return Office2007BlueColors.CaptionText; }
    }

    /// <summary>
    /// The splitter outline borrows the first stop of the pressed-button gradient, and DockOutline
    /// above resolves to this same colour.
    /// </summary>
    public override Color SplitterOutline
    {
      get { return Office2007BlueColors.ButtonPressedGradientBegin; }
    }

    public override Color TabSeparator
    {
      get { return Office2007BlueColors.ToolStripBorder; }
    }

    /// <summary>
    /// DrawToolWindowStrip fills the whole strip with this colour before painting its highlight
    /// band and borders over it.
    /// </summary>
    public override Color TabStrip
    {
      get { return Office2007BlueColors.CaptionGradientEnd; }
    }

    #endregion Properties
  }
}
