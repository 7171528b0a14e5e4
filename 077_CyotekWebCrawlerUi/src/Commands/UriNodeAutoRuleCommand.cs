/*
 * Toggle command for a crawler tree that ties its Selected state to exclusion rules for the
 * selected node's URI. When the tree selection moves, it shows whether an enabled
 * ExcludeFromProcessRules rule matches that URI's pattern. When Selected changes, it adds such a
 * rule if none exists and sets the Enabled flag of every matching rule. The _ignoreSelectionChange
 * flag stops state pushed in by a tree selection from being written back as a rule edit.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Cyotek.ApplicationServices;

namespace Cyotek.Web.Crawler.Ui.Commands
{
    public class UriNodeAutoRuleCommand : CrawlerTreeViewCommand
    {
        #region Constructors

        public UriNodeAutoRuleCommand(string name, TreeView control)
          : base(name, control, ContextBehaviours.DisableWithNoSelection)
        {
            this.Text = Strings.UriNodeAutoRuleCommand_Text;
        }
        #endregion
        #region Methods

        /// <summary>
        /// Only flips Selected, and node is not read here. OnSelectedChanged does the rule work.
        /// </summary>
        public override void Execute(CrawlerTreeNode node)
        {
            this.Selected = !this.Selected;
        }

        protected override void OnAfterSelect()
        {
            base.OnAfterSelect();

            // A node that is not a CrawlerTreeNode, or whose GetUri returns null, leaves Selected
            // as it was.
            if (this.TreeView.SelectedNode is CrawlerTreeNode node && node.GetUri() is Uri uri)
            {
                string[] ruleValues = this.GetRuleValues(uri);

                // Set before assigning Selected so that OnSelectedChanged treats this update as a
                // display sync and leaves the rules alone.
                this._ignoreSelectionChange = true;
                // True only if some rule's pattern equals either candidate value, ignoring case,
                // carries ExcludeFromProcessRules and is enabled. A matching rule that is disabled
                // gives false.
                this.Selected = this.Settings.Rules.Any(rule => ruleValues.Contains(rule.Pattern, StringComparer.InvariantCultureIgnoreCase) && ((rule.Options & RuleOption.ExcludeFromProcessRules) != 0 ? rule.Enabled : false));
                this._ignoreSelectionChange = false;
            }
        }

        protected override void OnSelectedChanged(EventArgs e)
        {
            base.OnSelectedChanged(e);

            if (!this._ignoreSelectionChange)
            {
                if (this.TreeView.SelectedNode is CrawlerTreeNode node && node.GetUri() is Uri uri)
                {
                    // Raised for the whole edit so that any nested Selected change during it is
                    // ignored.
                    this._ignoreSelectionChange = true;

                    string[] items = this.GetRuleValues(uri);

                    if (this.Selected && !this.Settings.Rules.Any(rule => items.Contains(rule.Pattern, StringComparer.InvariantCultureIgnoreCase) && ((rule.Options & RuleOption.ExcludeFromProcessRules) != 0)))
                    {
                        this.Settings.Rules.Add(items[0], RuleOption.ExcludeFromProcessRules);
                    }

                    // Matching exclusion rules take the new Selected value. Switching off disables
                    // them but never removes them.
                    foreach (Rule rule in this.Settings.Rules.Where(rule => items.Contains(rule.Pattern, StringComparer.InvariantCultureIgnoreCase) && ((rule.Options & RuleOption.ExcludeFromProcessRules) != 0)))
                    {
                        rule.Enabled = this.Selected;
                    }

                    this._ignoreSelectionChange = false;
                }
            }
        }

        private string[] GetRuleValues(Uri uri)
        {
            // Builds the pattern from the project's root Uri and the node's raw URI string.
            string pattern = Rule.GetPatternFromUri(this.Settings.Uri, uri.ToRawString());
            string patternWithFragment = pattern.AppendIfMissing("/*");

            return new string[] { pattern, patternWithFragment };
        }
        #endregion Methods

        #region Fields

        /// <summary>
        /// True while the command sets Selected itself. OnSelectedChanged reads it to skip rule
        /// edits.
        /// </summary>
        private bool _ignoreSelectionChange;

        #endregion Fields
    }
}
