/*
 * Implements the new-project wizard page that chooses between built-in file type rules and a
 * custom include list built from named groups of patterns. OnInitialize loads the groups from
 * settings and lists their names in a checked list. Selecting a name shows its patterns in a
 * read-only box, and checking any name selects the custom option. CanMoveNext blocks the custom
 * option when nothing is checked. OnMoveNext then rewrites the project's "filters"-tagged rules
 * from the checked groups.
 */
using Cyotek.Web.Crawler;
using Cyotek.Windows.Forms;
using System;
using System.Windows.Forms;

namespace Cyotek.WebCopy.Wizards.Pages
{
  public class NewProjectWizardFileTypesPage : NewProjectWizardPage
  {
    #region Fields

    private const string _filtersTag = "filters";

    /// <summary>
    /// Each tuple is a group's display name and its patterns; index i matches item i of _typeList
    /// because items are added in array order. When loading returns null, the list stays empty.
    /// </summary>
    private System.Tuple<string, string[]>[] _filters;

    private System.ComponentModel.IContainer components;

    private System.Windows.Forms.RadioButton _useBuiltInRules;

    private System.Windows.Forms.RadioButton _useCustom;

    private System.Windows.Forms.CheckedListBox _typeList;

    private Cyotek.Windows.Forms.TogglePanel _maskContainer;

    private System.Windows.Forms.TextBox _mask;

    private Cyotek.Windows.Forms.WrapLabel _typesLabel;

    private Cyotek.Windows.Forms.WrapLabel _infoLabel;

    #endregion

    #region Constructors

    public NewProjectWizardFileTypesPage()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Properties

    public override string StepText => Resources.FileTypesStepText;

    #endregion

    #region Methods

    protected override bool CanMoveNext => this.CanPerformNextStep();

    protected override void OnInitialize()
    {
      base.OnInitialize();

      // Starts collapsed; AdjustPositions only sizes the mask box while the panel is expanded.
      _maskContainer.Collapse();

      PageListJson.RegisterFormatters();

      _filters = SettingsLoader.LoadSettings<System.Tuple<string, string[]>[]>(LocalizedText.gb(5893));

      if (_filters != null)
      {
        _typeList.BeginUpdate();

        for (int i = 0; i < _filters.Length; i++)
        {
          _typeList.Items.Add(_filters[i].Item1);
        }

        _typeList.EndUpdate();
      }
    }

    protected override void OnMoveNext()
    {
      WebCrawlerProject project;

      base.OnMoveNext();

      project = this.Project;

      if (_useCustom.Checked)
      {
        // Clearing earlier "filters" rules first keeps repeated passes through this step from
        // piling up duplicates.
        RuleCollectionHelper.RemoveRulesByTag(project.Rules, "filters");

        // This rule sits at index 0, and every include rule below is inserted after it.
        project.Rules.Insert(0,
          new Rule
          {
            Pattern = @"\.*",
            Options = RuleOption.Apply | RuleOption.Implied,
            Component = RuleComponent.Extension,
            Tag = "filters"
          });

        foreach (int index in _typeList.CheckedIndices)
        {
          int subIndex;
          string[] exceptions;
          int insertIndex;

          // Reset for each checked group, so each group's rules go in from index 1 and push
          // earlier groups down. For example, group A [".a", ".b"] then group B [".c"] gives .c,
          // .a, .b after the first rule.
          insertIndex = 0;
          subIndex = index;
          exceptions = _filters[subIndex].Item2;

          for (int i = 0; i < exceptions.Length; i++)
          {
            string pattern;
            bool useExtension;

            pattern = exceptions[i];
            // A leading '.' marks an extension pattern, so each pattern needs at least one
            // character; any other pattern is prefixed and matched against the file name.
            useExtension = pattern[0] == '.';

            if (!useExtension)
            {
              pattern = @"\?" + pattern;
            }

            if (!project.Rules.Contains(pattern))
            {
              project.Rules.Insert(insertIndex + 1,
                new Rule
                {
                  Pattern = pattern,
                  Options = RuleOption.Include,
                  Component = useExtension
                    ? RuleComponent.Extension
                    : RuleComponent.File,
                  Tag = "filters"
                }
              );
            }

            // Advances even when the pattern was skipped as already present.
            insertIndex += 1;
          }
        }
      }
    }

    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);

      this.AdjustPositions();
    }

    private void CustomRulesCheckedChanged(object sender, EventArgs e)
    {
      this.AdjustPositions();
    }

    private void FilterSelectedIndexChanged(object sender, EventArgs e)
    {
      // Shows the selected group's patterns one per line and clears the box when nothing is
      // selected.
      _mask.Text = _typeList.SelectedIndex != -1
        ? string.Join(Strings.NewLine, _filters[_typeList.SelectedIndex].Item2)
        : string.Empty;
    }

    private void AdjustPositions()
    {
      // Pins the mask panel near the bottom of the page, and the type list then takes the height
      // left above it.
      _maskContainer.Top = this.ClientSize.Height - (_infoLabel.Height + _infoLabel.Margin.Top + _maskContainer.Height + _maskContainer.Margin.Bottom);
      _typeList.Height = _maskContainer.Top - (_typeList.Top + _typeList.Margin.Bottom + _maskContainer.Margin.Top);

      if (!_maskContainer.IsCollapsed)
      {
        _mask.Bounds = _maskContainer.DisplayRectangle;
      }
    }

    private bool CanPerformNextStep()
    {
      bool result;

      // The built-in option can always proceed, but the custom option needs at least one checked
      // type or it warns and stays.
      result = !_useCustom.Checked;

      if (!result)
      {
        int count;

        count = _typeList.CheckedIndices.Count;

        if (count == 0)
        {
          MessageWindow.Warn(Resources.FileTypesStepNoTypesChecked, Application.ProductName);
        }
        else
        {
          result = true;
        }
      }

      return result;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void ItemChecked(object sender, ItemCheckEventArgs e)
    {
      // Checking or unchecking any type selects the custom option.
      this._useCustom.Checked = true;
    }

    private void InitializeComponent()
    {
      this._useBuiltInRules = new System.Windows.Forms.RadioButton();
      this._useCustom = new System.Windows.Forms.RadioButton();
      this._typeList = new System.Windows.Forms.CheckedListBox();
      this._maskContainer = new Cyotek.Windows.Forms.TogglePanel();
      this._mask = new System.Windows.Forms.TextBox();
      this._typesLabel = new Cyotek.Windows.Forms.WrapLabel();
      this._infoLabel = new Cyotek.Windows.Forms.WrapLabel();
      this._maskContainer.SuspendLayout();
      this.SuspendLayout();
      // 
      // _useBuiltInRules
      // 
      this._useBuiltInRules.AutoSize = true;
      this._useBuiltInRules.Checked = true;
      this._useBuiltInRules.Location = new System.Drawing.Point(0, 0);
      this._useBuiltInRules.Name = "_useBuiltInRules";
      this._useBuiltInRules.Size = new System.Drawing.Size(125, 17);
      this._useBuiltInRules.TabIndex = 0;
      this._useBuiltInRules.TabStop = true;
      this._useBuiltInRules.Text = "Use built in filetypes";
      this._useBuiltInRules.UseVisualStyleBackColor = true;
      // 
      // _useCustom
      // 
      this._useCustom.AutoSize = true;
      this._useCustom.Location = new System.Drawing.Point(0, 42);
      this._useCustom.Name = "_useCustom";
      this._useCustom.Size = new System.Drawing.Size(252, 17);
      this._useCustom.TabIndex = 1;
      this._useCustom.Text = "Use custom include list (recommended for advanced users)";
      this._useCustom.UseVisualStyleBackColor = true;
      // 
      // _typeList
      // 
      this._typeList.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
            | System.Windows.Forms.AnchorStyles.Left
            | System.Windows.Forms.AnchorStyles.Right;
      this._typeList.FormattingEnabled = true;
      this._typeList.IntegralHeight = false;
      this._typeList.Location = new System.Drawing.Point(18, 84);
      this._typeList.Name = "_typeList";
      this._typeList.Size = new System.Drawing.Size(613, 168);
      this._typeList.TabIndex = 2;
      this._typeList.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.ItemChecked);
      this._typeList.SelectedIndexChanged += new System.EventHandler(this.FilterSelectedIndexChanged);
      // 
      // _maskContainer
      // 
      this._maskContainer.Anchor = System.Windows.Forms.AnchorStyles.Bottom
            | System.Windows.Forms.AnchorStyles.Left
            | System.Windows.Forms.AnchorStyles.Right;
      this._maskContainer.Controls.Add(this._mask);
      this._maskContainer.Location = new System.Drawing.Point(18, 258);
      this._maskContainer.Name = "_maskContainer";
      this._maskContainer.Size = new System.Drawing.Size(613, 75);
      this._maskContainer.TabIndex = 3;
      this._maskContainer.TabStop = false;
      this._maskContainer.Text = "Filename Mask";
      this._maskContainer.Toggled += new System.EventHandler(this.CustomRulesCheckedChanged);
      // 
      // _mask
      // 
      this._mask.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
            | System.Windows.Forms.AnchorStyles.Left
            | System.Windows.Forms.AnchorStyles.Right;
      this._mask.Location = new System.Drawing.Point(3, 25);
      this._mask.Multiline = true;
      this._mask.Name = "_mask";
      this._mask.ReadOnly = true;
      this._mask.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this._mask.Size = new System.Drawing.Size(607, 47);
      this._mask.TabIndex = 0;
      // 
      // _typesLabel
      // 
      this._typesLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left
            | System.Windows.Forms.AnchorStyles.Right;
      this._typesLabel.ForeColor = System.Drawing.SystemColors.GrayText;
      this._typesLabel.Location = new System.Drawing.Point(15, 20);
      this._typesLabel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 6);
      this._typesLabel.Name = "_typesLabel";
      this._typesLabel.Size = new System.Drawing.Size(616, 13);
      this._typesLabel.TabIndex = 4;
      this._typesLabel.Text = "Select the types of file you want to copy.";
      // 
      // _infoLabel
      // 
      this._infoLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left
            | System.Windows.Forms.AnchorStyles.Right;
      this._infoLabel.ForeColor = System.Drawing.SystemColors.GrayText;
      this._infoLabel.Location = new System.Drawing.Point(15, 62);
      this._infoLabel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 6);
      this._infoLabel.Name = "_infoLabel";
      this._infoLabel.Size = new System.Drawing.Size(616, 13);
      this._infoLabel.TabIndex = 5;
      this._infoLabel.Text = "You can also specify your own file filters by using the Exclude Masks/Explicit In" +
    "clude Masks rules page after running the wizard";
      // 
      // NewProjectWizardFileTypesPage
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this._infoLabel);
      this.Controls.Add(this._typesLabel);
      this.Controls.Add(this._maskContainer);
      this.Controls.Add(this._typeList);
      this.Controls.Add(this._useCustom);
      this.Controls.Add(this._useBuiltInRules);
      this.Name = "NewProjectWizardFileTypesPage";
      this.Size = new System.Drawing.Size(631, 333);
      this._maskContainer.ResumeLayout(false);
      this._maskContainer.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion
  }
}
