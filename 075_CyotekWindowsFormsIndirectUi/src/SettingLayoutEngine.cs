/*
 * Builds and positions the controls of a settings editor host. Each group of settings becomes an
 * optional header, then captions, editor controls, separators and hint text or help links, stacked
 * top to bottom. LayoutGroups disposes whatever the host holds and creates the controls group by
 * group, placing each one as it goes. It then runs LayoutControls, which walks the host's controls
 * in the order they were added and places them again by their Tag. Every placement reads and
 * advances the shared cursor in _left, _top and _width, so ResetPosition must run before each
 * pass.
 */
using System;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms.IndirectUi
{
  internal sealed partial class SettingLayoutEngine
  {
    /// <summary>
    /// Stored in each created control's Tag so that LayoutControls can tell how to re-place it.
    /// Captions are tagged with a LabelPosition instead and are handled as EditorControl. Help
    /// links carry their topic string, and any tag that is not a ControlKind falls through to
    /// HelpLink.
    /// </summary>
    private enum ControlKind
    {
      GroupHeader = 0,
      Separator,
      EditorControl,
      FullWidthEditor,
      TopLabel,
      LeftLabel,
      Spacer,
      TextLabel,
      HelpLink
    }

    private const int GroupSpacing = 13;

    private const int GroupHeaderSpacing = 9;

    private const int Indent = 12;

    private const TextFormatFlags WrappedTextFormat = TextFormatFlags.WordBreak | TextFormatFlags.NoPadding;

    private const int ItemSpacing = 3;

    private const TextFormatFlags SingleLineTextFormat = TextFormatFlags.SingleLine | TextFormatFlags.WordEllipsis | TextFormatFlags.NoPadding;

    /// <summary>
    /// Control that owns every created control and supplies the font, padding, client size and
    /// scroll offset used for measuring and placing.
    /// </summary>
    private readonly UiSettingEditorHost _host;

    /// <summary>
    /// Available content width: client width minus horizontal padding and the 12 pixel indent.
    /// </summary>
    private int _width;

    private int _left;

    /// <summary>
    /// Running vertical cursor. Each Position method places its control at this value and then
    /// moves it down past the control plus spacing.
    /// </summary>
    private int _top;

    public SettingLayoutEngine(UiSettingEditorHost host)
    {
      _host = host;
    }

    public void LayoutGroups(UiSettingGroupCollection groups)
    {
      // Also resets the cursor, so building starts at the top-left of the scrolled client area.
      this.ClearControls();

      for (int i = 0; i < ((System.Collections.ObjectModel.Collection<UiSettingGroup>)groups).Count; i++)
      {
        this.LayoutGroup(((System.Collections.ObjectModel.Collection<UiSettingGroup>)groups)[i]);
        // Adds the group gap only during creation. The LayoutControls pass below re-places
        // everything and uses its own spacing before headers instead.
        _top += 13;
      }

      this.LayoutControls(groups);
    }

    public void LayoutControls(UiSettingGroupCollection groups)
    {
      int labelWidth;
      int groupTop;
      System.Windows.Forms.Control label;

      try
      {
        _host.SuspendLayout();

        this.ResetPosition();
        groupTop = _top;
        labelWidth = 0;
        label = null;

        foreach (System.Windows.Forms.Control control in _host.Controls)
        {
          ControlKind kind;

          // Any tag that is not a ControlKind is taken to be a help link's topic string. A control
          // with some other tag would fail the LinkLabel cast below.
          kind = control.Tag is ControlKind ? (ControlKind)control.Tag : ControlKind.HelpLink;

          if (control.Tag is LabelPosition)
          {
            // Captions created by AddLabel are tagged with their LabelPosition and are placed as
            // labels.
            kind = ControlKind.EditorControl;
          }

          switch (kind)
          {
            case ControlKind.GroupHeader:
              // Adds the 9 pixel gap only before headers that are not at the very top of the pass.
              if (_top > groupTop)
              {
                _top += 9;
              }
              // Header names are a fixed prefix followed by the group name, so removing the
              // prefix's length recovers the key. That key is used to recompute the group's
              // left-caption column width for the editors that follow.
              labelWidth = this.GetLabelWidth(((System.Collections.ObjectModel.KeyedCollection<string, UiSettingGroup>)groups)[control.Name.Substring(StringResources.GetString(23381).Length)]);
              this.PositionGroupHeader(control);
              break;
            case ControlKind.Separator:
              this.PositionSeparator(control);
              break;
            case ControlKind.EditorControl:
              // Remembered until the next caption arrives, and passed to the editors that follow
              // for baseline alignment.
              label = control;
              this.PositionLabel(label);
              break;
            case ControlKind.FullWidthEditor:
            case ControlKind.TopLabel:
            case ControlKind.LeftLabel:
            case ControlKind.Spacer:
              this.PositionEditor(control, label, labelWidth);
              break;
            case ControlKind.TextLabel:
              this.PositionTextLabel((System.Windows.Forms.Label)control);
              break;
            case ControlKind.HelpLink:
              this.PositionHelpLink((LinkLabel)control);
              break;
          }
        }
      }
      finally
      {
        // Layout is resumed in the finally block so the host is not left suspended if a placement
        // throws.
        _host.ResumeLayout();
        _host.PerformLayout();
      }
    }

    private static bool IsFullWidth(IUiSettingEditor editor)
    {
      // True if any bit of FullWidth is set, whereas IsFullPage below requires all of its bits.
      return (editor.Options & UiSettingOptions.FullWidth) != 0;
    }

    private static bool IsFullPage(IUiSettingEditor editor)
    {
      return (editor.Options & UiSettingOptions.FullPage) == UiSettingOptions.FullPage;
    }

    private void AddEditor(System.Windows.Forms.Control control, IUiSettingEditor editor, UiSetting setting, System.Windows.Forms.Control label, int labelWidth)
    {
      if (control != null && editor != null)
      {
        _host.Controls.Add(control);

        editor.Attach(setting);
        control.Enabled = setting.Enabled;
        // Sized to its preferred size with the width bounded by _width, before the kind decides
        // its final bounds.
        control.Size = control.GetPreferredSize(new System.Drawing.Size(_width, 0));

        if (IsFullPage(editor))
        {
          control.Tag = ControlKind.Spacer;
          // Fills the rest of the client area. For example, a client height of 400 with _top at
          // 100 and bottom padding 5 gives a height of 295.
          control.Height = _host.ClientSize.Height - (_top + _host.Padding.Bottom);
        }
        else if (IsFullWidth(editor))
        {
          // Becomes LeftLabel only when a caption exists and its tag is LabelPosition.Left. Every
          // caption from AddLabel carries a LabelPosition tag, so the cast holds.
          control.Tag = label == null || (LabelPosition)label.Tag != LabelPosition.Left ? ControlKind.TopLabel : ControlKind.LeftLabel;
        }
        else
        {
          control.Tag = ControlKind.FullWidthEditor;
        }

        control.PerformLayout();

        this.PositionEditor(control, label, labelWidth);

        // Raised only after the editor is attached, sized and placed.
        _host.RaiseSettingBound(new UiSettingEditorEventArgs(setting, editor));
      }
    }

    private void AddGroupHeader(UiSettingGroup group)
    {
      GroupBox header = new GroupBox()
      {
        Text = group.Text,
        Borders = Border3DSide.Top
      };

      System.Drawing.Size size = TextRenderer.MeasureText(group.Text, _host.Font);
      // Header height is the single-line text height of the group caption plus one pixel.
      header.Height = size.Height + 1;

      // LayoutControls strips this same prefix from the name to find the group again, so the two
      // must stay identical.
      header.Name = StringResources.GetString(23381) + group.Name;

      header.Tag = ControlKind.GroupHeader;

      _host.Controls.Add(header);
      this.PositionGroupHeader(header);
    }

    private void AddSeparator()
    {
      System.Windows.Forms.Control line = new Line()
      {
        Tag = ControlKind.Separator
      };

      _host.Controls.Add(line);
      this.PositionSeparator(line);
    }

    private void AlignBaseline(System.Windows.Forms.Control label, System.Windows.Forms.Control control, LabelPosition position)
    {
      // Does nothing for captions placed above their editor or when either control is missing. Any
      // failure while reading baselines leaves the caption where PositionLabel put it.
      if (label != null && control != null && position == LabelPosition.Left && !Cyotek.AssemblyHelpers.IsUsingClientProfile())
      {
        try
        {
          int controlBaseline = DesignerHelpers.GetBaselinePosition(control);
          int labelBaseline = DesignerHelpers.GetBaselinePosition(label);

          // Shifts the caption so both text baselines line up. For example, with the editor at top
          // 50, editor baseline 16 and caption baseline 13, the caption moves to 53.
          label.Top = control.Top + (controlBaseline - labelBaseline);
        }
        catch
        {
        }
      }
    }

    private void LayoutGroup(UiSettingGroup group)
    {
      UiSettingCollection settings = group.Settings;
      // Computed once per group so that every left-placed editor in it starts at the same column.
      int labelWidth = this.GetLabelWidth(group);

      // A group with no settings adds nothing, not even its header.
      if (((System.Collections.ObjectModel.Collection<UiSetting>)settings).Count > 0)
      {
        if (!string.IsNullOrEmpty(group.Text))
        {
          this.AddGroupHeader(group);
        }

        for (int i = 0; i < ((System.Collections.ObjectModel.Collection<UiSetting>)settings).Count; i++)
        {
          UiSetting setting = ((System.Collections.ObjectModel.Collection<UiSetting>)settings)[i];

          // A separator is never added before the first setting of a group.
          if (i > 0 && setting.BreakBefore)
          {
            this.AddSeparator();
          }

          this.AddSetting(group, setting, labelWidth);

          _top += 3;
        }
      }
    }

    private void AddSetting(UiSettingGroup group, UiSetting setting, int labelWidth)
    {
      IUiSettingEditor editor;
      System.Windows.Forms.Control editorControl;
      System.Windows.Forms.Control label;

      if (setting.EditorType != null)
      {
        editor = setting.Editor;
        editorControl = (System.Windows.Forms.Control)editor;
      }
      else
      {
        editor = null;
        editorControl = null;
      }

      // The caption is added before the editor, which keeps the control order LayoutControls
      // depends on.
      label = this.ShouldCreateLabel(editor, setting) ? this.AddLabel(setting, group, editor) : null;

      if (editorControl != null)
      {
        this.AddEditor(editorControl, editor, setting, label, labelWidth);

        // Hint text is shown only for settings that have an editor control. A help topic turns the
        // hint into a clickable link instead of grey text.
        if (!string.IsNullOrEmpty(setting.HintText))
        {
          if (string.IsNullOrEmpty(setting.HelpTopic))
          {
            this.AddHintLabel(setting);
          }
          else
          {
            this.AddHelpLink(setting);
          }
        }
      }
    }

    private void AddHelpLink(UiSetting setting)
    {
      LinkLabel link = new LinkLabel()
      {
        Text = setting.HintText,
        AutoSize = false,
        Tag = setting.HelpTopic
      };

      ((System.Windows.Forms.Control)link).Click += new System.EventHandler(this.HelpLinkClickHandler);
      _host.Controls.Add((System.Windows.Forms.Control)link);
      this.PositionHelpLink(link);
    }

    private void AddHintLabel(UiSetting setting)
    {
      System.Windows.Forms.Label label = this.CreateLabel(setting.HintText, System.Drawing.FontStyle.Regular);

      label.ForeColor = System.Drawing.SystemColors.GrayText;
      label.Tag = ControlKind.TextLabel;
      _host.Controls.Add((System.Windows.Forms.Control)label);
      this.PositionLabel(label);
    }

    private System.Windows.Forms.Label CreateLabel(string text, System.Drawing.FontStyle style)
    {
      System.Windows.Forms.Label label = new System.Windows.Forms.Label();
      label.Text = text;
      label.AutoEllipsis = true;
      label.AutoSize = true;
      label.Margin = System.Windows.Forms.Padding.Empty;

      // A regular style keeps the font inherited from the host, so a new font is created only for
      // other styles.
      if (style != System.Drawing.FontStyle.Regular)
      {
        label.Font = Cyotek.FontFactory.Create(_host.Font, style);
      }

      return label;
    }

    private System.Windows.Forms.Control AddLabel(UiSetting setting, UiSettingGroup group, IUiSettingEditor editor)
    {
      LabelUiSetting labelSetting = setting as LabelUiSetting;
      System.Windows.Forms.Control label;

      if (labelSetting != null && labelSetting.CreateLabelDelegate != null)
      {
        SimpleLabel simpleLabel;

        label = labelSetting.CreateLabelDelegate.Invoke();
        label.Text = setting.Text;
        // Custom captions are always placed above their editor, whatever the group or editor asks
        // for.
        label.Tag = LabelPosition.Top;

        simpleLabel = label as SimpleLabel;
        if (simpleLabel != null)
        {
          simpleLabel.WordWrap = true;
          simpleLabel.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
          simpleLabel.FitToWidth = true;
          ((System.Windows.Forms.Control)simpleLabel).Padding = new System.Windows.Forms.Padding(3);
          ((System.Windows.Forms.Control)simpleLabel).Margin = new System.Windows.Forms.Padding(0, 6, 0, 6);
        }
      }
      else
      {
        label = this.CreateLabel(setting.Text, setting.FontStyle);
        label.Tag = this.GetLabelPosition(group, editor);
      }

      label.Enabled = setting.Enabled;

      _host.Controls.Add(label);
      this.PositionLabel(label);

      return label;
    }

    private LabelPosition GetLabelPosition(UiSettingGroup group, IUiSettingEditor editor)
    {
      LabelPosition position;

      if (editor != null)
      {
        // An editor's own position overrides the group's unless the editor's is Default. Settings
        // with no editor get Default.
        position = editor.LabelPosition != LabelPosition.Default ? editor.LabelPosition : group.LabelPosition;
      }
      else
      {
        position = LabelPosition.Default;
      }

      return position;
    }

    private int GetLabelWidth(UiSettingGroup group)
    {
      int width = 0;

      // Only groups that place captions on the left need a column width. All other groups return
      // 0, so their editors start at _left.
      if (group.LabelPosition == LabelPosition.Left)
      {
        for (int i = 0; i < ((System.Collections.ObjectModel.Collection<UiSetting>)group.Settings).Count; i++)
        {
          UiSetting setting = ((System.Collections.ObjectModel.Collection<UiSetting>)group.Settings)[i];

          // Counts a setting that has text and either no editor type, or an editor that neither
          // draws its own label nor places its caption on top. The result is the widest such text
          // measured on one line.
          if (!string.IsNullOrEmpty(setting.Text) && (setting.EditorType == null || ((setting.Editor.Options & UiSettingOptions.IntegratedLabel) != UiSettingOptions.IntegratedLabel && setting.Editor.LabelPosition != LabelPosition.Top)))
          {
            System.Drawing.Size size = RenderSupport.MeasureText(setting.Text, _host.Font, TextFormatFlags.SingleLine | TextFormatFlags.WordEllipsis | TextFormatFlags.NoPadding);
            width = Math.Max(width, size.Width);
          }
        }
      }

      return width;
    }

    private void HelpLinkClickHandler(object sender, System.EventArgs e)
    {
      Cyotek.HelpSystem.ShowTopic(_host.FindForm(), (string)((System.Windows.Forms.Control)((LinkLabel)sender)).Tag);
    }

    private void ResetPosition()
    {
      System.Windows.Forms.Padding padding = _host.Padding;

      // AutoScrollPosition is zero or negative, so coordinates follow the scrolled content. With
      // padding 5 on all sides, a client width of 400 and no scrolling, this gives _left 17 and
      // _width 378, ending at 395.
      _left = _host.AutoScrollPosition.X + padding.Left + 12;
      _width = _host.ClientSize.Width - (padding.Horizontal + 12);
      _top = _host.AutoScrollPosition.Y + padding.Top;
    }

    private void PositionEditor(System.Windows.Forms.Control control, System.Windows.Forms.Control label, int labelWidth)
    {
      ControlKind kind = (ControlKind)control.Tag;

      switch (kind)
      {
        case ControlKind.FullWidthEditor:
        case ControlKind.LeftLabel:
          control.Location = new System.Drawing.Point(_left + labelWidth, _top);
          if (kind == ControlKind.LeftLabel)
          {
            // LeftLabel editors are stretched to the right edge. With _left 17, labelWidth 80 and
            // _width 378, the editor sits at x 97 with a width of 298.
            control.Width = _width - labelWidth;
          }
          this.AlignBaseline(label, control, LabelPosition.Left);
          break;
        case ControlKind.TopLabel:
        case ControlKind.Spacer:
          // Height is left out of the bounds, so a full-page editor keeps the height AddEditor
          // gave it.
          control.SetBounds(_left, _top, _width, 0, BoundsSpecified.X | BoundsSpecified.Y | BoundsSpecified.Width);
          break;
      }

      _top += control.Height + 3;
    }

    private void PositionGroupHeader(System.Windows.Forms.Control control)
    {
      // Pulled 15 pixels left of _left and widened by the same amount, so the header starts 3
      // pixels into the left padding and ends at the same right edge as the content.
      control.SetBounds(_left - 15, _top, _width + 12 + 3, 0, BoundsSpecified.X | BoundsSpecified.Y | BoundsSpecified.Width);
      _top += control.Height + 9;
    }

    /// <summary>
    /// Places a caption at the current position. A caption to the left of its editor leaves the
    /// running top alone; any other caption takes the full width and moves the top below it.
    /// </summary>
    private void PositionLabel(System.Windows.Forms.Control label)
    {
      label.Location = new System.Drawing.Point(_left, _top);

      if (!(label.Tag is LabelPosition position && position == LabelPosition.Left))
      {
        // A maximum height of 0 leaves the height unbounded, so an auto-sized caption is capped
        // only in width.
        label.MaximumSize = new System.Drawing.Size(_width, 0);
        _top += label.Height + 3;
      }
    }

    private void PositionTextLabel(System.Windows.Forms.Label label)
    {
      // Nudges a hint 2 pixels closer to the item above. With the extra 3 afterwards, the cursor
      // advances by the hint's height plus 4.
      _top -= 2;
      this.PositionLabel(label);
      _top += 3;
    }

    private void PositionHelpLink(LinkLabel link)
    {
      link.Location = new System.Drawing.Point(_left, _top);
      // The link is sized to its single-line text, capped at the content width.
      link.Size = RenderSupport.MeasureText(link.Text, link.Font, new System.Drawing.Size(_width, 0), TextFormatFlags.SingleLine | TextFormatFlags.WordEllipsis | TextFormatFlags.NoPadding);
      _top += link.Height + 3;
    }

    private void PositionSeparator(System.Windows.Forms.Control control)
    {
      _top += 6;
      control.SetBounds(_left, _top, _width, 0, BoundsSpecified.X | BoundsSpecified.Y | BoundsSpecified.Width);
      _top += control.Height + 9 - 3;
    }

    private bool ShouldCreateLabel(IUiSettingEditor editor, UiSetting setting)
    {
      if (string.IsNullOrEmpty(setting.Text))
      {
        return false;
      }

      if (editor != null)
      {
        // An editor with an integrated label draws its own text, so no separate caption is made.
        return !((editor.Options & UiSettingOptions.IntegratedLabel) == UiSettingOptions.IntegratedLabel);
      }

      return true;
    }

    private void ClearControls()
    {
      System.Windows.Forms.Control.ControlCollection controls;

      this.ResetPosition();

      controls = _host.Controls;

      // Removes from the end so the remaining indexes stay valid after each RemoveAt.
      for (int i = controls.Count; i > 0; i--)
      {
        System.Windows.Forms.Control control = controls[i - 1];
        LinkLabel link;

        controls.RemoveAt(i - 1);

        link = control as LinkLabel;
        if (link != null)
        {
          ((System.Windows.Forms.Control)link).Click -= new System.EventHandler(this.HelpLinkClickHandler);
        }

        control.Dispose();
      }
    }
  }
}
