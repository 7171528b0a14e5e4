/*
 * Defines what the sitemap application exposes beyond IApplication and IDirty: the open project
 * and its SitemapCreator, report definitions, provider choice, flags for silent or progress-dialog
 * running, plus status clearing and cancel confirmation.
 */
using System;
using Cyotek.ApplicationServices;
using Cyotek.Web.Crawler;

namespace Cyotek.SitemapCreator
{
    public interface ISitemapCreatorApplication : IApplication, IDirty
    {
        #region Properties

        SitemapCreatorProject Project { get; set; }

        ReportDefinitionCollection Reports { get; }

        String SelectedProviderName { get; set; }

        Boolean Silent { get; set; }

        SitemapCreator SitemapCreator { get; }

        Boolean UseProgressDialog { get; set; }

        #endregion Properties

        #region Methods

        void ClearStatus();

        Boolean ConfirmCancelAction();

        #endregion Methods
    }
}
