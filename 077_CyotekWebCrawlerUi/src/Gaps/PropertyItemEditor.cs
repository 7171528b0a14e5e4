using System.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui
{
  /// <summary>
  /// Embedded editor of one collection item (a rule or a form) through a property grid.
  /// </summary>
  public class PropertyItemEditor<T> : UserControl
    where T : class
  {
    #region Fields

    private readonly PropertyGrid _grid;

    #endregion

    #region Constructors

    public PropertyItemEditor()
    {
      _grid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false, HelpVisible = false };
      this.Controls.Add(_grid);
    }

    #endregion

    #region Properties

    protected T Item
    {
      get => (T)_grid.SelectedObject;
      set => _grid.SelectedObject = value;
    }

    #endregion
  }

  /// <summary>Embedded editor of a crawl rule.</summary>
  public class RuleEditor : PropertyItemEditor<Rule>
  {
    #region Properties

    public WebCrawlerFeatureSupport FeatureSupport { get; set; }

    public WebCrawlerProject Project { get; set; }

    public Rule Rule
    {
      get => this.Item;
      set => this.Item = value;
    }

    #endregion
  }

  /// <summary>Embedded editor of a login form.</summary>
  public class FormEditor : PropertyItemEditor<Form>
  {
    #region Properties

    public WebCrawlerProject Project { get; set; }

    public Form Form
    {
      get => this.Item;
      set => this.Item = value;
    }

    #endregion
  }
}
