/*
 * Lets the user pick a colour comparison and a sort order, shows the palette sorted that way in a
 * preview grid, and sorts the real palette only when OK is pressed. Both combo boxes share one
 * SelectedIndexChanged handler, which runs PreviewSort. PreviewSort sorts a clone of Palette and
 * shows the clone's colours in the grid. The OK handler runs the same ApplyChanges on Palette
 * itself, so the preview and the final result use one mapping from choice to comparer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.Collections;
using Cyotek.Drawing;
using Cyotek.Windows.Forms;
using SortOrder = Cyotek.Collections.SortOrder;
using GroupBox = Cyotek.Windows.Forms.GroupBox;

namespace Cyotek.ColorPaletteEditor.Windows.Forms
{
  public class ReorderPaletteDialog : Dialog
  {
    #region Fields

    private System.ComponentModel.IContainer components;

    private GroupBox _optionsGroupBox;

    private Label _comparerLabel;

    private GroupBox _previewGroupBox;

    private Button _okButton;

    private Button _cancelButton;

    private EnumEditorComboBox _comparerComboBox;

    private PeColorGrid _colors;

    private Cyotek.Windows.Forms.FlowLayoutPanel _flowLayoutPanel;

    private EnumEditorComboBox _sortOrderComboBox;

    private Label _sortOrderLabel;

    #endregion Fields

    #region Constructors

    public ReorderPaletteDialog()
    {
      this.InitializeComponent();
    }

    /// <summary>
    /// Palette and Settings are read later by OnLoad and PreviewSort, so this overload is the one
    /// that gives the dialog its data.
    /// </summary>
    public ReorderPaletteDialog(ColorPalette palette, IPaletteEditorSettings settings)
      : this()
    {
      this.Palette = palette;
      this.Settings = settings;
    }

    #endregion Constructors

    #region Methods

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      // The grid is set up before the combo values are assigned below, so a preview raised by
      // those assignments draws into a grid that is ready.
      PeColorGrid.SetupColorGrid(_colors, this.Settings);

      // If these assignments change the selection, SelectedIndexChanged fires and PreviewSort
      // fills the grid as the dialog opens.
      _comparerComboBox.SetValue(ColorComparison.Brightness);
      _sortOrderComboBox.SetValue(SortOrder.Ascending);

      TranslationServices.T(this, ResourceStrings.Lookup(29321));
      TranslationServices.T(_optionsGroupBox, ResourceStrings.Lookup(30077));
      TranslationServices.T(_comparerLabel, ResourceStrings.Lookup(30055), 'o');
      TranslationServices.T(_sortOrderLabel, ResourceStrings.Lookup(30033), 'd');
      TranslationServices.T(_previewGroupBox, ResourceStrings.Lookup(30111));
      TranslationServices.T(_okButton, ResourceStrings.Lookup(30095));
      TranslationServices.T(_cancelButton, ResourceStrings.Lookup(30131));

      _flowLayoutPanel.PerformLayout();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    #endregion Methods

    #region Private Methods

    private void _cancelButton_Click(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.Cancel;
      this.Close();
    }

    /// <summary>
    /// ApplyChanges sorts the caller's palette in place. If it throws, the error is shown and the
    /// dialog stays open. EndAction still runs in every case.
    /// </summary>
    private void _okButton_Click(object sender, EventArgs e)
    {
      try
      {
        this.BeginAction();

        this.ApplyChanges(this.Palette);

        this.DialogResult = DialogResult.OK;

        this.Close();
      }
      catch (Exception ex)
      {
        MessageWindow.Show(ex);
      }
      finally
      {
        this.EndAction();
      }
    }

    private void _reorderComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      this.PreviewSort();
    }

    /// <summary>
    /// GetValue falls back to Brightness and Ascending, matching the defaults set in OnLoad. The
    /// enum choice is mapped to the matching ColorComparer. A value outside the listed cases leaves
    /// the palette in its current order.
    /// </summary>
    private void ApplyChanges(ColorPalette palette)
    {
      ColorComparison comparer;
      SortOrder sortOrder;

      comparer = _comparerComboBox.GetValue(ColorComparison.Brightness);
      sortOrder = _sortOrderComboBox.GetValue(SortOrder.Ascending);

      switch (comparer)
      {
        case ColorComparison.Hue:
          palette.Sort(ColorComparer.Hue, sortOrder);
          break;
        case ColorComparison.Brightness:
          palette.Sort(ColorComparer.Brightness, sortOrder);
          break;
        case ColorComparison.Value:
          palette.Sort(ColorComparer.Value, sortOrder);
          break;
        case ColorComparison.Red:
          palette.Sort(ColorComparer.Red, sortOrder);
          break;
        case ColorComparison.Green:
          palette.Sort(ColorComparer.Green, sortOrder);
          break;
        case ColorComparison.Blue:
          palette.Sort(ColorComparer.Blue, sortOrder);
          break;
        case ColorComparison.Saturation:
          palette.Sort(ColorComparer.Saturation, sortOrder);
          break;
        case ColorComparison.Luminance:
          palette.Sort(ColorComparer.Luminance, sortOrder);
          break;
        // no default
      }
    }

    /// <summary>
    /// Sorting a clone keeps Palette untouched, so Cancel discards the preview.
    /// </summary>
    private void PreviewSort()
    {
      try
      {
        ColorPalette tempPalette;

        this.BeginAction();

        tempPalette = this.Palette.Clone();

        this.ApplyChanges(tempPalette);

        _colors.Colors = tempPalette.Palette;
      }
      catch (Exception ex)
      {
        MessageWindow.Show(ex);
      }
      finally
      {
        this.EndAction();
      }
    }

    /// <summary>
    /// Cancelling the add for SortOrder.None keeps None out of the list, so every choice the user
    /// can make gives an actual sort order.
    /// </summary>
    private void _sortOrderComboBox_AddingItem(object sender, EnumEditorLabelEventArgs e)
    {
      bool include;

      include = (SortOrder)e.Value != SortOrder.None;

      if (!include)
      {
        e.Cancel = true;
      }
    }

    /// <summary>
    /// Both combo boxes are wired to _reorderComboBox_SelectedIndexChanged. The sort order box also
    /// filters its entries through AddingItem.
    /// </summary>
    private void InitializeComponent()
    {
      this._optionsGroupBox = new GroupBox();
      this._flowLayoutPanel = new Cyotek.Windows.Forms.FlowLayoutPanel();
      this._comparerLabel = new Label();
      this._comparerComboBox = new EnumEditorComboBox();
      this._sortOrderLabel = new Label();
      this._sortOrderComboBox = new EnumEditorComboBox();
      this._previewGroupBox = new GroupBox();
      this._colors = new PeColorGrid();
      this._okButton = new Button();
      this._cancelButton = new Button();
      this._optionsGroupBox.SuspendLayout();
      this._flowLayoutPanel.SuspendLayout();
      this._previewGroupBox.SuspendLayout();
      this.SuspendLayout();
      //
      // _optionsGroupBox
      //
      this._optionsGroupBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this._optionsGroupBox.Controls.Add(this._flowLayoutPanel);
      this._optionsGroupBox.Location = new Point(12, 12);
      this._optionsGroupBox.Name = ResourceStrings.Lookup(29604);
      this._optionsGroupBox.Size = new Size(264, 92);
      this._optionsGroupBox.TabIndex = 0;
      this._optionsGroupBox.TabStop = false;
      this._optionsGroupBox.Text = ResourceStrings.Lookup(29658);
      //
      // _flowLayoutPanel
      //
      this._flowLayoutPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this._flowLayoutPanel.Controls.Add(this._comparerLabel);
      this._flowLayoutPanel.Controls.Add(this._comparerComboBox);
      this._flowLayoutPanel.Controls.Add(this._sortOrderLabel);
      this._flowLayoutPanel.Controls.Add(this._sortOrderComboBox);
      this._flowLayoutPanel.Location = new Point(6, 19);
      this._flowLayoutPanel.Name = ResourceStrings.Lookup(29546);
      this._flowLayoutPanel.Size = new Size(252, 63);
      this._flowLayoutPanel.TabIndex = 0;
      //
      // _comparerLabel
      //
      this._comparerLabel.AutoSize = true;
      this._comparerLabel.Location = new Point(3, 5);
      this._comparerLabel.Name = ResourceStrings.Lookup(29643);
      this._comparerLabel.Size = new Size(56, 13);
      this._comparerLabel.TabIndex = 0;
      this._comparerLabel.Text = ResourceStrings.Lookup(28691);
      //
      // _comparerComboBox
      //
      this._comparerComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this._comparerComboBox.FormattingEnabled = true;
      this._comparerComboBox.ItemHeight = 17;
      this._comparerComboBox.Location = new Point(62, 3);
      this._comparerComboBox.Name = ResourceStrings.Lookup(28799);
      this._comparerComboBox.Size = new Size(184, 23);
      this._flowLayoutPanel.SetSpring(this._comparerComboBox, true);
      this._comparerComboBox.TabIndex = 1;
      this._comparerComboBox.SelectedIndexChanged += new EventHandler(this._reorderComboBox_SelectedIndexChanged);
      //
      // _sortOrderLabel
      //
      this._sortOrderLabel.AutoSize = true;
      this._sortOrderLabel.Location = new Point(3, 34);
      this._sortOrderLabel.Name = ResourceStrings.Lookup(28772);
      this._sortOrderLabel.Size = new Size(52, 13);
      this._sortOrderLabel.TabIndex = 2;
      this._sortOrderLabel.Text = ResourceStrings.Lookup(29450);
      //
      // _sortOrderComboBox
      //
      this._sortOrderComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this._sortOrderComboBox.FormattingEnabled = true;
      this._sortOrderComboBox.ItemHeight = 17;
      this._sortOrderComboBox.Location = new Point(62, 32);
      this._sortOrderComboBox.Name = ResourceStrings.Lookup(29627);
      this._sortOrderComboBox.Size = new Size(184, 23);
      this._flowLayoutPanel.SetSpring(this._sortOrderComboBox, true);
      this._sortOrderComboBox.TabIndex = 3;
      this._sortOrderComboBox.AddingItem += new EventHandler<EnumEditorLabelEventArgs>(this._sortOrderComboBox_AddingItem);
      this._sortOrderComboBox.SelectedIndexChanged += new EventHandler(this._reorderComboBox_SelectedIndexChanged);
      //
      // _previewGroupBox
      //
      this._previewGroupBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this._previewGroupBox.Controls.Add(this._colors);
      this._previewGroupBox.Location = new Point(12, 110);
      this._previewGroupBox.Name = ResourceStrings.Lookup(28737);
      this._previewGroupBox.Size = new Size(264, 216);
      this._previewGroupBox.TabIndex = 1;
      this._previewGroupBox.TabStop = false;
      this._previewGroupBox.Text = ResourceStrings.Lookup(28791);
      //
      // _colors
      //
      this._colors.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this._colors.CompareColors = null;
      this._colors.Location = new Point(6, 30);
      this._colors.Name = ResourceStrings.Lookup(29470);
      this._colors.Size = new Size(252, 180);
      this._colors.TabIndex = 1;
      //
      // _okButton
      //
      this._okButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this._okButton.Location = new Point(282, 12);
      this._okButton.Name = ResourceStrings.Lookup(28753);
      this._okButton.Size = new Size(75, 23);
      this._okButton.TabIndex = 2;
      this._okButton.Text = ResourceStrings.Lookup(29551);
      this._okButton.UseVisualStyleBackColor = true;
      this._okButton.Click += new EventHandler(this._okButton_Click);
      //
      // _cancelButton
      //
      this._cancelButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this._cancelButton.DialogResult = DialogResult.Cancel;
      this._cancelButton.Location = new Point(282, 41);
      this._cancelButton.Name = ResourceStrings.Lookup(29695);
      this._cancelButton.Size = new Size(75, 23);
      this._cancelButton.TabIndex = 3;
      this._cancelButton.Text = ResourceStrings.Lookup(29632);
      this._cancelButton.UseVisualStyleBackColor = true;
      this._cancelButton.Click += new EventHandler(this._cancelButton_Click);
      //
      // ReorderPaletteDialog
      //
      this.AcceptButton = this._okButton;
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.CancelButton = this._cancelButton;
      this.ClientSize = new Size(369, 338);
      this.Controls.Add(this._optionsGroupBox);
      this.Controls.Add(this._previewGroupBox);
      this.Controls.Add(this._okButton);
      this.Controls.Add(this._cancelButton);
      this.HelpButton = true;
      this.HelpTopic = ResourceStrings.Lookup(28706);
      this.Name = ResourceStrings.Lookup(28726);
      this.Text = ResourceStrings.Lookup(28675);
      this._optionsGroupBox.ResumeLayout(false);
      this._flowLayoutPanel.ResumeLayout(false);
      this._flowLayoutPanel.PerformLayout();
      this._previewGroupBox.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #endregion Private Methods
  }
}
