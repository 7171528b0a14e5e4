/*
 * Base panel for project settings editors. It applies the designer layout and exposes the project
 * being edited. When a service container is attached, the project comes from that container;
 * otherwise it comes from the panel's settings object. Subclasses reach the project through the
 * Settings property.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.SitemapCreator.ApplicationServices.Design
{
  [ToolboxItem(false)]
  public class SettingsEditorBase : OptionPanel
  {
    #region Fields

    private IContainer _components;

    #endregion Fields

    #region Constructors

    public SettingsEditorBase()
    {
      this.InitializeComponent();
    }

    #endregion Constructors

    #region Properties

    protected SitemapCreatorProject Settings
    {
      // The lookup key is the WebCrawlerProject type but the result is cast to
      // SitemapCreatorProject, so a registered object of any other type throws
      // InvalidCastException here.
      get => (SitemapCreatorProject)(this.ServiceContainer == null ? this.SettingsObject : this.ServiceContainer.GetService(typeof(Cyotek.Web.Crawler.WebCrawlerProject)));
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && this._components != null)
      {
        this._components.Dispose();
      }

      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.SuspendLayout();
      //
      // SettingsEditorBase
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Name = ResourceStrings.GetResourceString(11576);
      this.Size = new System.Drawing.Size(353, 209);
      this.ResumeLayout(false);
    }

    #endregion Methods
  }
}
