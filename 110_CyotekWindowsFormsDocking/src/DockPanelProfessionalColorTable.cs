/*
 * Defines the default colour set that every docking palette starts from. Each virtual getter
 * returns a SystemColors or ProfessionalColors value, or another property of the table, and is
 * evaluated on every read with nothing stored. Subclasses override only what they change. Several
 * getters chain to others: AutoHideTabBorder reads ActiveTabBorder, InactiveDocumentBorder and
 * InactiveTabText read DockPanelBorder, and InactiveDocumentGradientEnd reads DockPanel. So
 * overriding one property can change several rendered colours. A few getters switch on
 * Application.RenderWithVisualStyles, so their result depends on whether visual styles are
 * enabled.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Cyotek.Windows.Forms.Docking
{
  internal class DockPanelProfessionalColorTable
  {
    #region Constructors

    public DockPanelProfessionalColorTable()
    {
    }

    #endregion Constructors

    #region Properties

    public virtual Color ActiveCaption
    {
      get { return SystemColors.ActiveCaption; }
    }

    public virtual Color ActiveCaptionGradientBegin
    {
      get { return SystemColors.GradientActiveCaption; }
    }

    /// <summary>
    /// The end colour equals ActiveCaption, so the default caption gradient runs from the gradient
    /// caption shade into the plain caption colour.
    /// </summary>
    public virtual Color ActiveCaptionGradientEnd
    {
      get { return SystemColors.ActiveCaption; }
    }

    public virtual Color ActiveCaptionText
    {
      get { return SystemColors.ActiveCaptionText; }
    }

    public virtual Color ActiveDocument
    {
      get { return SystemColors.ControlLightLight; }
    }

    /// <summary>
    /// With visual styles on, the border comes from the current theme's text control border;
    /// otherwise it falls back to DockPanelBorder. A subclass overriding DockPanelBorder therefore
    /// changes this colour only when visual styles are off.
    /// </summary>
    public virtual Color ActiveDocumentBorder
    {
      get
      {
        if (Application.RenderWithVisualStyles)
        {
          return VisualStyleInformation.TextControlBorder;
        }

        return this.DockPanelBorder;
      }
    }

    public virtual Color ActiveDocumentGradientBegin
    {
      get { return ProfessionalColors.ToolStripGradientBegin; }
    }

    public virtual Color ActiveDocumentGradientEnd
    {
      get { return ProfessionalColors.RaftingContainerGradientBegin; }
    }

    public virtual Color ActiveDocumentText
    {
      get { return SystemColors.ControlText; }
    }

    public virtual Color ActiveTabBorder
    {
      get { return ProfessionalColors.OverflowButtonGradientEnd; }
    }

    public virtual Color ActiveTabText
    {
      get { return SystemColors.ControlText; }
    }

    /// <summary>
    /// Begin and end are identical here, so the default tool tab gradient is a flat fill.
    /// </summary>
    public virtual Color ActiveToolTabGradientBegin
    {
      get { return ProfessionalColors.ToolStripGradientBegin; }
    }

    public virtual Color ActiveToolTabGradientEnd
    {
      get { return ProfessionalColors.ToolStripGradientBegin; }
    }

    public virtual Color ApplicationWorkspace
    {
      get { return SystemColors.AppWorkspace; }
    }

    public virtual Color AutoHideStrip
    {
      get { return SystemColors.Control; }
    }

    public virtual Color AutoHideTab
    {
      get { return SystemColors.ControlLight; }
    }

    /// <summary>
    /// Chains to ActiveTabBorder, which by default returns the same ProfessionalColors entry as
    /// DockPanelBorder.
    /// </summary>
    public virtual Color AutoHideTabBorder
    {
      get { return ActiveTabBorder; }
    }

    public virtual Color AutoHideTabGradientBegin
    {
      get { return ProfessionalColors.RaftingContainerGradientEnd; }
    }

    public virtual Color AutoHideTabGradientEnd
    {
      get { return ProfessionalColors.RaftingContainerGradientBegin; }
    }

    public virtual Color AutoHideTabText
    {
      get { return ProfessionalColors.MenuBorder; }
    }

    public virtual Color ButtonPressed
    {
      get { return ProfessionalColors.ButtonPressedGradientMiddle; }
    }

    public virtual Color ButtonPressedBorder
    {
      get { return ProfessionalColors.ButtonPressedBorder; }
    }

    public virtual Color ButtonSelectedHighlight
    {
      get { return ProfessionalColors.ButtonSelectedGradientMiddle; }
    }

    public virtual Color ButtonSelectedHighlightBorder
    {
      get { return ProfessionalColors.ButtonSelectedHighlightBorder; }
    }

    /// <summary>
    /// The default dock outline is the system highlight; both Office 2007 tables instead route it
    /// through SplitterOutline.
    /// </summary>
    public virtual Color DockOutline
    {
      get { return SystemColors.Highlight; }
    }

    public virtual Color DockPanel
    {
      get { return ProfessionalColors.RaftingContainerGradientBegin; }
    }

    public virtual Color DockPanelBorder
    {
      get { return ProfessionalColors.OverflowButtonGradientEnd; }
    }

    public virtual Color DockPanelGradientBegin
    {
      get { return ProfessionalColors.RaftingContainerGradientBegin; }
    }

    public virtual Color DockPanelGradientEnd
    {
      get { return ProfessionalColors.RaftingContainerGradientEnd; }
    }

    public virtual Color DockableFormBackColor
    {
      get { return SystemColors.Control; }
    }

    public virtual Color DocumentStrip
    {
      get { return SystemColors.Control; }
    }

    public virtual Color DocumentStripGradientBegin
    {
      get { return SystemColors.Control; }
    }

    public virtual Color DocumentStripGradientEnd
    {
      get { return SystemColors.ControlLightLight; }
    }

    /// <summary>
    /// With visual styles on, this returns the dark separator colour; without them it returns the
    /// classic inactive caption colour.
    /// </summary>
    public virtual Color InactiveCaption
    {
      get
      {
        if (Application.RenderWithVisualStyles)
        {
          return ProfessionalColors.SeparatorDark;
        }
        else
        {
          return SystemColors.InactiveCaption;
        }
      }
    }

    public virtual Color InactiveCaptionGradientBegin
    {
      get { return ProfessionalColors.OverflowButtonGradientBegin; }
    }

    public virtual Color InactiveCaptionGradientEnd
    {
      get { return ProfessionalColors.OverflowButtonGradientEnd; }
    }

    /// <summary>
    /// With visual styles on, inactive caption text matches ordinary control text; without them it
    /// uses the system's inactive caption text colour.
    /// </summary>
    public virtual Color InactiveCaptionText
    {
      get
      {
        if (Application.RenderWithVisualStyles)
        {
          return SystemColors.ControlText;
        }
        else
        {
          return SystemColors.InactiveCaptionText;
        }
      }
    }

    /// <summary>
    /// Follows DockPanelBorder, so a palette that overrides only the panel border also changes
    /// inactive document borders.
    /// </summary>
    public virtual Color InactiveDocumentBorder
    {
      get { return DockPanelBorder; }
    }

    /// <summary>
    /// Starts from the active document's begin colour, so active and inactive documents share a top
    /// shade unless a subclass overrides one of them.
    /// </summary>
    public virtual Color InactiveDocumentGradientBegin
    {
      get { return ActiveDocumentGradientBegin; }
    }

    /// <summary>
    /// Inactive documents fade toward DockPanel, so overriding DockPanel alone also moves the end
    /// of this gradient.
    /// </summary>
    public virtual Color InactiveDocumentGradientEnd
    {
      get { return DockPanel; }
    }

    public virtual Color InactiveDocumentText
    {
      get { return SystemColors.ControlText; }
    }

    /// <summary>
    /// Borrows DockPanelBorder rather than a text colour. A subclass that changes the border also
    /// changes this text unless it overrides InactiveTabText as well.
    /// </summary>
    public virtual Color InactiveTabText
    {
      get { return DockPanelBorder; }
    }

    /// <summary>
    /// Black by default; the Office 2007 tables replace it with a palette colour and point
    /// DockOutline at it.
    /// </summary>
    public virtual Color SplitterOutline
    {
      get { return Color.Black; }
    }

    public virtual Color TabSeparator
    {
      get { return SystemColors.GrayText; }
    }

    public virtual Color TabStrip
    {
      get { return SystemColors.Control; }
    }

    public virtual Color TabStripGradientBegin
    {
      get { return ProfessionalColors.ToolStripPanelGradientBegin; }
    }

    public virtual Color TabStripGradientEnd
    {
      get { return ProfessionalColors.ToolStripGradientMiddle; }
    }

    #endregion Properties
  }
}
