/*
 * Binds the project's URI transform collection to the shared string-transform editor. The editor
 * is given both the live collection and a clone to edit.
 */
namespace Cyotek.Web.Crawler.Ui.Design;

public sealed class UriStringTransformCollectionEditor : StringTransformCollectionEditor<UriStringTransformCollection>
{
  public UriStringTransformCollectionEditor()
  {
    this.HelpText = CrawlJobSettingsEditor.Resources.Design_StringTransformCollectionEditor_HelpText;
    this.HelpTopic = CrawlJobSettingsEditor.Resources.Design_StringTransformCollectionEditor_HelpTopic;
  }

  protected override UriStringTransformCollection GetCollection()
  {
    return this.Settings.UriTransforms;
  }

  protected override UriStringTransformCollection GetCollectionCopy()
  {
    // A fresh clone is returned on every call, so edits never reach the project's list directly.
    return this.Settings.UriTransforms.Clone();
  }
}
