/*
 * Edits the project's exclude rules as plain text. Entering the page lists the pattern of each
 * rule carrying the page's tag, one per line. Moving forward removes those tagged rules and adds
 * one exclude rule for each non-blank line. The tag marks which rules belong to this page, so
 * rules from elsewhere in the shared collection are left untouched.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.Web.Crawler;
using TextBox = System.Windows.Forms.TextBox;

namespace Cyotek.WebCopy.Wizards.Pages
{
  /// <summary>
  /// New Project Wizard page for the addresses to leave out: one pattern a line, each saved as an exclude rule.
  /// </summary>
  public class NewProjectWizardExclusionsPage : NewProjectWizardPage
  {
    #region Constants

    private const string _exclusionsTag = "exclusions";

    #endregion

    #region Fields

    private TextBox _patternsTextBox;

    #endregion

    #region Constructors

    public NewProjectWizardExclusionsPage()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Properties

    public override string StepText => Resources.ExclusionsStepText;

    #endregion

    #region Methods

    protected override void OnMoveInto()
    {
      List<Rule> rules;
      string[] lines;

      // The patterns are read in the collection's order, so a pass back and forward again keeps
      // the order of the lines.
      rules = RuleCollectionHelper.FindRulesByTag(this.Project.Rules, _exclusionsTag);
      lines = new string[rules.Count];

      for (int i = 0; i < lines.Length; i++)
      {
        lines[i] = rules[i].Pattern;
      }

      _patternsTextBox.Lines = lines;

      base.OnMoveInto();
    }

    protected override void OnMoveNext()
    {
      RuleCollection rules;

      rules = this.Project.Rules;

      // the page's rules are replaced, so going back and forward again does not add them twice
      RuleCollectionHelper.RemoveRulesByTag(rules, _exclusionsTag);

      foreach (string line in _patternsTextBox.Lines)
      {
        // Blank and whitespace-only lines add no rule, and each kept line is trimmed, so "
        // /private/ " is stored as "/private/".
        if (!string.IsNullOrWhiteSpace(line))
        {
          rules.Add(new Rule
          {
            Pattern = line.Trim(),
            Options = RuleOption.Exclude,
            Tag = _exclusionsTag
          });
        }
      }

      base.OnMoveNext();
    }

    private void InitializeComponent()
    {
      _patternsTextBox = new TextBox();
      this.SuspendLayout();
      //
      // _patternsTextBox
      //
      _patternsTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      _patternsTextBox.AcceptsReturn = true;
      _patternsTextBox.Location = new Point(0, 36);
      _patternsTextBox.Multiline = true;
      _patternsTextBox.Name = "_patternsTextBox";
      _patternsTextBox.ScrollBars = ScrollBars.Both;
      _patternsTextBox.Size = new Size(587, 218);
      _patternsTextBox.TabIndex = 1;
      //
      // NewProjectWizardExclusionsPage
      //
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(new Label { AutoSize = true, Location = new Point(0, 3), TabIndex = 0, Text = "&Addresses to leave out: one regular expression a line, matched against the path and query\n(for example /private/ or \\.zip$)." });
      this.Controls.Add(_patternsTextBox);
      this.Name = "NewProjectWizardExclusionsPage";
      this.Size = new Size(587, 254);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
