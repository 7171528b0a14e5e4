/*
 * Builds the small modal dialogs of the crawler UI on one base that puts a body panel above OK and
 * Cancel. OK closes the dialog only when the virtual Accept agrees, so each subclass vetoes bad
 * input by overriding it; Cancel closes unconditionally. The subclasses fill Body with an editor,
 * a list or text boxes. They cover rule and form editors, pickers for a link map address or hosts,
 * and a regular expression tester that reruns its match on every keystroke.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Cyotek.Windows.Forms;
using TextBox = System.Windows.Forms.TextBox;
using FlowLayoutPanel = System.Windows.Forms.FlowLayoutPanel;

namespace Cyotek.Web.Crawler.Ui
{
  /// <summary>
  /// Base of the small crawler dialogs: a body panel above OK and Cancel buttons.
  /// </summary>
  public class CrawlerDialog : Dialog
  {
    #region Constructors

    public CrawlerDialog()
    {
      FlowLayoutPanel buttons;
      Button ok;
      Button cancel;

      this.Body = new Panel { Dock = DockStyle.Fill, Padding = new Padding(9) };
      buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
      cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
      ok = new Button { Text = "OK" };
      // OK carries no DialogResult of its own; the handler sets OK only when Accept returns true,
      // otherwise the dialog stays open.
      ok.Click += (sender, e) =>
      {
        if (this.Accept())
        {
          this.DialogResult = DialogResult.OK;
        }
      };
      // With right-to-left flow the first button added, Cancel, sits at the far right and OK to
      // its left.
      buttons.Controls.Add(cancel);
      buttons.Controls.Add(ok);
      // Buttons are added after Body, so they are docked to the bottom first and Body fills what
      // remains.
      this.Controls.Add(this.Body);
      this.Controls.Add(buttons);
      // Enter clicks OK and so passes through the same Accept check; Escape maps to Cancel.
      this.AcceptButton = ok;
      this.CancelButton = cancel;
      this.StartPosition = FormStartPosition.CenterParent;
      this.Size = new System.Drawing.Size(520, 360);
    }

    #endregion

    #region Properties

    protected Panel Body { get; }

    #endregion

    #region Methods

    protected virtual bool Accept()
    {
      return true;
    }

    #endregion
  }

  /// <summary>Adds or edits one crawl rule in a property grid.</summary>
  public class EditRuleDialog : CrawlerDialog
  {
    #region Constructors

    /// <summary>
    /// Starts from a new rule with the given pattern, no rule list and the project's feature
    /// support.
    /// </summary>
    public EditRuleDialog(WebCrawlerProject project, string pattern)
      : this(project, new Rule(pattern), null, project.FeatureSupport)
    {
    }

    public EditRuleDialog(WebCrawlerProject project, RuleCollection rules, WebCrawlerFeatureSupport featureSupport)
      : this(project, new Rule(), rules, featureSupport)
    {
    }

    public EditRuleDialog(WebCrawlerProject project, Rule rule, RuleCollection rules, WebCrawlerFeatureSupport featureSupport)
    {
      this.Rule = rule;
      this.Text = "Rule";
      this.Body.Controls.Add(new RuleEditor { Rule = rule, Dock = DockStyle.Fill });
    }

    #endregion

    #region Properties

    public Rule Rule { get; }

    #endregion

    #region Methods

    /// <summary>
    /// OK is refused while the rule has no pattern.
    /// </summary>
    protected override bool Accept()
    {
      return !string.IsNullOrEmpty(this.Rule.Pattern);
    }

    #endregion
  }

  /// <summary>Adds or edits one login form in a property grid.</summary>
  public class EditFormDialog : CrawlerDialog
  {
    #region Constructors

    public EditFormDialog(WebCrawlerProject project)
      : this(project, new Form())
    {
    }

    public EditFormDialog(WebCrawlerProject project, Form form)
    {
      this.Form = form;
      this.Text = "Form";
      this.Body.Controls.Add(new FormEditor { Form = form, Dock = DockStyle.Fill });
    }

    #endregion

    #region Properties

    public Form Form { get; }

    #endregion
  }

  /// <summary>Picks one address of the project's link map.</summary>
  public class SelectUriDialog : CrawlerDialog
  {
    #region Fields

    private readonly System.Windows.Forms.ListBox _list = new System.Windows.Forms.ListBox { Dock = DockStyle.Fill };

    #endregion

    #region Constructors

    public SelectUriDialog(WebCrawlerProject project)
    {
      this.Text = "Select Address";
      // One entry per link, in link map order, shown by its original address text.
      _list.Items.AddRange(project.LinkMap.Select(link => (object)link.Uri.OriginalString).ToArray());
      // Double-click closes with OK without calling Accept, which is why SelectUri checks
      // SelectedUri for null.
      _list.DoubleClick += (sender, e) => this.DialogResult = DialogResult.OK;
      this.Body.Controls.Add(_list);
    }

    #endregion

    #region Properties

    public string SelectedUri => _list.SelectedItem as string;

    #endregion

    #region Static Methods

    public static void SelectUri(WebCrawlerProject project, Control target)
    {
      using (SelectUriDialog dialog = new SelectUriDialog(project))
      {
        // The target's text changes only when Run returns true and an address is selected.
        if (dialog.Run() && dialog.SelectedUri != null)
        {
          target.Text = dialog.SelectedUri;
        }
      }
    }

    public static void SelectUriInto(WebCrawlerProject project, Control target) => SelectUri(project, target);

    #endregion

    #region Methods

    protected override bool Accept() => _list.SelectedItem != null;

    #endregion
  }

  /// <summary>Picks hosts of the link map, one a line.</summary>
  public class SelectHostsDialog : CrawlerDialog
  {
    #region Fields

    private readonly CheckedListBox _list = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };

    #endregion

    #region Constructors

    public SelectHostsDialog(LinkInfoCollection linkMap)
    {
      this.Text = "Select Hosts";
      // Hosts are de-duplicated ignoring case, keeping the first spelling seen, then sorted;
      // Example.com and example.com give one entry.
      _list.Items.AddRange(linkMap.Select(link => link.Uri.Host).Distinct(StringComparer.OrdinalIgnoreCase).OrderBy(host => host).Cast<object>().ToArray());
      this.Body.Controls.Add(_list);
    }

    #endregion

    #region Properties

    /// <summary>
    /// Returns the checked hosts in list order.
    /// </summary>
    public string[] SaveItems() => _list.CheckedItems.Cast<string>().ToArray();

    #endregion

    #region Methods

    public void LoadItems(IEnumerable<string> hosts)
    {
      foreach (string host in hosts)
      {
        int index;

        // Each host is trimmed first, so ' example.com ' checks 'example.com'; hosts missing from
        // the list are skipped.
        index = _list.Items.IndexOf(host.Trim());

        if (index != -1)
        {
          _list.SetItemChecked(index, true);
        }
      }
    }

    #endregion
  }

  /// <summary>Edits a regular expression and tests it against sample text.</summary>
  public class RegularExpressionBuilderDialog : CrawlerDialog
  {
    #region Fields

    /// <summary>
    /// The names let FindControl locate these boxes.
    /// </summary>
    private readonly TextBox _expression = new TextBox { Name = "expressionTextBox", Dock = DockStyle.Top };

    private readonly Label _result = new Label { Dock = DockStyle.Top, AutoSize = true };

    private readonly TextBox _sample = new TextBox { Name = "sampleTextBox", Dock = DockStyle.Top };

    #endregion

    #region Constructors

    public RegularExpressionBuilderDialog()
    {
      this.Text = "Expression Builder";
      _expression.TextChanged += (sender, e) => this.Test();
      _sample.TextChanged += (sender, e) => this.Test();
      // The last added docks top-most, so the expression box is above the sample, with the result
      // below.
      this.Body.Controls.Add(_result);
      this.Body.Controls.Add(_sample);
      this.Body.Controls.Add(_expression);
    }

    #endregion

    #region Properties

    public string Expression
    {
      get => _expression.Text;
      set => _expression.Text = value;
    }

    public string HelpTopic { get; set; }

    #endregion

    #region Methods

    public Control FindControl(string name)
    {
      // Searches all descendants by name and returns Body when nothing matches, so callers never
      // get null.
      return this.Controls.Find(name, true).FirstOrDefault() ?? this.Body;
    }

    protected override bool Accept()
    {
      // Accepts any pattern that parses; a valid pattern that fails to match the sample still
      // closes with OK.
      return this.Test();
    }

    private bool Test()
    {
      try
      {
        _result.Text = Regex.IsMatch(_sample.Text, _expression.Text) ? "Match" : "No match";
        return true;
      }
      catch (ArgumentException ex)
      {
        // A pattern Regex cannot parse, such as an unclosed '(', raises ArgumentException; its
        // message replaces the result and the test fails.
        _result.Text = ex.Message;
        return false;
      }
    }

    #endregion
  }
}
