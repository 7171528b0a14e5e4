/*
 * Edits the project's rule list on a working copy. ReadSettings clones the project's rules into
 * the editor's collection, and the list view shows each rule as a row with its pattern, an options
 * description, a check box for Enabled and an icon picked from its state. The embedded RuleEditor
 * edits whichever rule is selected. WriteSettings clears the project's rules and refills them with
 * fresh clones, all inside one update lock.
 */
using System.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui.Design;

public class RuleCollectionEditor : CollectionEditorBase<RuleCollection, Rule>
{
  private RuleEditor _ruleEditor;

  public RuleCollectionEditor()
  {
    this.HelpText = CrawlJobSettingsEditor.Resources.Design_RuleCollectionEditor_HelpText;
    this.HelpTopic = CrawlJobSettingsEditor.Resources.Design_RuleCollectionEditor_HelpTopic;
  }

  public override void ReadSettings()
  {
    base.ReadSettings();

    // The project's own rules are not touched while the user edits, because the editor works only
    // on this clone until WriteSettings.
    this.Collection = this.Settings.Rules.Clone();
  }

  public override void WriteSettings()
  {
    RuleCollection collection;
    WebCrawlerProject settings;

    base.WriteSettings();

    collection = this.Collection;
    settings = this.Settings;

    using (IDeferredObservable updates = settings.Rules.LockUpdates())
    {
      settings.Rules.Clear();

      for (int i = 0; i < collection.Count; i++)
      {
        // Each rule is cloned again so that the project never shares instances with the editor's
        // collection, which stays open for editing.
        settings.Rules.Add(collection[i].Clone());
      }

      // Because this is set while updates are locked, the change is flagged as pending when the
      // lock is disposed.
      updates.IsUpdatePending = true;
    }
  }

  protected override Control CreateEmbeddedEditor()
  {
    // The cached editor is reused until it is disposed. A rebuilt editor takes the current
    // settings' FeatureSupport and project.
    if (_ruleEditor == null || _ruleEditor.IsDisposed)
    {
      _ruleEditor = new RuleEditor
                    {
                      FeatureSupport = this.Settings.FeatureSupport,
                      Project = this.Settings
                    };
    }

    return _ruleEditor;
  }

  /// <summary>
  /// CreateEmbeddedEditor must have run before this, otherwise _ruleEditor is still null.
  /// </summary>
  protected override void EditItem(Rule item) => _ruleEditor.Rule = item;

  protected override void InitializeListView(ListView control)
  {
    ListView.ColumnHeaderCollection columns;

    columns = control.Columns;
    columns.Add(new ColumnHeader { Text = CrawlJobSettingsEditor.Resources.Design_RuleCollectionEditor_ColumnHeader_Rule, Width = 240 });
    columns.Add(new ColumnHeader { Text = CrawlJobSettingsEditor.Resources.Design_RuleCollectionEditor_ColumnHeader_Options, Width = 180 });
  }

  /// <summary>
  /// A disabled rule is always valid. An enabled rule is valid only when its pattern is an
  /// expression the default service accepts.
  /// </summary>
  protected override bool IsValid(Rule item) => !item.Enabled || DefaultExpressionService.Default.IsExpression(item.Pattern);

  protected override void OnItemChecked(CollectionEditorItemCheckedEventArgs<Rule> e)
  {
    base.OnItemChecked(e);

    e.Item.Enabled = e.Checked;
  }

  protected override void UpdateItem(ListViewItem displayItem, Rule item)
  {
    displayItem.ImageKey = GetImageKey(item);
    displayItem.Text = item.Pattern;
    // Index 1 is the Options column, the second column added in InitializeListView.
    displayItem.SubItems[1].Text = item.Options.GetEnumDescription();
    displayItem.Checked = item.Enabled;
  }

  private string GetImageKey(Rule item)
  {
    string result;

    if (item.Enabled)
    {
      // Preload wins over Skip and Follow, so an enabled rule with Preload|Skip gets the preload
      // icon. Skip or Follow alone gets the skip/follow icon, and no such flag gets the plain
      // enabled icon.
      result = (item.Options & RuleOption.Preload) != 0
                 ? CrawlJobSettingsEditor.Resources.Design_RuleCollectionEditor_Image_PreloadEnabled
                 : (item.Options & RuleOption.Skip) != 0 || (item.Options & RuleOption.Follow) != 0
                   ? CrawlJobSettingsEditor.Resources.Design_RuleCollectionEditor_Image_SkipFollowEnabled
                   : CrawlJobSettingsEditor.Resources.Design_RuleCollectionEditor_Image_Enabled;
    }
    else
    {
      result = CrawlJobSettingsEditor.Resources.Design_RuleCollectionEditor_Image_Disabled;
    }

    return result;
  }
}
