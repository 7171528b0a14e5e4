/*
 * Base panel for project settings editors. It scrolls by default and gives subclasses the project
 * being edited.
 */
using System.ComponentModel;
using Cyotek.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui
{
  public class BaseSettingsEditor : OptionPanel
  {
    #region Constructors

    public BaseSettingsEditor()
      : base() => base.AutoScroll = true;

    #endregion Constructors

    #region Properties

    [DefaultValue(true)]
    public override bool AutoScroll
    {
      get => base.AutoScroll;
      set => base.AutoScroll = value;
    }

    /// <summary>
    /// Prefers the project registered in the service container. Without a container it casts the
    /// panel's settings object, so that object must be a WebCrawlerProject or null.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    protected WebCrawlerProject Settings => ServiceContainer != null ? (WebCrawlerProject)ServiceContainer.GetService(typeof(WebCrawlerProject)) : (WebCrawlerProject)SettingsObject;

    #endregion Properties
  }
}
