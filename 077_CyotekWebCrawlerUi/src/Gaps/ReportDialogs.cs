/*
 * Small dialogs built on CrawlerDialog that test addresses and summarise a crawl's link map.
 * TestRuleDialog reruns Test on every edit of its address box, and TestUrlDialog overrides Test to
 * add a link-map line above the rule results. LinkMapSizeReportDialog groups non-excluded links by
 * content type and adds a total row. UriListReportForm filters links with a report's regular
 * expression.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Cyotek.Windows.Forms;
using TextBox = System.Windows.Forms.TextBox;

namespace Cyotek.Web.Crawler.Ui
{
  /// <summary>Tests an address against the project's rules: lists each rule and whether it matches.</summary>
  public class TestRuleDialog : CrawlerDialog
  {
    #region Fields

    private readonly TextBox _address = new TextBox { Dock = DockStyle.Top };

    private readonly WebCrawlerProject _project;

    private readonly System.Windows.Forms.ListBox _results = new System.Windows.Forms.ListBox { Dock = DockStyle.Fill };

    #endregion

    #region Constructors

    public TestRuleDialog(WebCrawlerProject project)
    {
      _project = project;
      this.Text = "Test Rules";
      _address.Text = project.Uri;
      _address.TextChanged += (sender, e) => this.Test();
      this.Body.Controls.Add(_results);
      // Added after the list: docked controls added later are laid out first, so the Top text box
      // claims its strip before the Fill list takes the rest.
      this.Body.Controls.Add(_address);
      // Called once directly, because TextChanged does not fire for the Text set before the
      // handler was attached.
      this.Test();
    }

    #endregion

    #region Methods

    protected virtual void Test()
    {
      _results.Items.Clear();

      foreach (Rule rule in _project.Rules)
      {
        bool match;

        try
        {
          // Case-insensitive and unanchored, so a pattern matches anywhere in the address unless
          // the pattern itself anchors.
          match = Regex.IsMatch(_address.Text, rule.Pattern, RegexOptions.IgnoreCase);
        }
        catch (ArgumentException)
        {
          // An invalid pattern throws ArgumentException; it is listed as No match rather than
          // ending the loop, so later rules are still listed.
          match = false;
        }

        _results.Items.Add((match ? "Match: " : "No match: ") + rule.Pattern + " (" + rule.Options + ")");
      }
    }

    protected string Address => _address.Text;

    protected System.Windows.Forms.ListBox Results => _results;

    protected WebCrawlerProject Project => _project;

    #endregion
  }

  /// <summary>Tests an address: its rule matches and its entry in the link map.</summary>
  public class TestUrlDialog : TestRuleDialog
  {
    #region Constructors

    public TestUrlDialog(WebCrawlerProject project)
      : base(project)
    {
      this.Text = "Test Address";
    }

    #endregion

    #region Methods

    protected override void Test()
    {
      LinkInfo link;

      // The base fills the list first, so the link-map line inserted at index 0 sits above the
      // rule lines.
      base.Test();

      // Compares the typed text with each link's original address string, ignoring case only;
      // "a.com/x/" does not find a link stored as "a.com/x".
      link = this.Project.LinkMap.FirstOrDefault(l => string.Equals(l.Uri.OriginalString, this.Address, StringComparison.OrdinalIgnoreCase));
      this.Results.Items.Insert(0, link == null ? "Not in the link map" : "In the link map: " + link.HttpStatus + (link.Excluded ? ", excluded (" + link.SkipReason + ")" : string.Empty));
    }

    #endregion
  }

  /// <summary>Shows the number and total size of the crawled resources per content type.</summary>
  public class LinkMapSizeReportDialog : CrawlerDialog
  {
    #region Constructors

    public LinkMapSizeReportDialog(LinkInfoCollection linkMap)
    {
      System.Windows.Forms.ListView list;

      this.Text = "Website Size";
      list = new System.Windows.Forms.ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
      list.Columns.Add("Content Type", 200);
      list.Columns.Add("Files", 80, HorizontalAlignment.Right);
      list.Columns.Add("Size", 120, HorizontalAlignment.Right);

      // Excluded links are left out, and a null content type is grouped under the empty string.
      // Groups are ordered by raw total length, largest first.
      foreach (var group in linkMap.Where(link => !link.Excluded).GroupBy(link => link.ContentType ?? string.Empty).OrderByDescending(g => g.Sum(link => link.ContentLength)))
      {
        // Negative lengths count as 0 in the shown size: lengths 500 and -1 show 500, while the
        // ordering above sums them unclamped to 499.
        list.Items.Add(new ListViewItem(new[] { group.Key, group.Count().ToString(), group.Sum(link => Math.Max(0, link.ContentLength)).ToString("N0") }));
      }

      // Applies the same filter and clamping to the whole map, so the total equals the sum of the
      // group rows.
      list.Items.Add(new ListViewItem(new[] { "Total", linkMap.Count(link => !link.Excluded).ToString(), linkMap.Where(link => !link.Excluded).Sum(link => Math.Max(0, link.ContentLength)).ToString("N0") }));
      this.Body.Controls.Add(list);
    }

    #endregion
  }

  /// <summary>Lists the links of a report: those whose address matches the report's query (a regular expression; empty lists all).</summary>
  public class UriListReportForm : CrawlerDialog
  {
    #region Constructors

    public UriListReportForm(LinkInfoCollection linkMap, ReportDefinition report)
    {
      LinksListView list;
      Regex query;

      this.Text = report.Name;
      // Built once, outside the Where lambda. An invalid pattern throws ArgumentException here, so
      // the form is never built, and a null or empty query lists every link, excluded ones
      // included.
      query = string.IsNullOrEmpty(report.Query) ? null : new Regex(report.Query, RegexOptions.IgnoreCase);
      list = new LinksListView { Dock = DockStyle.Fill };
      // ToList runs the filter once, here, so the list never reruns the regex.
      list.Bind(linkMap.Where(link => query == null || query.IsMatch(link.Uri.OriginalString)).ToList());
      this.Body.Controls.Add(list);
    }

    #endregion
  }
}
